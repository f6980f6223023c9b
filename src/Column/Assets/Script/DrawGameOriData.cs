/// <summary>
/// One draw-game row: minimum and maximum pairs for moves, idle time, steps and shoot time, plus a
/// reward.
/// </summary>
public class DrawGameOriData {
    public int ID;
    public int move_min_num;
    public int move_max_num;
    public float idle_min_time;
    public float idle_max_time;
    public int move_min_step;
    public int move_max_step;
    public float shoot_min_time;
    public float shoot_max_time;
    public float reward;
}
