/*
 * Holds a character's movement settings: speed limits and accelerations in PlayerMaxSpeed, the
 * move-mode enum, and the parameters for direct arrival. PlayerData's constructor gives the steer
 * data its own PlayerMaxSpeed object, so edits to the fields of m_dMoveParam.m_dMaxSpeed are seen
 * by Accelerate. Assigning a new PlayerMaxSpeed to m_dMoveParam leaves the steer data on the old
 * object.
 */
using UnityEngine;

//人物各种移动的最大速度与加减速
public class PlayerMaxSpeed
{
	public bool CanSprint;				//能不能冲刺(马)
	public float MaxWalkSpeed = 1.5f;
	public float MaxRunSpeed = 4f;
	public float MaxSprintSpeed = 4f;
	public float NormalAcc = 5f;		//加速度
	public float SprintAcc = 5f;		//冲刺时的加速度
	public float Dec = 5f;				//减速度
	public float MaxSprintTime;			//最长冲刺时间(秒)
	public float SprintRecoverTime;		//冲刺用完后恢复的时间(秒)
}

public class PlayerMoveParam
{
	public PlayerMaxSpeed m_dMaxSpeed = new PlayerMaxSpeed();
}

//移动控制用的速度参数
public class PlayerSteerData
{
	/// <summary>
	/// Until SetMaxSpeed is called, a private default set is used.
	/// </summary>
	private PlayerMaxSpeed m_dMaxSpeed = new PlayerMaxSpeed();

	public void SetMaxSpeed(PlayerMaxSpeed maxSpeed)
	{
		m_dMaxSpeed = maxSpeed;
	}

	//从当前速度按加减速度向目标速度变化
	public float Accelerate(float curSpeed, float targetSpeed, float deltaTime)
	{
		if (targetSpeed > curSpeed)
		{
			// Speeding up uses SprintAcc at or above run speed and NormalAcc below it, slowing
			// down uses Dec, and each rate is floored at 0.1. For example, going from 4 toward 6
			// with SprintAcc 5 over 0.1 s gives 4.5.
			float acc = curSpeed >= m_dMaxSpeed.MaxRunSpeed ? m_dMaxSpeed.SprintAcc : m_dMaxSpeed.NormalAcc;
			return Mathf.MoveTowards(curSpeed, targetSpeed, Mathf.Max(acc, 0.1f) * deltaTime);
		}
		return Mathf.MoveTowards(curSpeed, targetSpeed, Mathf.Max(m_dMaxSpeed.Dec, 0.1f) * deltaTime);
	}
}

public class PlayerSteering
{
	public PlayerSteerData m_dSteerData = new PlayerSteerData();
}

//人物移动的数据
public class PlayerData
{
	public PlayerMoveParam m_dMoveParam = new PlayerMoveParam();
	public PlayerSteering steering = new PlayerSteering();

	public PlayerData()
	{
		steering.m_dSteerData.SetMaxSpeed(m_dMoveParam.m_dMaxSpeed);
	}
}

//人物的移动方式
namespace CommonMoveStates
{
	public enum MoveType
	{
		Idle,				//站住不动
		RockCtrl,			//玩家用摇杆控制
		NavAgentMove,		//沿导航网格走到目的地，参数是速度
		ArriveNoAnimation,	//直接移到目标点，不换动作，参数是ArriveParam
	}
}

//ArriveNoAnimation的参数
public class ArriveParam
{
	public Vector3 target;
	public Deceleration deceleration;
	public SpeedType speedType;
	public float speed;

	public ArriveParam(Vector3 _target, Deceleration _deceleration, SpeedType _speedType, float _speed)
	{
		target = _target;
		deceleration = _deceleration;
		speedType = _speedType;
		speed = _speed;
	}
}
