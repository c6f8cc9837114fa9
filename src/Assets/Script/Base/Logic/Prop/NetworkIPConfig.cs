/// <summary>
/// 服务器环境：测试服、正式服、正式服(香港)
/// </summary>
public enum NetworkIPConfig
{
    Test,
    Official,
    Official_HK,
}
