public class CollectableOriData
{
    public int ID;
    public string scene;                // GameScenes
    public GameScenes gameScene;
    public float Pos_X;
    public float Pos_Y;
    public float Pos_Z;
    public int hidden;                  // 1: only shown by a FindGoods mission
}
