using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EventProp
{
    public static readonly EventProp Inst = Singleton<EventProp>.Inst;

    public class ResetGameEvent : NotifyEvent
    {
        public static string Name { get { return "ResetGameEvent"; } }

        public int state { get; private set; }

        public ResetGameEvent(int _state)
        {
            this.state = _state;
        }
    }


    #region 数值事件
    public class MoneyEvent : NotifyEvent
    {
        /// <summary>
        /// 0是钻石，1是金币，2是能源，3是时空能源
        /// </summary>
        public int type { get; private set; }
        public static string Name { get { return "MoneyEvent"; } }

        public MoneyEvent(int _type)
        {
            this.type = _type;
        }
    }
    #endregion


    #region 消息提示
    public class HintMessageEvent : NotifyEvent
    {
        public int type;
        public string messageName;//消息类型名称
        public string ImgNo;//导致消息类型变化图片ID
        public static string Name { get { return "HintMessageEvent"; } }
        public HintMessageEvent() { }

        public HintMessageEvent(int _type, string _messageName)
        {
            this.type = _type;
            this.messageName = _messageName;
        }

        public HintMessageEvent(int _type, string _messageName, string _ImgNo)
        {
            this.type = _type;
            this.messageName = _messageName;
            this.ImgNo = _ImgNo;
        }
    }
    #endregion


    #region 返回按钮显示详情
    /// <summary>
    /// 右上角详情
    /// </summary>
    public class PropDetailsEvent : NotifyEvent
    {
        public bool isOpen;//是否打开
        public static string Name { get { return "PropDetailsEvent"; } }
        public int nameId;//标题ID
        public int detailsId;//详情ID
        public string name;//标题ID转string
        public string details;//详情ID转string
        public Vector3 vector;//坐标点
        /// <summary>
        /// 右上角详情提示
        /// </summary>
        /// <param name="_nameId"></param>
        /// <param name="_detailsId"></param>
        /// <param name="_vector"></param>
        public PropDetailsEvent(int _nameId, int _detailsId, Vector3 _vector)
        {
            this.nameId = _nameId;
            this.detailsId = _detailsId;
            this.vector = _vector;
            isOpen = true;
        }

        /// <summary>
        /// 右上角详情提示转string
        /// </summary>
        /// <param name="_name"></param>
        /// <param name="_details"></param>
        /// <param name="_vector"></param>
        public PropDetailsEvent(string _name, string _details, Vector3 _vector)
        {
            this.name = _name;
            this.details = _details;
            this.vector = _vector;
            isOpen = true;
        }

        public PropDetailsEvent(bool _isOpen)
        {
            this.isOpen = _isOpen;
        }
    }
    #endregion


    public class CardChangeEvent : NotifyEvent
    {
        /// <summary>
        /// 卡id
        /// </summary>
        public int cardId;
        public static string Name { get { return "CardChangeEvent"; } }
        public CardChangeEvent(int _id)
        {
            this.cardId = _id;
        }
    }
    public class ChipChangeEvent : NotifyEvent
    {
        /// <summary>
        /// 芯片id
        /// </summary>
        public int chipId;
        public static string Name { get { return "ChipChangeEvent"; } }
        public ChipChangeEvent(int _id)
        {
            this.chipId = _id;
        }
    }
    
    #region 刷新产出
    public class RefreshResEvent : NotifyEvent
    {
        public static string Name { get { return "ResetGameEvent"; } }

        public int state { get; private set; }
        /// <summary>
        /// 卡片是否要飞
        /// </summary>
        public bool istrue;

        /// <summary>
        /// 参数
        /// </summary>
        public object[] paras;
        public RefreshResEvent(int _state)
        {
            this.state = _state;
            if (_state == 3)
            {
                DebugGame.Log("刷新产出显示");
            }
        }
        public RefreshResEvent(int _state, bool _istrue)
        {
            this.state = _state;
            this.istrue = _istrue;
        }
        /// <summary>
        /// 实验室房间，建造完成的参数
        /// </summary>
        /// <param name="_state"></param>
        /// <param name="_paras"></param>
        public RefreshResEvent(int _state, params object[] _paras)
        {
            this.state = _state;
            this.paras = _paras;
        }
    }
    #endregion

    /// <summary>
    /// 僵尸出现概率
    /// </summary>
    public class ZombiesProbabilityEvent : NotifyEvent
    {
        public static string Name { get { return "ZombiesProbabilityEvent"; } }
        public ZombiesProbabilityEvent()
        {

        }
    }

    #region 消息提示
    public class UIMainNewMessageEvent : NotifyEvent
    {
        public int messageID;
        public string messageStr;
        public float continuousTime;//连续时间
        public string iconId;
        public bool stick;//粘
        public bool openState = true;
        public bool openDrawingGuide;
        public static string Name { get { return "UIMainNewMessageEvent"; } }
        public UIMainNewMessageEvent(string str, string _iconId, float time = 1, bool _stick = false)
        {
            this.messageStr = str;
            this.iconId = _iconId;
            this.continuousTime = time;
            stick = _stick;
        }

        public UIMainNewMessageEvent(int _messageID, bool _openState)
        {
            this.messageID = _messageID;
            this.openState = _openState;
        }

        public UIMainNewMessageEvent(bool _openDrawingGuide)
        {
            this.openDrawingGuide = _openDrawingGuide;
        }
    }
    #endregion
    public class UIMainFunctionalProp : NotifyEvent
    {
        /// <summary>
        /// 道具ID
        /// </summary>
        public int PropId;
        /// <summary>
        /// 状态
        /// 1.完成倒计时
        /// 2.按钮显示与消失
        /// </summary>
        public int State;
        /// <summary>
        /// 状态用
        /// </summary>
        public bool Open;
        public static string Name { get { return "UIMainFunctionalProp"; } }
        public UIMainFunctionalProp(int _id, int _state, bool _open)
        {
            this.State = _state;
            this.PropId = _id;
            this.Open = _open;
        }

    }
    /// <summary>
    /// 僵尸出现
    /// </summary>
    public class ZombiesAppearEvent : NotifyEvent
    {
        public static string Name { get { return "ZombiesAppearEvent"; } }
        public ZombiesAppearEvent()
        {

        }
    }

    #region 刷新UIMain主界面
    public class Refresh_UIMain2Event : NotifyEvent
    {
        public static string Name { get { return "Refresh_UIMain2Event"; } }

        public int state { get; private set; }
        public bool boolValue { get; private set; }
        public int index { get; private set; }
        public Refresh_UIMain2Event(int _state)
        {
            this.state = _state;
        }

        public Refresh_UIMain2Event(int _state, bool _bool)
        {
            this.state = _state;
            this.boolValue = _bool;
        }

        public Refresh_UIMain2Event(int _state, int _index)
        {
            this.state = _state;
            this.index = _index;
        }
    }
    #endregion

    #region 刷新商店界面
    public class UIShopEvent : NotifyEvent
    {
        public int type;
        public List<ObtainCardData> obtainCardDatas;
        public static string Name { get { return "UIShopEvent"; } }
        public UIShopEvent(int _type, List<ObtainCardData> _obtainCardDatas)
        {
            obtainCardDatas = _obtainCardDatas;
            type = _type;
        }
        public UIShopEvent(int _type)
        {
            type = _type;
        }
    }
    #endregion

    #region 刷新组合卡片界面
    public class UICardEvent : NotifyEvent
    {
        public int type;
        public int cardId;
        public static string Name { get { return "UICardEvent"; } }
        public UICardEvent(int _type, int _cardId)
        {
            type = _type;
            cardId = _cardId;
        }
        public UICardEvent(int _type)
        {
            type = _type;
        }
    }
    #endregion


    #region 姜肉价格信息事件
    public class UIRoomEvent : NotifyEvent
    {
        public int type;
        public string[] msgs;
        public int cardId;
        public bool uninstall;
        public static string Name { get { return "UIRoomEvent"; } }
        public UIRoomEvent(int _type, params string[] _msgs)
        {
            type = _type;
            msgs = _msgs;
        }
        public UIRoomEvent(int _type, int _cardId, bool _uninstall)
        {
            type = _type;
            cardId = _cardId;
            uninstall = _uninstall;
        }
    }
    #endregion

    #region 雇佣界面逻辑
    public class UIEmployEvent : NotifyEvent
    {
        public static string Name { get { return "UIEmployEvent"; } }

        public int state { get; private set; }

        public UIEmployEvent(int _state)
        {
            this.state = _state;
        }
    }
    #endregion

    #region 飞艇降落逻辑
    public class UIAirdropEvent : NotifyEvent
    {
        public static string Name { get { return "UIAirdropEvent"; } }

        public int state { get; private set; }

        public object[] paras { get; private set; }
        public UIAirdropEvent(int _state, params object[] _paras)
        {
            this.state = _state;
            this.paras = _paras;
        }
    }
    #endregion

    #region 帮助界面逻辑刷新
    public class UIHelpEvent : NotifyEvent
    {
        public static string Name { get { return "UIHelpEvent"; } }

        public int state { get; private set; }

        public object[] paras { get; private set; }
        public UIHelpEvent(int _state, params object[] _paras)
        {
            this.state = _state;
            this.paras = _paras;
        }
    }
    #endregion

    #region 帮助界面逻辑
    public class UIHelpHideEvent : NotifyEvent
    {
        public static string Name { get { return "UIHelpHideEvent"; } }

        public int state { get; private set; }

        public object[] paras { get; private set; }
        public UIHelpHideEvent(params object[] _paras)
        {
            this.paras = _paras;
        }
    }
    #endregion

    #region 探险主界面
    public class UIExploreEvent : NotifyEvent
    {
        public static string Name { get { return "UIExploreEvent"; } }
        public int state { get; private set; }
        public object[] paras { get; private set; }
        public UIExploreEvent(int _state, params object[] _paras)
        {
            this.state = _state;
            this.paras = _paras;
        }
    }
    #endregion

    #region 芯片护盾界面逻辑
    public class UIChiporyEvent : NotifyEvent
    {
        public static string Name { get { return "UIChipory"; } }

        public int state { get; private set; }

        public object[] paras { get; private set; }
        public UIChiporyEvent(int _state, params object[] _paras)
        {
            this.state = _state;
            this.paras = _paras;
        }
    }
    #endregion

    #region 限时挑战界面
    public class UILevelEvent : NotifyEvent
    {
        public static string Name { get { return "UILevelEvent"; } }

        public int state { get; private set; }

        public object[] paras { get; private set; }
        public UILevelEvent(int _state, params object[] _paras)
        {
            this.state = _state;
            this.paras = _paras;
        }
    }
    #endregion

    #region 科技升级
    public class UIScienceUpEvent : NotifyEvent
    {
        public int scienceId;
        public int typeID;
        public static string Name { get { return "UIScienceUpEvent"; } }
        public UIScienceUpEvent(int _id, int _type)
        {
            this.scienceId = _id;
            this.typeID = _type;
        }
    }
    #endregion

    #region 科技升级完成
    public class UITechnologyEvent : NotifyEvent
    {
        public int scienceId;
        public int typeID;
        public static string Name { get { return "UITechnologyEvent"; } }
        public UITechnologyEvent(int _id, int _type)
        {
            this.scienceId = _id;
            this.typeID = _type;
        }
    }
    #endregion

    #region 科技升级与基因改造打开碎片选择
    public class UIScienceAndGeneDebrisEvent : NotifyEvent
    {
        public int typeID;
        public static string Name { get { return "UIScienceAndGeneDebrisEvent"; } }
        public UIScienceAndGeneDebrisEvent(int typeID)
        {
            this.typeID = typeID;
        }
    }
    #endregion

    #region 关卡挑战
    public class UICheckPointEvent : NotifyEvent
    {
        /// <summary>
        /// 额外的参数
        /// </summary>
        public object[] para;
        public static string Name { get { return "UICheckPoint"; } }

        public int state { get; private set; }

        public UICheckPointEvent(int _state)
        {
            this.state = _state;
        }

        public UICheckPointEvent(int _state, params object[] _para)
        {
            this.state = _state;
            this.para = _para;
        }
    }
    #endregion

    #region 结算界面
    public class CheckpoinGameOverEvent : NotifyEvent
    {
        public static string Name { get { return "CheckpoinGameOverEvent"; } }

        public int state { get; private set; }
        public CheckpointProp.LevelRewards[] levelRewards { get; private set; }

        public CheckpoinGameOverEvent(int _state)
        {
            this.state = _state;
        }

        public CheckpoinGameOverEvent(int _state, CheckpointProp.LevelRewards[] _levelRewards)
        {
            this.state = _state;
            this.levelRewards = _levelRewards;
        }
    }
    #endregion

    #region 关卡金钱
    public class CheckpoinMoneyEvent : NotifyEvent
    {
        public static string Name { get { return "CheckpoinMoneyEvent"; } }
        public CheckpoinMoneyEvent()
        {

        }
    }
    #endregion

    #region 关卡目标
    public class CheckpoinTargetEvent : NotifyEvent
    {
        public static string Name { get { return "CheckpoinMoneyEvent"; } }
        public CheckpoinTargetEvent()
        {

        }
    }
    #endregion


    #region 小时刷新
    public class UIHourRefresh : NotifyEvent
    {
        public static string Name { get { return "UIHourRefresh"; } }

        public int state { get; private set; }

        public UIHourRefresh(int _state)
        {
            this.state = _state;
        }
    }
    #endregion

    #region 刷新道具
    public class UIFunctionalPropRefresh : NotifyEvent
    {
        public static string Name { get { return "UIFunctionalPropRefresh"; } }

        public int state { get; private set; }

        public UIFunctionalPropRefresh(int _state)
        {
            this.state = _state;
        }
    }
    #endregion

    #region 生产界面
    public class UIMakeEvent : NotifyEvent
    {
        public static string Name { get { return "UIMakeEvent"; } }

        public int state { get; private set; }

        public int index { get; private set; }

        public UIMakeEvent(int _state, int _index)
        {
            this.state = _state;
            this.index = _index;
        }
    }
    #endregion

    #region UI新手引导
    public class UIGuideEvent : NotifyEvent
    {
        public int state;
        public int langugeId;
        public string para;
        public bool ison;
        public static string Name { get { return "UIGuide"; } }
        public UIGuideEvent(int _state)
        {
            this.state = _state;
        }

        public UIGuideEvent(int _state, int _langugeId)
        {
            this.state = _state;
            this.langugeId = _langugeId;
        }

        public UIGuideEvent(int _state, string _para, bool _ison)
        {
            this.state = _state;
            this.para = _para;
            this.ison = _ison;
        }

        public UIGuideEvent(int _state, int _id, string _para)
        {
            this.state = _state;
            this.para = _para;
            this.langugeId = _id;
        }

    }
    #endregion

    #region 刷新头像
    public class UIHeadUpdate : NotifyEvent
    {
        public int state;
        public int other;
        public static string Name { get { return "UIHeadUpdate"; } }

        public UIHeadUpdate(int _state)
        {
            this.state = _state;
        }

        public UIHeadUpdate(int _state, int _other)
        {
            this.state = _state;
            this.other = _other;
        }
    }
    #endregion
    #region 刷新每日任务
    public class UITaskDailyUpdate : NotifyEvent
    {
        public int state;
        public int other;
        public static string Name { get { return "UITaskDailyUpdate"; } }

        public UITaskDailyUpdate(int _state)
        {
            this.state = _state;
        }

        public UITaskDailyUpdate(int _state, int _other)
        {
            this.state = _state;
            this.other = _other;
        }
    }
    #endregion
    #region 刷新任务
    public class UITaskUpdate : NotifyEvent
    {
        public int state;
        public int other;
        public static string Name { get { return "UITaskUpdate"; } }

        public UITaskUpdate(int _state = 0)
        {
            this.state = _state;
        }

        public UITaskUpdate(int _state, int _other)
        {
            this.state = _state;
            this.other = _other;
        }
    }
    #endregion
    #region 玩家评论
    public class UICommentEvent : NotifyEvent
    {
        public int state;
        public string para;
        public static string Name { get { return "UIComment"; } }

        public UICommentEvent(int _state)
        {
            this.state = _state;
        }

        public UICommentEvent(int _state, string _para)
        {
            this.state = _state;
            this.para = _para;
        }
    }
    #endregion

    #region 临时营地房间
    public class UITempcampRoomEvent : NotifyEvent
    {
        public int state;
        public string[] para;
        public static string Name { get { return "UITempcampRoomEvent"; } }

        public UITempcampRoomEvent(int _state)
        {
            this.state = _state;
        }

        public UITempcampRoomEvent(int _state, params string[] _para)
        {
            this.state = _state;
            this.para = _para;
        }
    }
    #endregion

    #region 临时营地建筑和生产线
    public class UITempcampEvent : NotifyEvent
    {
        public int state;
        public string[] para;
        public static string Name { get { return "UITempcampEvent"; } }

        public UITempcampEvent(int _state)
        {
            this.state = _state;
        }

        public UITempcampEvent(int _state, params string[] _para)
        {
            this.state = _state;
            this.para = _para;
        }
    }
    #endregion

    #region 刷新临时营地任务
    public class UITempcampTaskUpdate : NotifyEvent
    {
        public int state;
        public int other;
        public static string Name { get { return "UITempcampTaskUpdate"; } }

        public UITempcampTaskUpdate(int _state)
        {
            this.state = _state;
        }

        public UITempcampTaskUpdate(int _state, int _other)
        {
            this.state = _state;
            this.other = _other;
        }
    }
    #endregion

    #region 刷新七日登陆任务
    public class RefreshSevenDayTask : NotifyEvent
    {
        public static string Name { get { return "RefreshSevenDayTask"; } }
        public const int EventState_RefreshAll = 0;//全部刷新
        public const int EventState_RefreshOne = 1;//刷新当前任务类型
        public const int EventState_RefreshOneAndDraw = 2;//刷新当前任务类型并领取奖励
        public const int EventState_RefreshLine = 3;//仅刷新条目

        public int state { get; private set; }
        public RefreshSevenDayTask(int _state)
        {
            this.state = _state;
        }
    }
    #endregion

    #region 繁荣度
    public class ProsperityEvent : NotifyEvent
    {
        public bool isInit;
        public static string Name { get { return "ProsperityEvent"; } }

        public int state { get; private set; }
        public ProsperityEvent(int _state,bool _isInit=false)
        {
            this.state = _state;
            this.isInit = _isInit;
        }
    }
    #endregion

    #region 每小时
    public class RefreshPerHour : NotifyEvent
    {
        public static string Name { get { return "RefreshPerHour"; } }

        public int state { get; private set; }
        public RefreshPerHour(int _state)
        {
            this.state = _state;
        }
    }
    #endregion

    #region 刷新科技资源
    public class RefreshTempcampResEvent : NotifyEvent
    {
        public static string Name { get { return "RefreshTempcampResEvent"; } }

        public int state { get; private set; }
        public RefreshTempcampResEvent(int _state)
        {
            this.state = _state;
        }
    }
    #endregion

    #region 临时营地逻辑处理
    public class TempcampEvent : NotifyEvent
    {
        public static string Name { get { return "TempcampEvent"; } }

        public int type { get; private set; }
        public bool state { get; private set; }

        /// <summary>
        /// 建筑位，类型
        /// </summary>
        public string[] paras { get; private set; }
        public int skillId { get; private set; }
        public TempcampEvent(int _type)
        {
            this.type = _type;
        }
        public TempcampEvent(int _type, bool _state)
        {
            this.type = _type;
            this.state = _state;
        }

        public TempcampEvent(int _type, params string[] _paras)
        {
            this.type = _type;
            this.paras = _paras;
        }

        /// <summary>
        /// 技能 特殊处理
        /// </summary>
        /// <param name="_type"></param>
        /// <param name="_state"></param>
        public TempcampEvent(int _type, bool _state, int _skillId)
        {
            this.type = _type;
            this.state = _state;
            this.skillId = _skillId;
        }
    }
    #endregion

    #region 临时营地科技刷新
    public class RefreshTempcampScienceEvent : NotifyEvent
    {
        public static string Name { get { return "RefreshTempcampScienceEvent"; } }

        public int state { get; private set; }
        public int id { get; private set; }
        public RefreshTempcampScienceEvent(int _state)
        {
            this.state = _state;
        }
        public RefreshTempcampScienceEvent(int _state,int _id)
        {
            this.state = _state;
            this.id = _id;
        }
    }
    #endregion

    #region  月卡界面刷新
    public class MonthCardEvent: NotifyEvent
    {
        public int Index;
        public static string Name { get { return "MonthCardEvent"; } }

        public MonthCardEvent(int _index)
        {
            this.Index = _index;
        }
    }

    #endregion

    #region 退出月卡界面刷新本地时间用
    public class ExitUIMonthCardEvent : NotifyEvent
    {
        public static string Name { get { return "ExitUIMonthCardEvent"; } }
        public ExitUIMonthCardEvent()
        {

        }
    }
    #endregion

    #region 单条日志
    public class NewLogItem : NotifyEvent
    {
        /// <summary>
        /// 表示获取消息的情况
        /// </summary>
        public int type;
        public static string Name { get { return "NewLogItem"; } }

        public LogItemData data { get; private set; }
        public NewLogItem(int _type, LogItemData logItemData)
        {
            this.type = _type;
            this.data = logItemData;
        }
    }
    #endregion

    #region 刷新通知公告
    public class RefreshDailyPaperDay : NotifyEvent
    {
        public static string Name { get { return "RefreshDailyPaperDay"; } }

        public int state { get; private set; }
        public RefreshDailyPaperDay(int _state)
        {
            this.state = _state;
        }
    }
    #endregion

    #region UI临时营地商店
    public class UITempCampShopEvent : NotifyEvent
    {
        public static string Name { get { return "UITempCampShopEvent"; } }

        public int state { get; private set; }

        
        public UITempCampShopEvent(int _state)
        {
            this.state = _state;
        }

    }
    #endregion

    #region UI更新资源预告三个事件
    public class UIPresentationRewardsThreeEvent : NotifyEvent
    {
        public static string Name { get { return "UIPresentationRewardsThreeEvent"; } }

        public int state { get; private set; }
        
        public object[] para { get; private set; }

        public UIPresentationRewardsThreeEvent(int _state, params object[] _para)
        {
            this.state = _state;
            this.para = _para;
        }

    }
    #endregion

    #region UI更新副本主界面事件（层数与战力）
    public class UIInstancePortMainEvent : NotifyEvent
    {
        public static string Name { get { return "UIInstancePortMainEvent"; } }

        public int state { get; private set; }

        public object[] paras { get; private set; }
        public bool isFirst { get; private set; }

        public UIInstancePortMainEvent(int _state, params object[] _paras)
        {
            this.state = _state;
            this.paras = _paras;
        }

        public UIInstancePortMainEvent(int _state, bool _isFirst )
        {
            this.state = _state;
            this.isFirst = _isFirst;
        }

    }
    #endregion

    #region UI更新副本事件（图片与按钮）
    public class UIInstancePortEvent : NotifyEvent
    {
        public static string Name { get { return "UIInstancePortEvent"; } }

        public int state { get; private set; }

        public UIInstancePortEvent(int _state)
        {
            this.state = _state;
        }
    }
    #endregion

    #region UI更新成长基金相关事件
    public class UIGrowthFundPortEvent : NotifyEvent
    {
        public static string Name { get { return "UIGrowthFundPortEvent"; } }

        public int state { get; private set; }

        public int id { get; private set; }

        public UIGrowthFundPortEvent(int _state,int _id)
        {
            this.state = _state;

            this.id = _id;
        }
    }
    #endregion

    #region 钻石猪通知
    public class UIDiamondPigEvent : NotifyEvent
    {
        public static string Name { get { return "UIDiamondPigEvent"; } }

        public int state { get; private set; }

        public UIDiamondPigEvent(int _state)
        {
            this.state = _state;
        }
    }
    #endregion
    #region 超级报箱通知
    public class UISnakeGiftEvent : NotifyEvent
    {
        public static string Name { get { return "UISnakeGiftEvent"; } }

        public int state { get; private set; }

        public UISnakeGiftEvent(int _state)
        {
            this.state = _state;
        }
    }
    #endregion
}
