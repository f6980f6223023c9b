//掉落物品类型 (the goods table names them in its type column)
public enum DropGoodsType
{
    BloodVial,
    BigBloodVial,
    PistolAmmo,
    ShotgunAmmo,
    RifleAmmo,
    DeerSkin,
    CheetahSkin,
    BearSkin,
    WolfSkin,
    FoxSkin,
    GunPart1,
    GunPart2,
    GunPart3,
    GunPart4,
    WHISKY,
    Gold,
    Diamond
}
