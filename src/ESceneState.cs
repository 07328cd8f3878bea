// 当前加载的场景
public enum ESceneState
{
	/// <summary>
	/// Initial is 0, the value an unset ESceneState field holds.
	/// </summary>
	Initial,
	Login,
	Main,
	Battle,
}
