/*
 * Supplies scene anchors, cameras and clips for the quick-draw duel and does its angle math. Init
 * and FinishGame switch both cameras off, and FinishGame first reattaches the draw camera rig to
 * CamDrawPos. Circle positions, movement limits and the lock-on test all measure angles on the
 * horizontal plane around DrawCenterPos. UpdateCanShootAi refreshes canShootAI and, until the
 * quick-draw tutorial is marked played, picks which move hint to show.
 */
using UnityEngine;

//请求快速开枪的位置
public class QuickDrawPosCtrl : MonoInstance<QuickDrawPosCtrl> {
	public Transform MissionReceivePos;//受理任务的位置
	
	public Transform CamEnterParent;
	public Camera CamEnter;
	
	public Transform CamDrawParent;
	public Camera CamDraw;
	public Transform CamDrawPos;
	
	public Transform DrawCenterPos;//快速开枪游戏两个玩家的中心，过这个位置垂直平面的垂直线
	
	public Transform PlayerStartPos;//玩家的初始站位
	public Transform PlayerDrawPos;//玩家的开枪站位
	public Transform EnemyStartPos;//敌人的初始站位
	public Transform EnemyDrawPos;//敌人的开枪站位
	
	public GameObject ObjectMove;
	public GameObject ObjectMoveParent;
	
	/// <summary>
	/// Clip names looked up on the Animation components of CamEnter, CamDraw and ObjectMove; each
	/// Play method needs its clip to exist there.
	/// </summary>
	string DrawChangeField = "DrawChangeField";
	string Fly2DrawPos = "Fly2DrawPos";
	string Fly2ShowPlayerDie = "Fly2ShowPlayerDie";
	string Fly2ShowAIDie = "Fly2ShowAIDie";
	string MoveRight = "duelMove_R_dummy";
	string MoveLeft = "duelMove_L_dummy";
	
	/// <summary>
	/// Whether the AI is inside the lock-on cone, inclusive of the two degree bounds below;
	/// UpdateCanShootAi writes it.
	/// </summary>
	public bool canShootAI = true;
	float canShootMinAngle = -20.0f;
	float canShootMaxAngle = 20.0f;
	
	public static QuickDrawPosCtrl GetInstance()
	{
		return instance;
	}
	
	public void Init()
	{
		SetEnterCamEnable(false);
		SetDrawCamEnable(false);
	}
	
	public void FinishGame()
	{
		SetDrawCamFollow(null);
		SetEnterCamEnable(false);
		SetDrawCamEnable(false);
	}
	
	//获取受理任务的位置
	public bool GetMissionReceivePos(ref Vector3 pos)
	{
		if(MissionReceivePos == null)
		{
			return false;
		}
		pos = MissionReceivePos.position;
		return true;
	}
	
	//获取受理任务的位置
	public Transform GetMissionReceivePos()
	{
		return MissionReceivePos;
	}
	
	//快速开枪的相机进入相机
	public void SetEnterCamEnable(bool enable)
	{
		CamEnterParent.gameObject.SetActiveRecursively(enable);
	}
	
	//快速开枪的抽枪相机
	public void SetDrawCamEnable(bool enable)
	{
		CamDrawPos.gameObject.SetActiveRecursively(enable);
		CamDrawParent.gameObject.SetActiveRecursively(enable);
	}
	
	/// <summary>
	/// With a parent, the rig is first placed at CamDrawPos's world pose and then reparented, so it
	/// starts there and then moves with the parent. With null, it goes back under CamDrawPos with
	/// zero local offset and rotation.
	/// </summary>
	public void SetDrawCamFollow(Transform parent)
	{
		if(parent != null)
		{
			CamDrawParent.position = CamDrawPos.position;
			CamDrawParent.rotation = CamDrawPos.rotation;
			CamDrawParent.parent = parent;
		}
		else
		{
			CamDrawParent.parent = CamDrawPos;
			CamDrawParent.localPosition = Vector3.zero;
			CamDrawParent.localRotation = Quaternion.identity;
		}
	}
	
	/// <summary>
	/// Each Play method rewinds its clip to the start at speed 1 with ClampForever, so the last
	/// frame holds after the clip ends. The CamDraw and ObjectMove methods stop that Animation
	/// before playing.
	/// </summary>
	public void PlayEnterAni()
	{
		AnimationState state = CamEnter.animation[Fly2DrawPos];
		state.normalizedTime = 0f;
		state.speed = 1.0f;
		state.wrapMode = WrapMode.ClampForever;
		CamEnter.animation.Play(Fly2DrawPos);
	}
	
	public void PlayDrawAni()
	{
		AnimationState state = CamDraw.animation[DrawChangeField];
		state.normalizedTime = 0f;
		state.speed = 1.0f;
		state.wrapMode = WrapMode.ClampForever;
		CamDraw.animation.Stop();
		CamDraw.animation.Play(DrawChangeField);
	}
	
	public void PlayPlayerDieAni()
	{
		AnimationState state = CamDraw.animation[Fly2ShowPlayerDie];
		state.normalizedTime = 0f;
		state.speed = 1.0f;
		state.wrapMode = WrapMode.ClampForever;
		CamDraw.animation.Stop();
		CamDraw.animation.Play(Fly2ShowPlayerDie);
	}
	
	public void PlayAIDieAni()
	{
		AnimationState state = CamDraw.animation[Fly2ShowAIDie];
		state.normalizedTime = 0f;
		state.speed = 1.0f;
		state.wrapMode = WrapMode.ClampForever;
		CamDraw.animation.Stop();
		CamDraw.animation.Play(Fly2ShowAIDie);
	}
	
	public void PlayAImoveRightAni()
	{
		AnimationState state = ObjectMove.animation[MoveRight];
		state.normalizedTime = 0f;
		state.speed = 1.0f;
		state.wrapMode = WrapMode.ClampForever;
		ObjectMove.animation.Stop();
		ObjectMove.animation.Play(MoveRight);
	}
	
	public void PlayAImoveLeftAni()
	{
		AnimationState state = ObjectMove.animation[MoveLeft];
		state.normalizedTime = 0f;
		state.speed = 1.0f;
		state.wrapMode = WrapMode.ClampForever;
		ObjectMove.animation.Stop();
		ObjectMove.animation.Play(MoveLeft);
	}
	
	//获取遵循圆周运动的移动位置，圆心是DrawCenterPos的位置
	public Vector3 GetCircleMovePos(Vector3 currentPos, float angle)
	{
		float radius = (PlayerDrawPos.position - DrawCenterPos.position).magnitude;
		Vector3 circlePos = currentPos - DrawCenterPos.position;
		circlePos.y = 0;
		circlePos = MathfVec.TurnVec3WithAngle(circlePos.normalized, angle, RotatePlane.Y);
		return circlePos * radius + DrawCenterPos.position;
	}
	
	public enum MoveType
	{
		AIMoveLeft, 
		AIMoveRight, 
		MyMoveLeft, 
		MyMoveRight
	}
	
	//判断移动后的位置是否可以停留，必须起在范围内，答复是的，表示可以，否则不可以
	public bool CanMove(Vector3 pos, MoveType moveType)
	{
		Vector3 middleVec = Vector3.zero;
		Vector3 moveVec = Vector3.zero;
		float angle = 0;
		switch(moveType)
		{
		case MoveType.AIMoveLeft:
			middleVec = EnemyDrawPos.position - DrawCenterPos.position;
			middleVec.y = 0;
			moveVec = pos - DrawCenterPos.position;
			moveVec.y = 0;
			angle = MathfVec.GetAngleBetweenVec3(middleVec, moveVec);
			return (angle < ParamData.QuickDrawAiMoveMaxAngle);
		case MoveType.AIMoveRight:
			middleVec = EnemyDrawPos.position - DrawCenterPos.position;
			middleVec.y = 0;
			moveVec = pos - DrawCenterPos.position;
			moveVec.y = 0;
			angle = MathfVec.GetAngleBetweenVec3(middleVec, moveVec);
			return (angle > -ParamData.QuickDrawAiMoveMaxAngle);
		case MoveType.MyMoveLeft:
			middleVec = PlayerDrawPos.position - DrawCenterPos.position;
			middleVec.y = 0;
			moveVec = pos - DrawCenterPos.position;
			moveVec.y = 0;
			angle = MathfVec.GetAngleBetweenVec3(middleVec, moveVec);
			return (angle < ParamData.QuickDrawMyMoveMaxAngle);
		case MoveType.MyMoveRight:
			middleVec = PlayerDrawPos.position - DrawCenterPos.position;
			middleVec.y = 0;
			moveVec = pos - DrawCenterPos.position;
			moveVec.y = 0;
			angle = MathfVec.GetAngleBetweenVec3(middleVec, moveVec);
			return (angle > -ParamData.QuickDrawMyMoveMaxAngle);
		default:
			return true;
		}
	}
	
	//更新ai被玩家锁定的状态
	public void UpdateCanShootAi(Vector3 aiPos, Vector3 myPos, bool canShowTutorial)
	{
		Vector3 vec1 = DrawCenterPos.position - myPos;
		vec1.y = 0;
		Vector3 vec2 = aiPos - DrawCenterPos.position;
		vec2.y = 0;
		float angle = MathfVec.GetAngleBetweenVec3(vec1, vec2);
		canShootAI = (angle >= canShootMinAngle && angle <= canShootMaxAngle);
		
		//在新手村教学任务完成之前
		if(!GameDataSave.HasPlayedQuickDrawTutorial)
		{
			// For a moving AI the band is 4 degrees, and inside it the hint copies the AI's
			// direction. For a still AI the band is 7 degrees and nothing is shown inside it.
			// Example: angle -5 shows MoveRight if the AI is moving and nothing if it is still.
			if(canShowTutorial)
			{
				Player aiPlayer = GameCtrl.GetInstance().GetQdEnemyPlayer();
				if(aiPlayer.m_player.m_dPlayerBaseData.isMoving)
				{
					//如果在机动，角度超过-4，就快速向右移动
					if(angle < -4)
					{
						UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.QuickDraw_MoveRight);
					}
					//如果在机动，角度超过4，就快速向左移动
					else if(angle > 4)
					{
						UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.QuickDraw_MoveLeft);
					}
					//否则全按照AI的机动方式
					else
					{
						if(aiPlayer.m_player.m_dPlayerBaseData.isMoveLeft)
						{
							UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.QuickDraw_MoveLeft);
						}
						else
						{
							UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.QuickDraw_MoveRight);
						}
					}
				}
				else
				{
					//如果不机动，角度超过-7，就快速向右移动
					if(angle < -7)
					{
						UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.QuickDraw_MoveRight);
					}
					//如果不机动，角度超过7，就快速向左移动
					else if(angle > 7)
					{
						UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.QuickDraw_MoveLeft);
					}
				}
			}
		}
	}
}
