// 功能系统 (角色系统表 id, 开放等级)
public enum EGameSystem
{
	None = 0,
	EGM_NORMAL = None,
	Friend = 1,
	Thief,
	Dobk,
	Treasure,
	Arena,
	Augury,
	Ore,
	Alcatraz,
	Dwarf,
	Trial,
	Credits,
	ExchangeTask,
}
