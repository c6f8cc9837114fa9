/// <summary>
/// 关卡界面(UICheckpoint)的刷新部位，作为 EventProp.UICheckPointEvent 的 state 发送，
/// 取值对应 UICheckpoint.Refresh_Event 中的分支
/// </summary>
public static class CheckpointUI
{
    /// <summary>
    /// A new part needs an unused number and a matching branch in Refresh_Event.
    /// </summary>
    public static class UIType
    {
        /// <summary>
        /// 列表按钮红点(是否已达上阵上限) -> Refresh_ButtnRedspot
        /// </summary>
        public const int rightListPart = 5;
        /// <summary>
        /// 上阵人数/列表上阵状态/战力 -> Callback_PutSuccess
        /// </summary>
        public const int rightCheckpointInfoPart = 6;
        /// <summary>
        /// 英雄列表重建 -> ShowCheckpointBtn(hero)
        /// </summary>
        public const int rightCheckpointStatePart = 9;
    }
}
