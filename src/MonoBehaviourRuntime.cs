/// <summary>
/// 给非 MonoBehaviour 的类(HttpClient、LoadABManager...)跑协程的常驻物体：MonoSingleton&lt;MonoBehaviourRuntime&gt;.Instance.StartCoroutine(...)
/// </summary>
public class MonoBehaviourRuntime : MonoSingleton<MonoBehaviourRuntime>
{
}
