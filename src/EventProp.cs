/*
 * Defines the payload objects for notifications: each nested event class derives from NotifyEvent,
 * exposes a static Name that returns a fixed string literal, and stores whatever a sender passes
 * to one of its constructors. Most events carry an integer state or type code plus optional ids,
 * flags, strings or an object array. The nested and outer enums and const classes give names to
 * those codes. The classes hold no logic beyond field assignment, apart from one debug log in
 * RefreshResEvent. Fields that a chosen constructor does not set keep their C# defaults (0, false,
 * null, Vector3.zero), and receivers have to allow for them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EventProp
{
    /// <summary>
    /// Assigned once, when EventProp's type is initialized, from Singleton&lt;EventProp&gt;.Inst;
    /// no nested event class reads it, so building an event never touches it.
    /// </summary>
    public static readonly EventProp Inst = Singleton<EventProp>.Inst;

    /// <summary>
    /// Carries one integer code, set only through the constructor; the private setter lets
    /// receivers read the value but not replace it.
    /// </summary>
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
    /// <summary>
    /// The constructor stores any int without a range check, so a code outside the four listed in
    /// the summary reaches receivers unchanged.
    /// </summary>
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
    /// <summary>
    /// Uses public mutable fields rather than read-only properties, so the fields stay writable
    /// after construction. The parameterless constructor leaves type at 0, which no member of Type
    /// names, and leaves both strings null.
    /// </summary>
    public class HintMessageEvent : NotifyEvent
    {
        public int type;
        public string messageName;//消息类型名称
        public string ImgNo;//导致消息类型变化图片ID
        public static string Name { get { return "HintMessageEvent"; } }
        /// <summary>
        /// 消息类型(UIHintMessage.OnCreatAll)：1 左侧文字提示
        /// </summary>
        public enum Type
        {
            Text = 1,//左侧文字提示
        }
        /// <summary>
        /// Its only member has the value 1, the same as Type.Text, so casting either enum to int
        /// gives the same code for the type field.
        /// </summary>
        public enum AllTypeEnum
        {
            购买次数已用完 = 1,//左侧文字提示
        }
        public HintMessageEvent() { }

        /// <summary>
        /// Leaves ImgNo null; the three-argument overload is the only way to set it.
        /// </summary>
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
        /// <summary>
        /// Both content constructors force this to true, so the bool overload is the only way to
        /// get false. That overload leaves the ids at 0, the strings null and vector at
        /// Vector3.zero, so a closing event carries no content.
        /// </summary>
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
            // The id overload leaves name and details null, and the string overload leaves nameId
            // and detailsId at 0, so each instance fills one pair and the other pair stays at its
            // default.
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

        /// <summary>
        /// isOpen is the only field this overload sets.
        /// </summary>
        public PropDetailsEvent(bool _isOpen)
        {
            this.isOpen = _isOpen;
        }
    }
    #endregion


    /// <summary>
    /// Carries only the id of the card concerned. It is a public field, so it stays writable after
    /// construction.
    /// </summary>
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
    /// <summary>
    /// Same shape as CardChangeEvent, holding a chip id in a public field.
    /// </summary>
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
    /// <summary>
    /// One event type covers many refresh kinds through state. RefreshType, AllTypeEnum and the
    /// outer RefreshResEnum and RefreshRes enums name its values, and those values do not overlap
    /// (0, 3, 4, 25, 32, 33, 34, 35). The constructor chosen decides whether istrue or paras is
    /// filled.
    /// </summary>
    public class RefreshResEvent : NotifyEvent
    {
        public static string Name { get { return "RefreshResEvent"; } }

        public int state { get; private set; }
        /// <summary>
        /// 卡片是否要飞
        /// </summary>
        public bool istrue;

        /// <summary>
        /// 参数
        /// </summary>
        public object[] paras;

        /// <summary>
        /// 任务红点状态(UIMain.OnPropChange)：33 主页任务、34 每日任务、35 每周任务
        /// </summary>
        public enum RefreshType
        {
            MainPageTaskRedDot = 33,//主页任务红点
            DailyTaskRedDot = 34,//每日任务红点
            WeeklyTaskRedDot = 35,//每周任务红点
        }
        /// <summary>
        /// 随机事件按钮状态(UIMain.OnPropChange)：10 显示、11 隐藏
        /// </summary>
        public static class ParamsType
        {
            /// <summary>
            /// As const ints these need no cast where an int is expected, unlike the enum members
            /// beside them.
            /// </summary>
            public const int RandomEventBtnShow = 10;//随机事件按钮出现
            public const int RandomEventBtnRefresh = 11;//随机事件按钮消失(点击或超时)
        }
        public enum AllTypeEnum
        {
            角色助手和商店和引擎室和工表和资源刷新 = 0,//水电、金钱、钻石刷新(UIBuild 刷新建造按钮)
            活动商店增加道具刷新 = 32,//临时基地 红点
        }
        /// <summary>
        /// Only state 3 (RefreshRes.WarehouseUpper) writes a debug log line here. Every other state
        /// is stored silently, and the other two overloads never log, even for 3.
        /// </summary>
        public RefreshResEvent(int _state)
        {
            this.state = _state;
            if (_state == 3)
            {
                DebugGame.Log("刷新产出显示");
            }
        }
        /// <summary>
        /// paras stays null with this overload, so code reading paras must handle null.
        /// </summary>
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
            // For new RefreshResEvent(3, true), C# picks the (int, bool) overload, because a
            // normal-form match beats params expansion. new RefreshResEvent(3) picks the
            // single-int overload and leaves paras null. A call such as (3, "x") lands here, with
            // paras holding one element.
            this.state = _state;
            this.paras = _paras;
        }
    }
    /// <summary>
    /// RefreshResEvent 的状态：4 刷新士气
    /// </summary>
    public enum RefreshResEnum
    {
        /// <summary>
        /// Declared outside the event class, so the value has to be cast to int before it is passed
        /// as state.
        /// </summary>
        刷新士气 = 4,
    }
    /// <summary>
    /// RefreshResEvent 的状态：3 刷新产出(仓库上限)、25 刷新产出效率
    /// </summary>
    public enum RefreshRes
    {
        /// <summary>
        /// 3 is the one state value that the single-int constructor logs for.
        /// </summary>
        WarehouseUpper = 3,
        Efficiency = 25,
    }
    #endregion

    /// <summary>
    /// 僵尸出现概率
    /// </summary>
    public class ZombiesProbabilityEvent : NotifyEvent
    {
        public static string Name { get { return "ZombiesProbabilityEvent"; } }
        /// <summary>
        /// Carries no data; the event's name is the whole message.
        /// </summary>
        public ZombiesProbabilityEvent()
        {

        }
    }

    #region 消息提示
    /// <summary>
    /// The three constructors fill separate groups of fields. One sets the text message fields, one
    /// sets messageID with openState, and one sets the drawing-guide flag. openState is the only
    /// field with an initializer, so it reads true unless the (int, bool) overload sets it. For
    /// example, the text overload gives openState true and messageID 0.
    /// </summary>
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
        /// <summary>
        /// When omitted, continuousTime defaults to 1 and stick to false. For example, ("hi",
        /// "icon") gives time 1 and stick false, and openDrawingGuide stays false.
        /// </summary>
        public UIMainNewMessageEvent(string str, string _iconId, float time = 1, bool _stick = false)
        {
            this.messageStr = str;
            this.iconId = _iconId;
            this.continuousTime = time;
            stick = _stick;
        }

        /// <summary>
        /// Leaves messageStr and iconId null and continuousTime at 0, not the 1 the text overload
        /// defaults to.
        /// </summary>
        public UIMainNewMessageEvent(int _messageID, bool _openState)
        {
            this.messageID = _messageID;
            this.openState = _openState;
        }

        /// <summary>
        /// Leaves messageStr and iconId null and openState true, so only openDrawingGuide sets this
        /// form apart.
        /// </summary>
        public UIMainNewMessageEvent(bool _openDrawingGuide)
        {
            this.openDrawingGuide = _openDrawingGuide;
        }
    }
    #endregion
    /// <summary>
    /// The single constructor sets all three fields, so unlike most events here none is left at a
    /// default. They are public fields and stay writable.
    /// </summary>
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
        /// <summary>
        /// Carries no data, like ZombiesProbabilityEvent, but under its own Name.
        /// </summary>
        public ZombiesAppearEvent()
        {

        }
    }

    #region 刷新UIMain主界面
    /// <summary>
    /// state is named from three places: the State constants (3, 9), AllTypeEnum (0) and the outer
    /// UIMain2PortEvent (0, 1). Value 0 therefore has two names, AllTypeEnum's member and
    /// UIMain2PortEvent.Money.
    /// </summary>
    public class Refresh_UIMain2Event : NotifyEvent
    {
        public static string Name { get { return "Refresh_UIMain2Event"; } }
        /// <summary>
        /// 状态(UIMain2.OnPropChange)：3 底栏开关(boolValue)、9 显示钱与钻石
        /// </summary>
        public static class State
        {
            public const int Close = 3;//底栏开关
            public const int Open = 9;//显示钱与钻石
        }
        public enum AllTypeEnum
        {
            UIMain检测是否有有效过热保护按钮 = 0,//刷新金钱
        }

        public int state { get; private set; }
        public bool boolValue { get; private set; }
        public int index { get; private set; }
        /// <summary>
        /// boolValue stays false and index stays 0 here. The other two overloads each set just one
        /// of them, so a receiver cannot tell an explicit false or 0 from an omitted one.
        /// </summary>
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
    /// <summary>
    /// Refresh_UIMain2Event 的状态：0 刷新金钱、1 刷新钻石
    /// </summary>
    public enum UIMain2PortEvent
    {
        Money = 0,
        Diamond = 1,
    }
    #endregion

    #region 刷新商店界面
    /// <summary>
    /// obtainCardDatas is set only by the two-argument overload, so new UIShopEvent(5) leaves it
    /// null. The list reference is stored as passed, so later changes made by the sender show
    /// through to receivers.
    /// </summary>
    public class UIShopEvent : NotifyEvent
    {
        public int type;
        public List<ObtainCardData> obtainCardDatas;
        public static string Name { get { return "UIShopEvent"; } }
        public enum AllTypeEnum
        {
            卡牌箱子购买刷新 = 5,//刷新保底次数
        }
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
    /// <summary>
    /// With the single-argument overload cardId stays 0, which looks the same as an explicit card
    /// id of 0.
    /// </summary>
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
    /// <summary>
    /// The payload is split between two overloads: a string-array form and a card form with the
    /// uninstall flag. new UIRoomEvent(1) binds to the params overload and gives msgs an empty
    /// array, not null. new UIRoomEvent(2, "a", "b") gives a two-element array. The card form
    /// leaves msgs null.
    /// </summary>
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
    /// <summary>
    /// UIRoomEvent 的类型(UIRoom.MessageProcessing)
    /// </summary>
    public static class _UIRoomType
    {
        /// <summary>
        /// Const ints rather than an enum, so they pass straight into the int type parameter; the
        /// values run from 1 to 6 with no gaps.
        /// </summary>
        public const int RefreshCard = 1;//刷新卡牌(之前的职员)
        public const int RefreshChip = 2;//刷新芯片(新、旧芯片id)
        public const int SwitchCard = 3;//切换卡牌
        public const int BuyRoom = 4;//购买设施
        public const int RefreshRoom = 5;//刷新房间
        public const int RefreshAttr = 6;//刷新属性
    }
    #endregion

    #region 雇佣界面逻辑
    /// <summary>
    /// The only named state is AllTypeEnum's 2; the constructor stores any int unchecked.
    /// </summary>
    public class UIEmployEvent : NotifyEvent
    {
        public static string Name { get { return "UIEmployEvent"; } }
        public enum AllTypeEnum
        {
            招募AI员工 = 2,//刷新难民
        }

        public int state { get; private set; }

        public UIEmployEvent(int _state)
        {
            this.state = _state;
        }
    }
    #endregion

    #region 飞艇降落逻辑
    /// <summary>
    /// state has two sets of names, the nested AllTypeEnum (4, 5) and the outer UIAirdropEnum (0 to
    /// 3), which together cover 0 to 5 without overlap. Extra arguments are stored as object, so
    /// value types arrive boxed and must be cast back to their runtime type.
    /// </summary>
    public class UIAirdropEvent : NotifyEvent
    {
        public static string Name { get { return "UIAirdropEvent"; } }
        public enum AllTypeEnum
        {
            开启完刷新按钮状态 = 4,//领取回调
            芯片CD到达scene转场完成 = 5,//刷新全部箱子
        }

        public int state { get; private set; }

        public object[] paras { get; private set; }
        /// <summary>
        /// This is the only constructor, so new UIAirdropEvent(2) gives paras an empty array.
        /// Passing a null array explicitly gives null.
        /// </summary>
        public UIAirdropEvent(int _state, params object[] _paras)
        {
            this.state = _state;
            this.paras = _paras;
        }
    }
    /// <summary>
    /// UIAirdropEvent 的状态(UIAirdrop.Refresh_Callback)，参数为箱子位置
    /// </summary>
    public enum UIAirdropEnum
    {
        箱子可以领取 = 0,//实时刷新
        获得新箱子 = 1,//刷新新空投箱
        箱子解锁开始 = 2,//解锁空投箱回调
        箱子解锁完成 = 3,//加速完成
    }
    #endregion

    #region 帮助界面逻辑刷新
    /// <summary>
    /// new UIHelpEvent(1) yields an empty paras array, and new UIHelpEvent(1, 7) yields one element
    /// holding a boxed 7. paras is null only if null is passed as the array itself.
    /// </summary>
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
    /// <summary>
    /// Takes only the extra arguments, so an argument-free call gives paras an empty array.
    /// </summary>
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
    /// <summary>
    /// ClickName's constant has the value 5, the same as EventClass.showWarmUp, so both names send
    /// the same state code.
    /// </summary>
    public class UIExploreEvent : NotifyEvent
    {
        public static string Name { get { return "UIExploreEvent"; } }
        /// <summary>
        /// 状态(UIExplore.Refresh_Notify)：1 胜利面板、2 失败面板、5 刷新人数和卡牌
        /// </summary>
        public enum EventClass
        {
            explorecomplete = 1,
            showFall = 2,
            showWarmUp = 5,
        }
        public static class ClickName
        {
            public const int 退出布兵状态 = 5;//刷新人数和卡牌
        }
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
    /// <summary>
    /// Name returns "UIChipory", which differs from the class name. The state names come from the
    /// outer Event_Result enum.
    /// </summary>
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
    /// <summary>
    /// 回调结果(UIChiporyEvent、UICommentEvent 的状态)
    /// </summary>
    public enum Event_Result
    {
        /// <summary>
        /// As an enum member outside the event classes, it has to be cast to int before it is
        /// passed as state.
        /// </summary>
        Succeed = 0,
    }
    #endregion

    #region 限时挑战界面
    /// <summary>
    /// EventID.UIINSTANCEPORT and State.Refresh2 are both 1, giving two names for the same state
    /// code; State.Refresh is 0.
    /// </summary>
    public class UILevelEvent : NotifyEvent
    {
        public static string Name { get { return "UILevelEvent"; } }
        /// <summary>
        /// 状态：0 探险次数刷新(UILevel 打开探险页)、1 副本提示刷新(红点)
        /// </summary>
        public enum EventID
        {
            UIINSTANCEPORT = 1,
        }
        public static class State
        {
            public const int Refresh = 0;//打开探险页
            public const int Refresh2 = 1;//副本红点
        }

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
    /// <summary>
    /// Has the same fields and constructor order (id, then type) as UITechnologyEvent; only the
    /// class and its Name differ.
    /// </summary>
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
    /// <summary>
    /// Matches UIScienceUpEvent field for field but is raised under its own Name.
    /// </summary>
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
            // The parameter has the same name as the field, so this.typeID is needed to assign the
            // field instead of the parameter to itself.
            this.typeID = typeID;
        }
    }
    #endregion

    #region 关卡挑战
    /// <summary>
    /// Name returns "UICheckPoint". ClickName names states 0, 10 and 11, and the outer
    /// CheckPointEnum names 5. para is an array of extra arguments, filled only by the params
    /// overload.
    /// </summary>
    public class UICheckPointEvent : NotifyEvent
    {
        /// <summary>
        /// 额外的参数
        /// </summary>
        public object[] para;
        public static string Name { get { return "UICheckPoint"; } }
        /// <summary>
        /// 布兵操作(UICheckpoint.Refresh_Event)：0 上/下阵刷新、10 进入布兵(隐藏准备界面)、11 退出布兵(显示准备界面)
        /// </summary>
        public static class ClickName
        {
            public const int 下阵 = 0;
            public const int 进入布兵状态 = 10;
            public const int 退出布兵状态 = 11;
        }

        public int state { get; private set; }

        /// <summary>
        /// new UICheckPointEvent(10) binds here and leaves para null. Any extra argument selects
        /// the params overload; for example, (0, 42) stores a one-element array.
        /// </summary>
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
    /// <summary>
    /// UICheckPointEvent 的状态：5 刷新列表按钮红点
    /// </summary>
    public enum CheckPointEnum
    {
        /// <summary>
        /// 5 does not collide with the ClickName codes 0, 10 and 11, but it must be cast to int
        /// before it is passed as state.
        /// </summary>
        UpdateInstrumentTips = 5,
    }
    #endregion

    #region 结算界面
    /// <summary>
    /// levelRewards stays null unless the two-argument overload is used. The array is stored by
    /// reference, not copied.
    /// </summary>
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
        /// <summary>
        /// Carries no data; only the event's name is sent.
        /// </summary>
        public CheckpoinMoneyEvent()
        {

        }
    }
    #endregion

    #region 关卡目标
    public class CheckpoinTargetEvent : NotifyEvent
    {
        public static string Name { get { return "CheckpoinTargetEvent"; } }
        /// <summary>
        /// Carries no data, like CheckpoinMoneyEvent, but under its own Name.
        /// </summary>
        public CheckpoinTargetEvent()
        {

        }
    }
    #endregion


    #region 小时刷新
    /// <summary>
    /// Holds a single state code; it is a separate type from RefreshPerHour and has a different
    /// Name.
    /// </summary>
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
    /// <summary>
    /// Holds one state code set only through the constructor.
    /// </summary>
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
    /// <summary>
    /// The single constructor needs both state and index, so no instance is built without an index.
    /// </summary>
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
    /// <summary>
    /// The four overloads fill different subsets of langugeId, para and ison. For example, (2, "x",
    /// true) binds to the string-and-bool form and leaves langugeId 0, while (2, 7) sets langugeId
    /// and leaves para null. Name returns "UIGuide".
    /// </summary>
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

        /// <summary>
        /// Takes the id before the string. An (int, int, string) call binds here, never to the
        /// (int, string, bool) form.
        /// </summary>
        public UIGuideEvent(int _state, int _id, string _para)
        {
            this.state = _state;
            this.para = _para;
            this.langugeId = _id;
        }

    }
    #endregion

    #region 刷新头像
    /// <summary>
    /// other stays 0 unless the two-argument overload is used.
    /// </summary>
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
    /// <summary>
    /// Same shape as UIHeadUpdate: a state code plus an optional second int that defaults to 0.
    /// </summary>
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

        /// <summary>
        /// The default lets new UITaskUpdate() compile, giving state 0 and other 0.
        /// </summary>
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
    /// <summary>
    /// Name returns "UIComment". para stays null with the single-argument overload, and the state
    /// names come from Event_Result.
    /// </summary>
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
    /// <summary>
    /// new UITempcampRoomEvent(1) binds to the single-int overload, so para is null, and passing
    /// strings fills it. By contrast, UIRoomEvent gives an empty array for a bare type.
    /// </summary>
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
    /// <summary>
    /// AllTypeEnum's 0 and UITempcampEventState.refresh share the value 0. As with
    /// UITempcampRoomEvent, a bare state leaves para null.
    /// </summary>
    public class UITempcampEvent : NotifyEvent
    {
        public int state;
        public string[] para;
        public static string Name { get { return "UITempcampEvent"; } }
        public enum AllTypeEnum
        {
            临时补丁刷新数据 = 0,//刷新界面
        }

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
    /// <summary>
    /// UITempcampEvent 的状态(UITempCamp.Refresh_Notify)
    /// </summary>
    public enum UITempcampEventState
    {
        refresh = 0,//刷新界面
        callback = 1,//测试数据领取回调
    }
    #endregion

    #region 刷新临时营地任务
    /// <summary>
    /// Same shape as UITaskDailyUpdate; other defaults to 0.
    /// </summary>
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
    /// <summary>
    /// The four EventState constants (0 to 3) are declared on the event class itself and are read
    /// as RefreshSevenDayTask.EventState_RefreshAll and so on.
    /// </summary>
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
        /// <summary>
        /// isInit is false unless the caller passes true. For example, new ProsperityEvent(1) gives
        /// state 1 and isInit false.
        /// </summary>
        public ProsperityEvent(int _state,bool _isInit=false)
        {
            this.state = _state;
            this.isInit = _isInit;
        }
    }
    #endregion

    #region 每小时
    /// <summary>
    /// Holds one state code; it is separate from UIHourRefresh despite the similar purpose its name
    /// suggests.
    /// </summary>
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
    /// <summary>
    /// Holds one state code set only through the constructor.
    /// </summary>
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
    /// <summary>
    /// Here type holds the code and state is a bool, the reverse of most events in this file. (1)
    /// sets only type; (1, true) binds the bool overload, not params; (1, true, 5) also sets
    /// skillId; (1, "a", "b") fills paras with two strings. Fields the chosen overload does not set
    /// keep false, null or 0.
    /// </summary>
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
    /// <summary>
    /// id stays 0 when only a state is given.
    /// </summary>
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
    /// <summary>
    /// Index is a public field and stays writable after construction.
    /// </summary>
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
        /// <summary>
        /// Carries no data; only the event's name is sent.
        /// </summary>
        public ExitUIMonthCardEvent()
        {

        }
    }
    #endregion

    #region 单条日志
    /// <summary>
    /// type is a public field, while data has a private setter. The LogItemData reference is stored
    /// as passed.
    /// </summary>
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
    /// <summary>
    /// Holds one state code set only through the constructor.
    /// </summary>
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
    /// <summary>
    /// Holds one state code set only through the constructor.
    /// </summary>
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
    /// <summary>
    /// Only the params constructor exists, so a bare state gives para an empty array.
    /// </summary>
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
    /// <summary>
    /// EventID and EventClass together name states 1, 2 and 3. new UIInstancePortMainEvent(2, true)
    /// binds to the bool overload, which sets isFirst and leaves paras null. new
    /// UIInstancePortMainEvent(3) goes to the params overload, giving an empty paras array and
    /// isFirst false.
    /// </summary>
    public class UIInstancePortMainEvent : NotifyEvent
    {
        public static string Name { get { return "UIInstancePortMainEvent"; } }
        /// <summary>
        /// 状态(UIInstancePortMain.Refresh_Notify)：1 刷新代币、2 胜利(isFirst)、3 失败
        /// </summary>
        public enum EventID
        {
            替换金币 = 1,
            日常解锁 = 2,
        }
        public enum EventClass
        {
            showLost = 3,
        }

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
    /// <summary>
    /// Holds one state code; EventID names only 0.
    /// </summary>
    public class UIInstancePortEvent : NotifyEvent
    {
        public static string Name { get { return "UIInstancePortEvent"; } }
        /// <summary>
        /// 状态(UIInstancePort.MessageProcessing)：0 刷新每日次数
        /// </summary>
        public enum EventID
        {
            GET_DAILY = 0,
        }

        public int state { get; private set; }

        public UIInstancePortEvent(int _state)
        {
            this.state = _state;
        }
    }
    #endregion

    #region UI更新成长基金相关事件
    /// <summary>
    /// Both state and id are required. Type's members getReward, OpenLevel and Portal give the
    /// codes 0, 1 and 2.
    /// </summary>
    public class UIGrowthFundPortEvent : NotifyEvent
    {
        public static string Name { get { return "UIGrowthFundPortEvent"; } }
        /// <summary>
        /// 状态(UIGrowthFund.OnPropChange)：0 领取刷新单条、1 购买后刷新全部、2 刷新按钮
        /// </summary>
        public enum Type
        {
            getReward = 0,
            OpenLevel = 1,
            Portal = 2,
        }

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
    /// <summary>
    /// Holds one state code set only through the constructor.
    /// </summary>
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
    /// <summary>
    /// Same shape as UIDiamondPigEvent but raised under its own Name.
    /// </summary>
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
