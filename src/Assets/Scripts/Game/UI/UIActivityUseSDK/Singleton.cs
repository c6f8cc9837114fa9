/// <summary>
/// 单例模式
/// </summary>
/// <typeparam name="T">单例类型（必须包含公开无参构造函数）</typeparam>
public static class Singleton<T> where T : new()
{
    public static readonly T Inst = new T();
}
