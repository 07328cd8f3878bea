using UnityEngine;

// 异步加载方式
public enum UpdateMode
{
	// 同步多线程
	Normal,
	// 异步单线程
	Async,
	// 首次登陆时异步方式更新
	FirstOpenAsync,

	FirstOpenAsyncEnd,
}
