/*
 * Caches references to named bones and attachment points inside a model's hierarchy so other code
 * can reach them without searching. A caller passes the model's root transform and its name.
 * GetModelBonesType picks a rig family from substrings of that name, and InitBones walks that
 * family's child paths with Transform.FindChild to fill the matching fields. Fields a family
 * doesn't list keep whatever they held, so which references are usable depends on the family
 * chosen.
 */
using UnityEngine;

public class BonesReference : MonoBehaviour {

	/// <summary>
	/// Shown in the Inspector, unlike the fields below; InitBones overwrites it with its root
	/// argument for Cowboy, Horse, NPC, Zombies and Cheetah.
	/// </summary>
	public Transform Root;
	[HideInInspector]
	public Transform Body;          //根节点
	[HideInInspector]
	public Transform DownHalfBody;	//身体下半部分
	[HideInInspector]
	public Transform UpHalfBody;	//身体上半部分
	[HideInInspector]
	public Transform UpperArm;	//上臂
	[HideInInspector]
	public Transform Neck;	//颈部
	[HideInInspector]
	public Transform Head;	//头部
	[HideInInspector]
	public Transform RUpper;	//右肩
	[HideInInspector]
	public Transform RUpperArm;	//右上臂
	[HideInInspector]
	public Transform RHand;	//右手
	[HideInInspector]
	public Transform LUpper;	//左肩
	[HideInInspector]
	public Transform LUpperArm;	//左上臂
	[HideInInspector]
	public Transform LHand;	//左手
	[HideInInspector]
	public Transform LLeg;	//左腿
	[HideInInspector]
	public Transform RLeg;	//右腿
	[HideInInspector]
	public Transform LHandBride;	//左手缰绳
	[HideInInspector]
	public Transform RHandBride;	//右手缰绳
	[HideInInspector]
	public Transform gunLeftHand;	//左手枪
	[HideInInspector]
	public Transform gunLeftFoot;	//左脚枪
	[HideInInspector]
	public Transform gunRightHand;	//右手枪
	[HideInInspector]
	public Transform gunRightFoot;	//右脚枪
	[HideInInspector]
	public Transform gunMiddleBack;	//背部枪
	[HideInInspector]
	public Transform gunMiddleFront;	//手上枪
	[HideInInspector]
	public Transform knifeMiddleBack;	//背部刀
	[HideInInspector]
	public Transform knifeHand;	//刀
	[HideInInspector]
	public GameObject gunR; //右手枪
	[HideInInspector]
	public GameObject gunL; //左手枪
	[HideInInspector]
	public GameObject gunM; //手枪
	[HideInInspector]
	public GameObject knife;//刀

	/// <summary>
	/// Set only for the Horse family, like the bridle and mount-point fields below; InitBones never
	/// assigns them for riders or other creatures.
	/// </summary>
	[HideInInspector]
	public Transform HorseHeadTransform;//马头
	[HideInInspector]
	public Transform LBrideTransform;	//左手缰绳
	[HideInInspector]
	public Transform RBrideTransform;	//右手缰绳

	/// <summary>
	/// Looked up at horse:Bip001/cowboy, so a horse rig needs a child named cowboy directly under
	/// its biped root.
	/// </summary>
	[HideInInspector]
	public Transform HumanHangParent;	//人物挂载点
	[HideInInspector]
	public Transform TakeOnLeftHorse;	//左侧跳上马挂载点
	[HideInInspector]
	public Transform TakeOffLeftHorse;	//左侧跳下马挂载点
	[HideInInspector]
	public Transform TakeOnRightHorse;	//右侧跳上马挂载点
	[HideInInspector]
	public Transform TakeOffRightHorse; //右侧跳下马挂载点
	[HideInInspector]
	public Transform TakeOnBackHorse; //背后跳上马挂载点	
	[HideInInspector]
	public Transform DieFallOff; //掉下马后跳下马挂载点
	[HideInInspector]
	public Transform Groom_show; //马夫挂载点

	/// <summary>
	/// Tests case-sensitive substrings in a fixed order and returns the first hit, so a name
	/// containing both cowboy and horse counts as Cowboy. ogreboss is tested before ogre because
	/// every ogreboss name also contains ogre: "ogreboss_01" yields OgreBoss, while "ogre_01"
	/// yields Ogre. No match returns Null, and a null name throws.
	/// </summary>
	public ModelBonesType GetModelBonesType(string name)
	{
		ModelBonesType type = ModelBonesType.Null;
		if(name.Contains("cowboy"))
		{
			type = ModelBonesType.Cowboy;
		}
		else if(name.Contains("horse"))
		{
			type = ModelBonesType.Horse;
		}
		else if(name.Contains("npc"))
		{
			type = ModelBonesType.NPC;
		}
		else if(name.Contains("lady"))
		{
			type = ModelBonesType.Lady;
		}
		else if(name.Contains("ogreboss"))
		{
			type = ModelBonesType.OgreBoss;
		}
		else if(name.Contains("ogre"))
		{
			type = ModelBonesType.Ogre;
		}
		else if(name.Contains("zombies"))
		{
			type = ModelBonesType.Zombies;
		}
		else if(name.Contains("cheetah"))
		{
			type = ModelBonesType.Cheetah;
		}
		return type;
	}
	/// <summary>
	/// Each lookup starts from a transform found by an earlier step, so order matters: one missing
	/// name leaves that field null, and the next FindChild on it throws NullReferenceException,
	/// ending the case early. A path containing '/' descends several levels in one call.
	/// </summary>
	public void InitBones(Transform root, string name)
	{
		ModelBonesType type = GetModelBonesType(name);
		switch (type)
		{
		// Biped layout shared by Cowboy, NPC and Zombies: Pelvis and Spine are both direct
		// children of Bip001, and both clavicles hang off the Neck.
		case ModelBonesType.Cowboy:
			Root = root;
			Body = Root.FindChild("Bip001");
			DownHalfBody = Body.FindChild("Bip001 Pelvis");	//身体下半部分
			UpHalfBody = Body.FindChild("Bip001 Spine");	//身体上半部分
			UpperArm = UpHalfBody.FindChild("Bip001 Spine1");	//上臂
			Neck = UpperArm.FindChild("Bip001 Neck");	//颈部
			Head = Neck.FindChild("Bip001 Head");	//头部
			RUpper = Neck.FindChild("Bip001 R Clavicle");	//右肩
			RUpperArm = RUpper.FindChild("Bip001 R UpperArm");	//右上臂
			RHand = RUpperArm.FindChild("Bip001 R Forearm/Bip001 R Hand");	//右手
			RHandBride = RHand.FindChild("Bip001 R Finger3/Bip001 R Finger31");
			LUpper = Neck.FindChild("Bip001 L Clavicle");	//左肩
			LUpperArm = LUpper.FindChild("Bip001 L UpperArm");	//左上臂
			LHand = LUpperArm.FindChild("Bip001 L Forearm/Bip001 L Hand");	//左手
			LHandBride = LHand.FindChild("Bip001 L Finger3/Bip001 L Finger31");
			LLeg = DownHalfBody.FindChild("Bip001 L Thigh");	//左腿
			RLeg = DownHalfBody.FindChild("Bip001 R Thigh");	//右腿
			// Weapon slots: hand slots sit under the hand bones, leg slots under the thighs and
			// the back slot under Spine1. NPC rigs name the side slots Prop001/Prop002 instead, so
			// a model only resolves under the family whose names it carries.
			gunLeftHand = LHand.FindChild("Bip001_L_ Prop");	//左手枪
			gunLeftFoot = LLeg.FindChild("Bip001_L_ Prop_point");	//左脚枪
			gunRightHand = RHand.FindChild("Bip001_R_ Prop");	//右手枪
			gunRightFoot = RLeg.FindChild("Bip001_R_ Prop_point");	//右脚枪
			gunMiddleBack = UpperArm.FindChild("Bip001_M_ Prop_point");	//背部枪
			gunMiddleFront = RHand.FindChild("Bip001_M_ Prop");	//手上枪
			knifeHand = RHand.FindChild("Bip001_R_ Prop_kinfe");	//刀	
			break;
		case ModelBonesType.Horse:
			Root = root;
			// Horse bones carry a horse: prefix, and only the spine-to-head chain is stored;
			// UpperArm here is the last spine bone, Spine2.
			UpperArm = Root.FindChild("horse:Bip001/horse:Bip001 Pelvis/horse:Bip001 Spine/horse:Bip001 Spine1/horse:Bip001 Spine2");
			HorseHeadTransform = UpperArm.FindChild("horse:Bip001 Neck"); // [马头]
			Head = HorseHeadTransform.FindChild("horse:Bip001 Neck1/horse:Bip001 Neck2/horse:Bip001 Head");
			LBrideTransform = Head.FindChild("bridle_L");	//左手缰绳
			RBrideTransform = Head.FindChild("bridle_R");	//右手缰绳
			// Mount points sit directly under horse:Bip001, so they are found from Root rather
			// than from the spine chain.
			HumanHangParent = Root.FindChild("horse:Bip001/cowboy");	//人物挂载点
			TakeOnLeftHorse = Root.FindChild("horse:Bip001/TakeOn_Left");	//左侧跳上马挂载点
			TakeOffLeftHorse = Root.FindChild("horse:Bip001/TakeOff_Left");	//左侧跳下马挂载点
			TakeOnRightHorse = Root.FindChild("horse:Bip001/TakeOn_Right");	//右侧跳上马挂载点
			TakeOffRightHorse = Root.FindChild("horse:Bip001/TakeOff_Right"); //右侧跳下马挂载点
			TakeOnBackHorse = Root.FindChild("horse:Bip001/TakeOn_black"); //背后跳上马挂载点	
			DieFallOff = Root.FindChild("horse:Bip001/horseFallDie"); //掉下马后跳下马挂载点
			Groom_show = Root.FindChild("horse:Bip001/Groom_show");//马夫挂载点
			break;
		// Same walk as Cowboy except for the side prop names; the rein finger bones are looked up
		// last.
		case ModelBonesType.NPC:
			Root = root;
			Body = Root.FindChild("Bip001");
			DownHalfBody = Body.FindChild("Bip001 Pelvis");	//身体下半部分
			UpHalfBody = Body.FindChild("Bip001 Spine");	//身体上半部分
			UpperArm = UpHalfBody.FindChild("Bip001 Spine1");	//上臂
			Neck = UpperArm.FindChild("Bip001 Neck");	//颈部
			Head = Neck.FindChild("Bip001 Head");	//头部
			RUpper = Neck.FindChild("Bip001 R Clavicle");	//右肩
			RUpperArm = RUpper.FindChild("Bip001 R UpperArm");	//右上臂
			RHand = RUpperArm.FindChild("Bip001 R Forearm/Bip001 R Hand");	//右手
			LUpper = Neck.FindChild("Bip001 L Clavicle");	//左肩
			LUpperArm = LUpper.FindChild("Bip001 L UpperArm");	//左上臂
			LHand = LUpperArm.FindChild("Bip001 L Forearm/Bip001 L Hand");	//左手
			LLeg = DownHalfBody.FindChild("Bip001 L Thigh");	//左腿
			RLeg = DownHalfBody.FindChild("Bip001 R Thigh");	//右腿
			gunLeftHand = LHand.FindChild("Bip001_L_ Prop001");	//左手枪
			gunLeftFoot = LLeg.FindChild("Bip001_L_ Prop001_point");	//左脚枪
			gunRightHand = RHand.FindChild("Bip001_R_ Prop002");	//右手枪
			gunRightFoot = RLeg.FindChild("Bip001_R_ Prop002_point");	//右脚枪
			gunMiddleBack = UpperArm.FindChild("Bip001_M_ Prop_point");	//背部枪
			gunMiddleFront = RHand.FindChild("Bip001_M_ Prop");	//手上枪
			knifeHand = RHand.FindChild("Bip001_R_ Prop_kinfe");	//刀	
			LHandBride = LHand.FindChild("Bip001 L Finger3/Bip001 L Finger31");
			RHandBride = RHand.FindChild("Bip001 R Finger3/Bip001 R Finger31");
			break;
		// Body and limbs only, so weapon and rein fields keep whatever they held.
		case ModelBonesType.Zombies:
			Root = root;
			Body = Root.FindChild("Bip001");
			DownHalfBody = Body.FindChild("Bip001 Pelvis");	//身体下半部分
			UpHalfBody = Body.FindChild("Bip001 Spine");	//身体上半部分
			UpperArm = UpHalfBody.FindChild("Bip001 Spine1");	//上臂
			Neck = UpperArm.FindChild("Bip001 Neck");	//颈部
			Head = Neck.FindChild("Bip001 Head");	//头部
			RUpper = Neck.FindChild("Bip001 R Clavicle");	//右肩
			RUpperArm = RUpper.FindChild("Bip001 R UpperArm");	//右上臂
			RHand = RUpperArm.FindChild("Bip001 R Forearm/Bip001 R Hand");	//右手
			LUpper = Neck.FindChild("Bip001 L Clavicle");	//左肩
			LUpperArm = LUpper.FindChild("Bip001 L UpperArm");	//左上臂
			LHand = LUpperArm.FindChild("Bip001 L Forearm/Bip001 L Hand");	//左手
			LLeg = DownHalfBody.FindChild("Bip001 L Thigh");	//左腿
			RLeg = DownHalfBody.FindChild("Bip001 R Thigh");	//右腿
			break;
		// No rig is mapped for these families; every field, Root included, is left as it was.
		case ModelBonesType.Lady:
			break;
		case ModelBonesType.Ogre:
			break;
		case ModelBonesType.OgreBoss:
			break;
		// Unlike the bipeds, Spine sits under Pelvis, and extra Spine2 and Neck1 levels appear in
		// the paths; only the trunk-to-head chain is stored.
		case ModelBonesType.Cheetah:
			Root = root;
			Body = Root.FindChild("Bip001");
			DownHalfBody = Body.FindChild("Bip001 Pelvis");	//身体下半部分
			UpHalfBody = DownHalfBody.FindChild("Bip001 Spine");	//身体上半部分
			UpperArm = UpHalfBody.FindChild("Bip001 Spine1");	//上臂
			Neck = UpperArm.FindChild("Bip001 Spine2/Bip001 Neck");	//颈部
			Head = Neck.FindChild("Bip001 Neck1/Bip001 Head");	//头部
			break;
		}
    }
}
