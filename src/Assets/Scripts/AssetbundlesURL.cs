//资源包所在的位置
public enum AssetbundlesURL
{
	AssetsResources,	//随游戏安装的资源(Resources/AssetsResources)
}
