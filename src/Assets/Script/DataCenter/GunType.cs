//枪支类型 (gun_type column of the guns table: 0 RightGun, 1 DoubleGun, 2 LongGunShotgun, 3 LongGunRilfe)
public enum GunType
{
    RightGun,
    DoubleGun,
    LongGunShotgun,
    LongGunRilfe,
    Knife,
    Pistol = RightGun
}
