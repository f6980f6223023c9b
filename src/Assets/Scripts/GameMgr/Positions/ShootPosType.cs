//敌人射击位的姿势: 站立射击 / 蹲下隐蔽(ShootPosCtrl.CanSquattDown)
public enum ShootPosType
{
	Stand,
	Squat,
}
