namespace CS
{
    /// <summary>
    /// 建筑信息协议：其嵌套类型(Types)由 BuildManager、ProgressDarAdvanced 以 using static 引入
    /// </summary>
    public sealed class BuildingInfoProto
    {
        /// <summary>
        /// Anything added here reaches the importing files through their using static directives.
        /// </summary>
        public static class Types
        {
        }
    }
}
