//射击练习靶子的朝向: 正对射击位
public enum ShootTargetType
{
	ahead,
}
