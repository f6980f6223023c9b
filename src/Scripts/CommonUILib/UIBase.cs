//界面公共接口: 每个界面和界面生成器都能开关按钮
//(Show/Hide 的参数各界面不同, 由 UI_Manage 直接调用生成器)
public interface UIBase
{
	void EnableButtons();
	void DisableButtons();
}
