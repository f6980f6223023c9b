/*
 * Carries the placement, lifetime, parent, scene position and trigger flag for spawning one
 * effect. The longer constructor chains to the short one and then fills the three extra fields,
 * which otherwise keep their defaults.
 */
using UnityEngine;

//播放特效的参数
public class EffectParam
{
    public Vector3 position;
    public Vector3 eulerAngles;
    public float lifeTime = -1.0f;//秒，<=0表示一直存在，直到被删除
    public Transform parent;//跟随的物体，null表示放在世界坐标上
    public ScenePosType scenePosType = ScenePosType.Null;//特效所在的场景位置
    public bool hasCollider;//是否带触发区域（任务、传送门、目的地）

    public EffectParam(Vector3 _position, Vector3 _eulerAngles, float _lifeTime)
    {
        position = _position;
        eulerAngles = _eulerAngles;
        lifeTime = _lifeTime;
    }

    public EffectParam(Vector3 _position, Vector3 _eulerAngles, float _lifeTime, Transform _parent, ScenePosType _scenePosType, bool _hasCollider)
        : this(_position, _eulerAngles, _lifeTime)
    {
        parent = _parent;
        scenePosType = _scenePosType;
        hasCollider = _hasCollider;
    }
}
