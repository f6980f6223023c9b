/*
 * Holds static data and setup code for two separate jobs. Four parallel arrays of 22 entries each
 * give the shop's display offset and rotation for a gun model and, for twin guns, for its second
 * copy. The same index selects the matching row in all four arrays. SetColliderRegion sizes a head
 * box and a body box for a model type. It attaches them to bones through SetBox and links each box
 * back to its Player through ColliderBody.
 */
using UnityEngine;

//角色的受击区域（头、身体的碰撞盒），以及商店展示枪械模型时每种枪的摆放位置
public class GameRegion
{
    //商店模型：按枪的种类(ID / 11)放置
    public static Vector3[] GunUIPos = new Vector3[]
    {
        //短枪 Colt Navy Scout Peacemaker Schofield Remington
        new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f),
        //双枪 Twin Colt, Twin Navy, Twin Ace
        new Vector3(-0.1f, 0f, 0f), new Vector3(-0.1f, 0f, 0f), new Vector3(-0.1f, 0f, 0f),
        //霰弹枪
        new Vector3(0.3f, 0f, 0f), new Vector3(0.3f, 0f, 0f), new Vector3(0.3f, 0f, 0f),
        new Vector3(0.3f, 0f, 0f), new Vector3(0.3f, 0f, 0f), new Vector3(0.3f, 0f, 0f),
        //步枪
        new Vector3(0.4f, 0f, 0f), new Vector3(0.4f, 0f, 0f), new Vector3(0.4f, 0f, 0f), new Vector3(0.4f, 0f, 0f),
        new Vector3(0.4f, 0f, 0f), new Vector3(0.4f, 0f, 0f), new Vector3(0.4f, 0f, 0f),
    };

    /// <summary>
    /// These are Euler angles per gun kind. Every entry is turned 90 degrees about Y. The three
    /// twin-gun entries, at indices 6 to 8, are also tilted 10 degrees about Z.
    /// </summary>
    public static Vector3[] GunUIRot = new Vector3[]
    {
        new Vector3(0f, 90f, 0f), new Vector3(0f, 90f, 0f), new Vector3(0f, 90f, 0f),
        new Vector3(0f, 90f, 0f), new Vector3(0f, 90f, 0f), new Vector3(0f, 90f, 0f),
        new Vector3(0f, 90f, 10f), new Vector3(0f, 90f, 10f), new Vector3(0f, 90f, 10f),
        new Vector3(0f, 90f, 0f), new Vector3(0f, 90f, 0f), new Vector3(0f, 90f, 0f),
        new Vector3(0f, 90f, 0f), new Vector3(0f, 90f, 0f), new Vector3(0f, 90f, 0f),
        new Vector3(0f, 90f, 0f), new Vector3(0f, 90f, 0f), new Vector3(0f, 90f, 0f), new Vector3(0f, 90f, 0f),
        new Vector3(0f, 90f, 0f), new Vector3(0f, 90f, 0f), new Vector3(0f, 90f, 0f),
    };

    //双枪的第二把枪，相对第一把枪
    public static Vector3[] GunUIPos2 = new Vector3[]
    {
        Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero,
        new Vector3(0f, 0f, 0.2f), new Vector3(0f, 0f, 0.2f), new Vector3(0f, 0f, 0.2f),
        Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero,
        Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero,
    };

    /// <summary>
    /// Only indices 6 to 8 are non-zero here and in GunUIPos2. There, the second gun is shifted 0.2
    /// along Z and tilted -20 degrees about Z; every other kind keeps zero.
    /// </summary>
    public static Vector3[] GunUIRot2 = new Vector3[]
    {
        Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero,
        new Vector3(0f, 0f, -20f), new Vector3(0f, 0f, -20f), new Vector3(0f, 0f, -20f),
        Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero,
        Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero,
    };

    //给角色的头和身体加上受击碰撞盒（射线检测用），碰撞盒上的ColliderBody指回角色和部位
    public static void SetColliderRegion(ModelBonesType type, Player player)
    {
        // These are the sizes for humanoid models and for any type the switch below does not list.
        Vector3 headSize = new Vector3(0.3f, 0.3f, 0.3f);
        Vector3 bodySize = new Vector3(0.5f, 0.8f, 0.35f);
        // Only the horse changes this part. Every other type reports hits on the front box as
        // Head.
        ColliderBodyParts headPart = ColliderBodyParts.Head;
        switch (type)
        {
            case ModelBonesType.Horse:
                //马的头颈部
                headSize = new Vector3(0.35f, 0.6f, 0.8f);
                bodySize = new Vector3(0.7f, 0.9f, 1.8f);
                headPart = ColliderBodyParts.Neck;
                break;
            case ModelBonesType.Ogre:
                headSize = new Vector3(0.6f, 0.6f, 0.6f);
                bodySize = new Vector3(1.2f, 1.4f, 0.9f);
                break;
            case ModelBonesType.OgreBoss:
                headSize = new Vector3(0.8f, 0.8f, 0.8f);
                bodySize = new Vector3(1.6f, 1.8f, 1.2f);
                break;
            case ModelBonesType.Bear:
                headSize = new Vector3(0.5f, 0.5f, 0.5f);
                bodySize = new Vector3(0.9f, 0.9f, 1.6f);
                break;
            case ModelBonesType.Cheetah:
            case ModelBonesType.Wolf:
            case ModelBonesType.Deer:
                headSize = new Vector3(0.3f, 0.3f, 0.4f);
                bodySize = new Vector3(0.5f, 0.6f, 1.2f);
                break;
            case ModelBonesType.Fox:
            case ModelBonesType.Eagle:
                headSize = new Vector3(0.2f, 0.2f, 0.25f);
                bodySize = new Vector3(0.3f, 0.35f, 0.6f);
                break;
        }

        // The head box tries Head, then Neck. The body box tries UpHalfBody, then Root. Either box
        // falls back to the model's own transform when neither bone exists.
        Transform headBone = player.Head != null ? player.Head : player.Neck;
        Transform bodyBone = player.UpHalfBody != null ? player.UpHalfBody : player.Root;
        if (headBone == null)
        {
            headBone = player.transform;
        }
        if (bodyBone == null)
        {
            bodyBone = player.transform;
        }

        // The existing colliders are passed in so SetBox can reuse them. Calling this again on the
        // same Player therefore does not add duplicate boxes.
        player.headBoxCollider = SetBox(player.headBoxCollider, "HeadCollider", headBone, headSize, player, headPart);
        player.bodyBoxCollider = SetBox(player.bodyBoxCollider, "BodyCollider", bodyBone, bodySize, player, ColliderBodyParts.Body);
        //没有骨骼的模型头和身体挂在同一处：头的碰撞盒放在身体的上面
        player.headBoxCollider.center = headBone == bodyBone ? new Vector3(0f, (bodySize.y + headSize.y) / 2f, 0f) : Vector3.zero;
    }

    /// <summary>
    /// Returns a trigger box on a child of bone with the given size. old is reused only when it
    /// lives on an object named name. Otherwise a new object is created with a BoxCollider and a
    /// ColliderBody. In both cases the box is reparented, re-enabled, and its ColliderBody is
    /// pointed at player and part.
    /// </summary>
    static BoxCollider SetBox(BoxCollider old, string name, Transform bone, Vector3 size, Player player, ColliderBodyParts part)
    {
        //之前加过的碰撞盒（回收再用的角色）直接重新设置
        BoxCollider box = old;
        GameObject go;
        // The name check keeps a head box from being reused as a body box and the other way round.
        if (box != null && box.gameObject.name == name)
        {
            go = box.gameObject;
        }
        else
        {
            go = new GameObject(name);
            box = go.AddComponent<BoxCollider>();
            go.AddComponent<ColliderBody>();
        }
        // The box takes the bone's layer, so raycasts with layer masks treat it like the model it
        // belongs to.
        go.layer = bone.gameObject.layer;
        go.transform.parent = bone;
        // The box sits at the bone's pivot with the bone's orientation; only its size shapes it.
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;

        box.size = size;
        box.isTrigger = true;
        // This re-enables boxes that EnemyAI.PrepareDie switched off when the model died.
        box.enabled = true;

        // On the reuse path, ColliderBody is expected to be on the object already, added when the
        // object was created.
        ColliderBody body = go.GetComponent<ColliderBody>();
        body.player = player;
        body.part = part;
        return box;
    }
}
