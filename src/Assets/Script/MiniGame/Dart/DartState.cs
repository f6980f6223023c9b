/// <summary>
/// Idle is 0, so an unset field starts as Idle.
/// </summary>
public enum DartState
{
    Idle = 0,       // we don't have any objects currently following the user
    FollowingTouch, // we are currently following the user's touch
    FlyingToTarget  // we are flying toward a target 
}
