//摇杆的状态
public enum RockerState
{
	NoTouching,
}
