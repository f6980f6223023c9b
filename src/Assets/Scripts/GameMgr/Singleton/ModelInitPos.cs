/*
 * Singleton whose transform position serves as the default spawn fallback.
 */
using UnityEngine;

//场景中模型的默认初始位置：找不到出生点、生成模型时先放在这里
public class ModelInitPos : MonoInstance<ModelInitPos>
{
    public static ModelInitPos GetInstance()
    {
        return instance;
    }
}
