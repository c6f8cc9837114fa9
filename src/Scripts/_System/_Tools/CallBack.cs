/// <summary>
/// 通用回调委托
/// </summary>
public delegate void CallBack();
/// <summary>
/// The generic overloads share the name CallBack and are told apart by type-parameter count.
/// </summary>
public delegate void CallBack<T>(T arg);
public delegate void CallBack<T1, T2>(T1 arg1, T2 arg2);
