using CS;
using static EventProp;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DateHandle
{
    public static readonly DateHandle Inst = Singleton<DateHandle>.Inst;

    public string dataAccount = "";

    #region 中间方法

    private System.Action loginAc;

    private bool isPostUser = false;

    private string request = "";

    //请求标记
    public string GetRequest(ErrorEnum _enum)
    {
        if (request != "" && request.Contains(_enum.ToString()))
        {
            return request;
        }
        else
        {
            return request = PublicFunction.TimestampLongMs() + "_" + _enum.ToString();
        }
    }

    public void SetRequestNull()
    {
        request = "";
    }
    #endregion

    #region 科技馆信息
    //科技馆信息
    public void ScienceTechnologyDate()
    {
        string date = string.Empty;
        HttpClient.Inst.Get(HttpEnum.science, HttpEnum.list, (_str) =>
        {
            DebugGame.Log("获取当前用户科技馆信息:   " + _str);
            STMuseumInit call = JsonUtility.FromJson<STMuseumInit>(_str);
            switch (call.code)
            {
                case 200:
                    ScienceManage.Inst.STMuseumInit(call.data);
                    break;
                default: ScienceTechnologyDate(0); break;
            }
        }, () =>
         {
             ScienceTechnologyDate(0);
         });
    }

    private void ScienceTechnologyDate(int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            ScienceTechnologyDate();
        });
        UIManager.Show<UINetError>(ErrorEnum.E00004.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 科技馆升级
    //科技馆升级
    public void ScienceTechnologyTypeOneUp(System.Action _ac)
    {
        string date = string.Empty;
        HttpClient.Inst.Get(HttpEnum.science, HttpEnum.money_up_level, (_str) =>
        {
            DebugGame.Log("获取当前用户信息:   " + _str);
            ScienceTechnologyTypeOneUp call = JsonUtility.FromJson<ScienceTechnologyTypeOneUp>(_str);
            if (call.code == 200)
            {
                MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = call.data.remainDiamond));
                ScienceManage.Inst.ScienceTechnologyTypeOneUp(call.data.level);
            }
        }, () =>
        {

        });
    }
    #endregion

    #region 解锁技能栏
    //解锁技能栏
    public void UnlockSkillBar(System.Action _ac)
    {
        string date = string.Empty;
        HttpClient.Inst.Get(HttpEnum.science, HttpEnum.unlock_skill_bar, (_str) =>
        {
            DebugGame.Log("获取当前用户信息:   " + _str);
            UnlockSkillBar call = JsonUtility.FromJson<UnlockSkillBar>(_str);
            if (call.code == 200)
            {
                MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = call.data.remainDiamond));
                if (call.data.unlockNum >= 1)
                {
                    ScienceManage.Inst.UnlockVacancy();
                }
            }
        }, () =>
        {

        });
    }
    #endregion

    #region 广告卡池
    //广告卡池
    public void GetTCardAD(System.Action _ac)
    {
        GetTCardAD date = new GetTCardAD();
        date.interfaceTag = GetRequest(ErrorEnum.E00005);
        date.sign = date.GetSign();
        string data = string.Empty;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.t_card, HttpEnum.ad, (_str) =>
        {
            DebugGame.Log("AD箱子:   " + _str);
            CS.TCardAD call = JsonUtility.FromJson<CS.TCardAD>(_str);
            if (call.code == 200)
            {
                SetRequestNull();
                MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = (int)call.data.remainDiamond));
                ShopProp.Inst.StartShopADTime((short)call.data.remainNum, call.data.remainTime);
                List<TCardExtractCallbackDataTcardList> _cardTemp = new List<TCardExtractCallbackDataTcardList>();
                List<TChipData> _chipTemp = new List<TChipData>();
                for (int i = 0; i < call.data.tadList.Length; i++)
                {
                    if (call.data.tadList[i].type == "tcard")
                    {
                        TCardExtractCallbackDataTcardList _temp = new TCardExtractCallbackDataTcardList();
                        _temp.id = call.data.tadList[i].id;
                        _temp.totalNum = call.data.tadList[i].totalNum;
                        _temp.currentNum = call.data.tadList[i].currentNum;
                        _temp.order = call.data.tadList[i].order;
                        _cardTemp.Add(_temp);
                    }
                    else if (call.data.tadList[i].type == "tchip")
                    {
                        TChipData _temp = new TChipData();
                        _temp.id = call.data.tadList[i].id;
                        _temp.upgrade = call.data.tadList[i].order;
                        _temp.currentNum = call.data.tadList[i].currentNum;
                        _temp.totalNum = call.data.tadList[i].totalNum;
                        _chipTemp.Add(_temp);
                    }
                }
                if (_cardTemp.Count > 0)
                {
                    CardManage.Inst.ObtainCardDataDealWith(_cardTemp.ToArray(), true);
                }
                if (_chipTemp.Count > 0)
                {
                    ChipProp.Inst.Callback_ObtainChip_ShopAd(_chipTemp);
                }
                SDKManager.inst.BuryThePoint(122);
            }
            else
            {
                PostTCardList(null);
            }
        }, () =>
         {
             GetTCardADFail(_ac, 0);
         }, true);
    }

    private void GetTCardADFail(System.Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            GetTCardAD(_ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00005.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 卡牌兑换
    //卡牌兑换
    public void PostTCardExchange(List<CardConversion> _cardConversions, System.Action _ac)
    {
        TCardConversionlist date = new TCardConversionlist();
        date.interfaceTag = GetRequest(ErrorEnum.E00006);
        date.tcardList = _cardConversions.ToArray();
        date.sign = date.GetSign();
        string data = string.Empty;
        string _data = JsonUtility.ToJson(date);
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.t_card, HttpEnum.exchange, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            TCardConversionCallback _back = JsonUtility.FromJson<TCardConversionCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    CardManage.Inst.TCardConversion(_back.data);
                    break;
                default:
                    PostTCardExchangeFail(_cardConversions, _ac, _back.code);
                    break;
            }
        }, () =>
        {
            PostTCardExchangeFail(_cardConversions, _ac, 0);
        }, true);
    }

    private void PostTCardExchangeFail(List<CardConversion> _cardConversions, System.Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostTCardExchange(_cardConversions, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00006.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 卡牌购买
    //卡牌购买
    public void PostTCardExtract(int _shopId, System.Action _ac)
    {
        TCardExtract date = new TCardExtract();
        date.interfaceTag = GetRequest(ErrorEnum.E00007);
        date.shopId = _shopId.ToString();
        date.sign = date.GetSign();
        string data = string.Empty;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.t_card, HttpEnum.extract, (_str) =>
        {
            DebugGame.Log("结束:  " + _str + "   " + _shopId);
            TCardExtractCallback _back = JsonUtility.FromJson<TCardExtractCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = (int)_back.data.remainDiamond));
                    MapManagerProp.Inst.ControlMapAwardCoupon(PlayerProp.Inst.Coupon = _back.data.remainCoupon);
                    CardManage.Inst.ObtainCardDataDealWith(_back.data.tcardList, false);
                    ShopProp.Inst.minimumGuaranteeNumber = (Byte)_back.data.extractNum;
                    GlobalNotifier.Notify(EventProp.UIShopEvent.Name, new EventProp.UIShopEvent((int)EventProp.UIShopEvent.AllTypeEnum.卡牌箱子购买刷新));
                    SDKManager.inst.BuryThePoint(_shopId == 2 ? 124 : 125);
                    break;
                default:
                    PostTCardList(null);
                    break;
            }
        }, () =>
        {
            PostTCardExtractFail(_shopId, _ac, 0);
        }, true);
    }

    private void PostTCardExtractFail(int _shopId, System.Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostTCardExtract(_shopId, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00007.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 升阶
    //-16.卡牌升阶
    public void PostTCardUpOrder(int tcardId, System.Action _ac)
    {
        TCardUpOrder date = new TCardUpOrder();
        date.interfaceTag = GetRequest(ErrorEnum.E00008);
        date.tcardId = tcardId.ToString();
        date.sign = date.GetSign();
        string data = string.Empty;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.t_card, HttpEnum.up_level, (_str) =>
        {
            DebugGame.Log("卡牌升阶结束:  " + _str);
            TCardUpOrderCallback _back = JsonUtility.FromJson<TCardUpOrderCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    CardManage.Inst.CardUpOrder(_back.data);
                    break;
                default:
                    PostTCardUpOrderFail(tcardId, _ac, _back.code);
                    break;
            }
        }, () =>
        {
            PostTCardUpOrderFail(tcardId, _ac, 0);
        }, true);
    }

    private void PostTCardUpOrderFail(int _tcardId, System.Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostTCardUpOrder(_tcardId, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00008.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 卡牌列表
    //卡牌列表
    public void PostTCardList(System.Action _ac)
    {
        string d = string.Empty;
        HttpClient.Inst.Get(HttpEnum.t_card, HttpEnum.list, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            CS.TCardListCallback _back = JsonUtility.FromJson<CS.TCardListCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    CS.TCardHero[] _list = _back.data;
                    CardManage.Inst.GetDate(_list, CardManage.Inst.CardExchangeNum);
                    break;
                default:
                    PostTCardListFail(_ac, _back.code);
                    break;
            }
        }, () =>
        {
            PostTCardListFail(_ac, 0);
        });
    }

    private void PostTCardListFail(System.Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostTCardList(_ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00040.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 充值接口
    //充值接口
    public string GetChannel()
    {
#if UNITY_ANDROID
        return "google";
#elif UNITY_IOS
        return "apple";
#else
        return "google";
#endif
    }

    public void PostPayRecharge(string _orderNum, string _payLoad, System.Action _ac = null)
    {
        PayRecharge date = new PayRecharge();
        date.interfaceTag = GetRequest(ErrorEnum.E00009);
        date.channel = GetChannel();
        date.orderNum = _orderNum.ToString();
        date.payData = _payLoad;
        date.sign = date.GetSign();
        string data = string.Empty;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.pay, HttpEnum.recharge, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            CS.PayRechargeCallback _back = JsonUtility.FromJson<CS.PayRechargeCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    DebugGame.Log("购买到的钻石" + _back.data);
                    int _temp = _back.data - (int)PlayerProp.Inst.Coin;
                    MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = (int)_back.data));
                    DoTweenManager.Inst.UITween_Ueattifly(1, _temp);
                    _ac?.Invoke();
                    KeepTimeCalculateRefresh();
                    break;
                default:
                    PostPayRechargeFail(_orderNum, _payLoad, _ac, _back.code);
                    break;
            }
        }, () =>
        {
            PostPayRechargeFail(_orderNum, _payLoad, _ac, 0);
        }, true);
    }

    private void PostPayRechargeFail(string _orderNum, string _payLoad, System.Action _ac, int _code)
    {

        UIMainProp.Inst.SetNetAction(() =>
        {
            PostPayRecharge(_orderNum, _payLoad, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00009.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 获得订单号
    //获得订单号
    public void GetOrderNum(int _shopId, CallBack<string, string> _call)
    {
        OrderNum date = new OrderNum();
        date.interfaceTag = GetRequest(ErrorEnum.E00010);
        date.shopId = _shopId.ToString();
        date.system = "android";
        date.sign = date.GetSign();
        string data = string.Empty;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.pay, HttpEnum.get_orderNum, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            OrderNumCallback _back = JsonUtility.FromJson<OrderNumCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    SDKManager.inst.RMBBuy(_shopId, _back.data, _call);
                    break;
                default:
                    GetOrderNumFail(_shopId, _call, _back.code);
                    break;
            }
        }, () =>
         {
             GetOrderNumFail(_shopId, _call, 0);
         }, true);
    }

    private void GetOrderNumFail(int _shopId, CallBack<string, string> _call, int _code)
    {
        UIManager.Show<UINetError>(ErrorEnum.E00010.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 购买月卡

    public void OpeningMonthlyCard(string _orderNum, string _payLoad)
    {
        OpeningMonthlyCard date = new OpeningMonthlyCard();
        date.interfaceTag = GetRequest(ErrorEnum.E00011);
        date.channel = GetChannel();
        date.orderNum = _orderNum.ToString();
        date.payData = _payLoad;
        date.sign = date.GetSign();
        string data = string.Empty;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.pay, HttpEnum.pay_monthlyCard, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            CS.PayMonthlyCardCallback _back = JsonUtility.FromJson<CS.PayMonthlyCardCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    MonthCardManager.Inst.OpeningMonthCardCallback(_back.data);
                    KeepTimeCalculateRefresh();
                    break;
                default:
                    UIManager.Show<UINetError>(ErrorEnum.E00042.ToString() + "_" + _back.code, _back.code);
                    OpeningMonthlyCardFail(_orderNum, _payLoad, _back.code);
                    break;
            }
        }, () =>
        {
            OpeningMonthlyCardFail(_orderNum, _payLoad, 0);
        }, true);
    }

    private void OpeningMonthlyCardFail(string _orderNum, string _payLoad, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            OpeningMonthlyCard(_orderNum, _payLoad);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00011.ToString() + "_" + _code, _code);
    }

    public void GetMonthlyCardReward(int _shopId)
    {
        GetMonthlyCardReward date = new GetMonthlyCardReward();
        date.interfaceTag = GetRequest(ErrorEnum.E00012);
        date.shopId = _shopId.ToString();
        date.sign = date.GetSign();
        string data = string.Empty;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.pay, HttpEnum.get_monthlyCardReward, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            CS.GetMonthlyCardRewardCallback _back = JsonUtility.FromJson<CS.GetMonthlyCardRewardCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = (int)_back.data.remainDiamond));
                    MonthCardManager.Inst.GetMonthlyCardRewardCallback(_back.data.shopId);
                    break;
                default:
                    GetMonthlyCardRewardFail(_shopId, _back.code);
                    break;
            }
        }, () =>
        {
            GetMonthlyCardRewardFail(_shopId, 0);
        }, true);
    }

    private void GetMonthlyCardRewardFail(int _shopId, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            GetMonthlyCardReward(_shopId);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00012.ToString() + "_" + _code, _code);
    }

    #endregion

    #region 用户引导信息添加
    //用户引导信息添加
    public void PostInfoAddguide(string _guide, System.Action _ac)
    {
        DebugGame.Log("PostInfoAddguide  获取用户引导添加");
        UserInfoAddguideSend date = new UserInfoAddguideSend();
        date.guide = _guide;
        date.sign = date.GetSign();
        string data = string.Empty;
        DebugGame.Log(JsonUtility.ToJson(date));
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.info, HttpEnum.add_guide, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            UserInfoAddguide _back = JsonUtility.FromJson<UserInfoAddguide>(_str);
            switch (_back.code)
            {
                case 200:
                    DebugGame.Log("返回数据" + _back);
                    _ac.Invoke();
                    break;
                default:
                    PostInfoAddguideFail(_guide, _ac, _back.code);
                    break;
            }
        }, () =>
         {
             PostInfoAddguideFail(_guide, _ac, 0);
         }, true);
    }

    private void PostInfoAddguideFail(string _guide, System.Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostInfoAddguide(_guide, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00013.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 开始调用的接口 1.初始化用户信息 2.心搏接口
    //开始游戏获取用户信息
    public void Start(System.Action _ac)
    {
        DebugGame.Log("Authorization " + ReadWrite.Inst.Authorization.Read(false));
        DebugGame.Log("ExpirationTime " + ReadWrite.Inst.ExpirationTime.Read(false));
        loginAc = _ac;
        Int64 _expir = ReadWrite.Inst.ExpirationTime.Read(false) == "" ? 0 : Int64.Parse(ReadWrite.Inst.ExpirationTime.Read(false));
        if (ReadWrite.Inst.Authorization.Read(false) == "" || PublicFunction.TimestampLong() > _expir)
        {
            PostUserLogin(()=> GetUserInfo(LoginSuccess),"");
            DebugGame.Log("Authorization " + ReadWrite.Inst.Authorization.Read(false));
        }
        else
        {
            HttpClient.Inst.Key = ReadWrite.Inst.Sign.Read(false);
            GetUserInfo(LoginSuccess);
        }
    }

    //登录成功后处理
    public void LoginSuccess()
    {
        loginAc?.Invoke();
        loginAc = null;
    }

    //绑定账号
    public void PostUserAccountBanding(CallBack _ac)
    {
        DebugGame.Log("PostUserAccountBanding  用户绑定");
        UserAccountBanding date = new UserAccountBanding();
        date.userId = ReadWrite.Inst.UserID.Read(false);
        date.sign = date.GetSign();
        DebugGame.Log(JsonUtility.ToJson(date));
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.user, HttpEnum.account_banding, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            UserAccountBandingCallback _back = JsonUtility.FromJson<UserAccountBandingCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    _ac?.Invoke();
                    if (_back.data != null && !string.IsNullOrEmpty(_back.data.facilityId))
                        UIManager.Show<UISelectAccount>(JsonUtility.ToJson(_back.data));
                    break;
                default:
                    PostUserAccountBandingFail(_ac, _back.code);
                    break;
            }
        }, () =>
        {
            PostUserAccountBandingFail(_ac, 0);
        }, false);
    }

    private void PostUserAccountBandingFail(CallBack _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostUserAccountBanding(_ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00000.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 1.获得用户账号注销情况 2.内购注销信息
    //判定账号存在与否
    public void GetUserCancellation(System.Action _ac)
    {
        string data = string.Empty;
        HttpClient.Inst.Get(HttpEnum.user, HttpEnum.cancellation, (_str) =>
        {
            DebugGame.Log("获取当前用户信息:   " + _str);
            CancellationCallback _back = JsonUtility.FromJson<CancellationCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    _ac.Invoke();
                    break;
                default:
                    GetUserCancellationFail(_ac, _back.code);
                    break;
            }
        }, () =>
        {
            GetUserCancellationFail(_ac, 0);
        });
    }

    private void GetUserCancellationFail(System.Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            GetUserCancellation(_ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00001.ToString() + "_" + _code, _code);
    }
    #endregion

    public string GetFacID
    {
        get
        {
            return PublicFunction.SubstringFine(SystemInfo.deviceUniqueIdentifier + SystemInfo.deviceName, 128).Trim();
        }
    }

    #region 获得令牌
    public void PostUserLogin(System.Action _ac,string _facilityIdDel="")
    {
        DebugGame.Log("PostUserLogin  获取令牌");
        UserLoginSend date = new UserLoginSend();
        date.account = "";
        date.channel = MainProp.Inst.workTerrace.ToString();

        date.facilityId = GetFacID;
        date.facilityIdDel = _facilityIdDel;
        date.userId = ReadWrite.Inst.UserID.Read(false);
        date.version = Application.version;

        DebugGame.Log(JsonUtility.ToJson(date));
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.user, HttpEnum.login, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            UserLogin _back = JsonUtility.FromJson<UserLogin>(_str);
            switch (_back.code)
            {
                case 200:
                    ReadWrite.Inst.Authorization.Write(_back.data.tokenHead + " " + _back.data.token);//Token
                    ReadWrite.Inst.ExpirationTime.Write(_back.data.expiration);//期限
                    ReadWrite.Inst.Sign.Write(_back.data.sign);
                    HttpClient.Inst.Key = ReadWrite.Inst.Sign.Read(false);
                    DebugGame.Log(ReadWrite.Inst.Authorization.Read(false));
                    _ac.Invoke();
                    if (_back.data.userInfo != null && !string.IsNullOrEmpty(_back.data.userInfo.facilityId))
                    {
                        loginAc += () => MapManager.Inst.onLoadOver += () => UIManager.Show<UISelectAccount>(JsonUtility.ToJson(_back.data.userInfo));
                    }
                    isPostUser = true;
                    break;
                default:
                    PostUserLoginFail(_ac, _back.code);
                    break;
            }
        }, () =>
        {
            PostUserLoginFail(_ac, 0);
        }, false);
    }

    private void PostUserLoginFail(System.Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostUserLogin(_ac,"");
        });
        UIManager.Show<UINetError>(ErrorEnum.E00002.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 心跳

    private float keepTime;
    public void Update()
    {
        if (Time.realtimeSinceStartup > keepTime)
        {
            if (GuideProp.Inst.Check_Timeline(11) && !GameProp.Inst.isGuide)
            {
                PostUserKeepAlive(false);
            }
            else
            {
                KeepTimeCalculate();
            }
        }
    }

    public void KeepTimeCalculate()
    {
        keepTime = Time.realtimeSinceStartup + 120;
    }

    public void KeepTimeCalculateRefresh()
    {
        keepTime = Time.realtimeSinceStartup + 0.2f;
        TempCampProp.Inst.KeepTimeCalculateRefresh();
    }

    public void PostUserKeepAlive(bool _isguide = false)
    {
        if (GameProp.Inst.FunModule != FunModuleEnum.Main)
        {
            if (!_isguide)
            {
                return;
            }
        }
        KeepTimeCalculate();
        UserKeepAlive date = new UserKeepAlive();
        date.cardData = ReadWrite.Inst.CardDate.Read(false);
        date.checkpointAuto = ReadWrite.Inst.CheckpointAuto.Read(false);
        date.checkpointId = ReadWrite.Inst.CheckpointID.Read(false) + "";
        date.chipDate = ReadWrite.Inst.ChipDate.Read(false);
        date.flag = "1";
        date.gold = ReadWrite.Inst.Gold.Read(false);
        date.increase = ((int)MapManagerProp.Inst.GetProfitPerHour()).ToString("f2");
        date.lowData = MapManagerProp.Inst.GetLowData();
        date.mapDate = ReadWrite.Inst.MapDate.Read(false);
        date.pointData = SDKManager.inst.GetPointStr();
        date.resinMark = ReadWrite.Inst.ResinMark.Read(false) + "";
        date.scienceDate = ReadWrite.Inst.ScienceDate.Read(false);
        date.guideData = ReadWrite.Inst.GuideData.Read(false);
        date.sign = date.GetSign();
        string _send = JsonUtility.ToJson(date);
        DebugGame.Log("心跳发送 " + _send + "    " + date.sign);
        DebugGame.Log(date.sign);
        HttpClient.Inst.Post(_send, HttpEnum.user, HttpEnum.keep_alive, (_str) =>
        {
            UIManager.Hide<UINet>();
            SDKManager.inst.ClearPoint();
            DebugGame.Log("心跳成功:  " + _str);
        }, () =>
         {
             DebugGame.LogError("心跳发送错误");
         }, false);
    }

    public void PostUserKeepAlive2()
    {
        UserKeepAlive date = new UserKeepAlive();
        date.flag = "0";
        date.pointData = SDKManager.inst.GetPointStr();
        date.sign = date.GetSign();
        string _send = JsonUtility.ToJson(date);
        DebugGame.Log("特殊埋点心跳发送 " + _send + "    " + date.sign);
        DebugGame.Log(date.sign);
        HttpClient.Inst.Post(_send, HttpEnum.user, HttpEnum.keep_alive, (_str) =>
        {
            UIManager.Hide<UINet>();
            SDKManager.inst.ClearPoint();
            DebugGame.Log("埋点特殊心跳成功:  " + _str);
        }, () =>
         {
             DebugGame.LogError("埋点特殊心跳发送错误");
         }, false);
    }

    #endregion

    #region 获得用户信息(资源)
    public void GetUserInfo(System.Action _ac)
    {
        UserInfoSend date = new UserInfoSend();
        date.infoTag = "0";
        date.abVersion = BaseConfig.Inst.GameConfig.abVersion;
        date.pointData = SDKManager.inst.GetPointStr();
        date.sign = date.GetSign();
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.user, HttpEnum.info, (_str) =>
        {
            DebugGame.Log("获取当前用户信息:   " + _str);
            UserInfo _back = JsonUtility.FromJson<UserInfo>(_str);
            DebugGame.Log(_back.code);
            switch (_back.code)
            {
                case 200:
                    DebugGame.Log("~~~~~~~~~~~~~~~~~~~~~~");
                    DebugGame.Log(_back.message);
                    DebugGame.Log(_back.data == null);
                    DebugGame.Log(_back.data.mapData);
                    DebugGame.Log(_back.data.mapData == null);
                    DebugGame.Log(_back.data.mapData == "");
                    DebugGame.Log(_back.data.diamond);
                    DebugGame.Log(_back.data.lowData);
                    UIMainProp.Inst.LoginAccountText(dataAccount = _back.data.account);
                    PlayerProp.Inst.Coin = _back.data.diamond;
                    PlayerProp.Inst.Coupon = _back.data.coupon;
                    ReadWrite.Inst.NetworkEfficacy(_back.data);

                    #region 每日任务服务器时间修改
                    TaskDailyProp.Inst.JudgeTodayTime(_back.data.sysRes.switchDayB);
                    TaskDailyProp.Inst.IsWithinThisWeek(_back.data.sysRes.weekEndTimeStamp, _back.data.mapTime);
                    #endregion

                    FirstRewardProp.Inst.GetLastRewardState(_back.data.payInfoRes.firstPay);
                    HeadProp.Inst.GetFreeChangeNameCount(_back.data.activityInfo.upNickNameCount);
                    HeadProp.Inst.GetUserName(_back.data.activityInfo.nickname);
                    _ac.Invoke();
                    UIMainProp.Inst.isUserID = _back.data.accountBanding;
                    SDKManager.inst.ClearPoint();
                    break;
                default:
                    UnityEngine.Debug.LogError("login fail " + _back.code);
                    if (!isPostUser)
                    {
                        PostUserLogin(new System.Action(() => GetUserInfo(LoginSuccess)),"");
                    }
                    else
                    {
                        GetUserInfoFail(_ac, 401);
                    }
                    break;
            }
        }, () =>
        {
            GetUserInfoFail(_ac, 0);
        });
    }

    private void GetUserInfoFail(System.Action _ac, int _code)
    {
        DebugGame.Log(_code);
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostUserLogin(new System.Action(() => GetUserInfo(LoginSuccess)),"");
        });
        UIManager.Show<UINetError>(ErrorEnum.E00003.ToString() + "_" + _code, _code);
    }

    //获得服务器时间
    public void GetServerTime(System.Action _ac)
    {
        string data = string.Empty;
        HttpClient.Inst.Get(HttpEnum.user, HttpEnum.system_time, (_str) =>
        {
            DebugGame.Log("获得服务器时间:   " + _str);
            ServerTimeCallback _back = JsonUtility.FromJson<ServerTimeCallback>(_str);
        }, () => { });
    }

    public void GetUserInfoTwo()
    {
        UserInfoSendTwo date = new UserInfoSendTwo();
        date.interfaceTag = GetRequest(ErrorEnum.E00053);
        date.sign = date.GetSign();
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.user, HttpEnum.exclude_keep_alive_info, (_str) =>
        {
            DebugGame.Log("时间重置获取当前用户信息:   " + _str);
            UserInfo _back = JsonUtility.FromJson<UserInfo>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    TimeManager.Inst.SetTodayRemainTime(_back.data.sysRes.todayRemainTime);
                    TimeManager.Inst.SetWeekRemainTime(_back.data.sysRes.weekRemainTime);
                    TaskDailyProp.Inst.SetWeekTimeOnline(_back.data.sysRes.weekEndTimeStamp);
                    ShopProp.Inst.StartShopADTime((short)_back.data.ad.remainNum, _back.data.ad.remainTime, _back.data.sysRes);
                    ShopProp.Inst.SetDAdInfo(_back.data.payAD.num, _back.data.payAD.remainTime);
                    ShopProp.Inst.GetShopList(_back.data.shopListDtoRes);

                    TempcampShop.Inst.InitData(_back.data.activityInfo);
                    InstancePortProp.Inst.InitData(_back.data.dailyExplorationRes);

                    MonthCardManager.Inst.Start(_back.data.payInfoRes.payMonthlyCard, _back.data.sysRes);
                    ShopManager.Inst.VanishTrigger(4);
                    ShopManager.Inst.UnlockTrigger(5);

                    break;
                default:
                    UnityEngine.Debug.LogError("login fail " + _back.code);
                    if (!isPostUser)
                    {
                        PostUserLogin(new System.Action(() => GetUserInfo(LoginSuccess)),"");
                    }
                    else
                    {
                        GetUserInfoTwoFail(401);
                    }
                    break;
            }
        }, () =>
        {
            GetUserInfoTwoFail(0);
        });
    }

    private void GetUserInfoTwoFail(int _code)
    {
        DebugGame.Log(_code);
        UIMainProp.Inst.SetNetAction(() =>
        {
            GetUserInfoTwo();
        });
        UIManager.Show<UINetError>(ErrorEnum.E00053.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 芯片相关协议处理
    //获取空投箱控制点
    #region 获取空投箱
    public void PostTChipGetAirdropBox(int _boxType, int _point, int _accelerateType, Action<TBoxData> _ac)
    {
        TChipGenericData date = new TChipGenericData();
        date.boxType = _boxType.ToString();
        date.point = _point.ToString();
        date.type = _accelerateType.ToString();
        date.interfaceTag = GetRequest(ErrorEnum.E00014);
        date.sign = date.GetSign();
        string data = string.Empty;
        DebugGame.Log("check PostTChipGetAirdropBox " + JsonUtility.ToJson(date));
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.t_chip, HttpEnum.get_airdrop_box, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            TChipGenericDataCallback _back = JsonUtility.FromJson<TChipGenericDataCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    DebugGame.Log("check " + _back.data);
                    _ac.Invoke(_back.data);
                    SetRequestNull();
                    break;
                default:
                    PostTChipGetAirdropBoxFail(_boxType, _point, _accelerateType, _ac, _back.code);
                    Inst.GetAirDropList(AirDropProp.Inst.GetDateJson);
                    break;
            }
        }, () =>
        {
            PostTChipGetAirdropBoxFail(_boxType, _point, _accelerateType, _ac, 0);
        }, true);
    }

    int Time_Reconnect = 0;
    void TryReconnect(int _num, Action _askAction, int _code, float _time)
    {
        DebugGame.Log("check post PostFinishBuildTaskFail " + Time_Reconnect);
        if (_code != 0)
        {
            return;
        }
        if (Time_Reconnect < _num)
        {
            DoTweenManager.Inst.DelayFunction(_time, () =>
            {
                Time_Reconnect++;
                _askAction();
            });
        }
        else
        {
            UIMainProp.Inst.SetNetAction(() =>
            {
                _askAction();
            });
            Time_Reconnect = 0;
        }
    }

    private void PostTChipGetAirdropBoxFail(int _boxType, int _point, int _accelerateType, Action<TBoxData> _ac, int _code)
    {
        TryReconnect(1, () =>
        {
            PostTChipGetAirdropBox(_boxType, _point, _accelerateType, _ac);
        }, _code, 30);
    }
    #endregion

    #region 解锁
    //解锁
    public void PostTChipUnlockAirdropBox(int _boxType, int _point, int _accelerateType, Action<int, float> _ac)
    {
        TChipGenericData date = new TChipGenericData();
        date.boxType = _boxType.ToString();
        date.point = _point.ToString();
        date.type = _accelerateType.ToString();
        date.interfaceTag = GetRequest(ErrorEnum.E00015);
        date.sign = date.GetSign();
        string data = string.Empty;
        DebugGame.Log("check PostTChipUnlockAirdropBox: " + JsonUtility.ToJson(date));
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.t_chip, HttpEnum.unlock_airdrop_box, (_str) =>
        {
            DebugGame.Log("check 结束:  " + _str);
            TChipGenericDataCallback _back = JsonUtility.FromJson<TChipGenericDataCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    _ac.Invoke(_back.data.point, _back.data.coolingTime);
                    SetRequestNull();
                    break;
                default:
                    PostTChipUnlockAirdropBoxFail(_boxType, _point, _accelerateType, _ac, _back.code);
                    break;
            }
        }, () =>
        {
            PostTChipUnlockAirdropBoxFail(_boxType, _point, _accelerateType, _ac, 0);
        }, true);
    }

    private void PostTChipUnlockAirdropBoxFail(int _boxType, int _point, int _accelerateType, Action<int, float> _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostTChipUnlockAirdropBox(_boxType, _point, _accelerateType, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00015.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 钻石减CD
    //钻石减CD
    public void PostTChipAddiamondReduceCooling(int _boxType, int _point, int _accelerateType, Action<int, float> _ac)
    {
        TChipGenericData date = new TChipGenericData();
        date.boxType = _boxType.ToString();
        date.point = _point.ToString();
        date.type = _accelerateType.ToString();
        date.interfaceTag = GetRequest(ErrorEnum.E00016);
        date.sign = date.GetSign();
        string data = string.Empty;
        DebugGame.Log("check PostTChipAddiamondReduceCooling: " + JsonUtility.ToJson(date));
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.t_chip, HttpEnum.ad_diamond_reduce_cooling, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            TChipGenericDataCallback _back = JsonUtility.FromJson<TChipGenericDataCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    MapManagerProp.Inst.ControlMapMoney(_back.data.remainDiamond);
                    _ac.Invoke(_back.data.point, _back.data.coolingTime);
                    SetRequestNull();
                    break;
                default:
                    PostTChipAddiamondReduceCoolingFail(_boxType, _point, _accelerateType, _ac, _back.code);
                    break;
            }
        }, () =>
        {
            PostTChipAddiamondReduceCoolingFail(_boxType, _point, _accelerateType, _ac, 0);
        }, true);
    }

    private void PostTChipAddiamondReduceCoolingFail(int _boxType, int _point, int _accelerateType, Action<int, float> _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostTChipAddiamondReduceCooling(_boxType, _point, _accelerateType, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00016.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 开箱
    //开箱
    public void PostTChipOpenBox(int _boxType, int _point, int _accelerateType, Action<List<TChipData>, int, float> _ac)
    {
        TChipGenericData date = new TChipGenericData();
        date.boxType = _boxType.ToString();
        date.point = _point.ToString();
        date.type = _accelerateType.ToString();
        date.interfaceTag = GetRequest(ErrorEnum.E00017);
        date.sign = date.GetSign();
        string data = string.Empty;
        DebugGame.Log("check PostTChipOpenBox: " + JsonUtility.ToJson(date));
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.t_chip, HttpEnum.open_box, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            TChipExtractCallback _back = JsonUtility.FromJson<TChipExtractCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    List<TChipData> _temp = new List<TChipData>(_back.data.tchipList);
                    int _diamond = _back.data.produceDiamond;
                    MapManagerProp.Inst.ControlMapMoney(_back.data.remainDiamond);
                    float _resources = 0;
                    switch (_boxType)
                    {
                        case 2:
                            if (UnityEngine.Random.Range(0, 1f) <= 1)
                                _resources = 6 * MapManagerProp.Inst.GetProfitPerHour();
                            break;
                        case 3:
                            _resources = 12 * MapManagerProp.Inst.GetProfitPerHour();
                            break;
                    }
                    MapManagerProp.Inst.ControlMapResources(_resources, true);
                    DebugGame.Log("check box " + _resources + " : " + _boxType);
                    _ac.Invoke(_temp, _diamond, _resources);
                    SetRequestNull();

                    //用于红点通知
                    GlobalNotifier.Notify(EventProp.UIAirdropEvent.Name, new EventProp.UIAirdropEvent((int)EventProp.UIAirdropEvent.AllTypeEnum.开启完刷新按钮状态, new object[] { _point }));
                    break;
                default:
                    PostTChipOpenBoxFail(_boxType, _point, _accelerateType, _ac, _back.code);
                    Inst.GetAirDropList(AirDropProp.Inst.GetDateJson);
                    break;
            }
        }, () =>
        {
            PostTChipOpenBoxFail(_boxType, _point, _accelerateType, _ac, 0);
        }, true);
    }
    private void PostTChipOpenBoxFail(int _boxType, int _point, int _accelerateType, Action<List<TChipData>, int, float> _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostTChipOpenBox(_boxType, _point, _accelerateType, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00017.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 提取
    //提取
    public void PostTChipExtract(int _shopId, Action<List<TChipData>> _ac)
    {
        TChipExtract date = new TChipExtract();
        date.shopId = _shopId.ToString();
        date.interfaceTag = GetRequest(ErrorEnum.E00018);
        date.sign = date.GetSign();
        string data = string.Empty;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.t_chip, HttpEnum.extract, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            TChipExtractCallback _back = JsonUtility.FromJson<TChipExtractCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = (int)_back.data.remainDiamond));
                    _ac.Invoke(new List<TChipData>(_back.data.tchipList));
                    SetRequestNull();
                    break;
            }
        }, () =>
        {
            PostTChipExtractFail(_shopId, _ac, 0);
        }, true);
    }

    private void PostTChipExtractFail(int _shopId, Action<List<TChipData>> _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostTChipExtract(_shopId, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00018.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 升阶
    //-16.升阶
    public void PostTChipUpgrade(int _chipId, Action<ChipProp.ChipObject> _ac)
    {
        TChipUp date = new TChipUp();
        date.tchipId = _chipId.ToString();
        date.interfaceTag = GetRequest(ErrorEnum.E00019);
        date.sign = date.GetSign();
        string data = string.Empty;
        DebugGame.Log("check chipory " + _chipId);
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.t_chip, HttpEnum.up_level, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            TChipUpCallback _back = JsonUtility.FromJson<TChipUpCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    _ac.Invoke(new ChipProp.ChipObject(_back.data));
                    SetRequestNull();
                    break;
                default:
                    PostTChipUpgradeFail(_chipId, _ac, _back.code);
                    break;
            }
        }, () =>
        {
            PostTChipUpgradeFail(_chipId, _ac, 0);
        }, true);
    }
    private void PostTChipUpgradeFail(int _chipId, Action<ChipProp.ChipObject> _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostTChipUpgrade(_chipId, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00019.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 绑定芯片
    //绑定芯片
    public void PostTChipBinding(string _oldChipid, string _newChipId, int _roomid, int _towerIndex, Action<int, int, int> _ac)
    {
        TChipBindMsg date = new TChipBindMsg();
        date.prevTchipId = _oldChipid;
        date.tchipId = _newChipId;
        date.towerIndex = _towerIndex.ToString();
        date.towerRoomId = _roomid.ToString();
        date.interfaceTag = GetRequest(ErrorEnum.E00020);
        date.sign = date.GetSign();
        string data = string.Empty;
        DebugGame.Log("check PostTChipBinding:" + JsonUtility.ToJson(date));
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.t_chip, HttpEnum.binding, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            TChipBindMsgCallback _back = JsonUtility.FromJson<TChipBindMsgCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    if (_back.data != null)
                    {
                        _ac.Invoke(_back.data.towerRoomId, _back.data.towerIndex, _back.data.tchipId);
                    }
                    else
                    {
                        PostTChipBindingFail(_oldChipid, _newChipId, _roomid, _towerIndex, _ac, 0);
                    }
                    SetRequestNull();
                    break;
                default:
                    PostTChipBindingFail(_oldChipid, _newChipId, _roomid, _towerIndex, _ac, 0);
                    break;
            }
            GlobalNotifier.Notify(EventProp.ChipChangeEvent.Name, new EventProp.ChipChangeEvent(_oldChipid == null ? -1 : int.Parse(_oldChipid)));
            GlobalNotifier.Notify(EventProp.ChipChangeEvent.Name, new EventProp.ChipChangeEvent(_newChipId == null ? -1 : int.Parse(_newChipId)));
        }, () =>
        {
            PostTChipBindingFail(_oldChipid, _newChipId, _roomid, _towerIndex, _ac, 0);
        }, true);
    }

    private void PostTChipBindingFail(string _oldChipid, string _newChipId, int _roomid, int _towerIndex, Action<int, int, int> _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostTChipBinding(_oldChipid, _newChipId, _roomid, _towerIndex, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00020.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 芯片列表
    //芯片列表
    public void GetTChipList(Action<TChipData[]> _ac)
    {
        string data = string.Empty;
        HttpClient.Inst.Get(HttpEnum.t_chip, HttpEnum.list, (_str) =>
        {
            DebugGame.Log("check 获取芯片信息:   " + _str);
            TChipListCallback _back = JsonUtility.FromJson<TChipListCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    DebugGame.Log("~~~~~~~~~~~~~~~~~~~~~~");
                    DebugGame.Log(_back.message);
                    DebugGame.Log(_back.data == null);
                    _ac.Invoke(_back.data);

                    //用于红点通知
                    GlobalNotifier.Notify(EventProp.UIAirdropEvent.Name, new EventProp.UIAirdropEvent((int)EventProp.UIAirdropEvent.AllTypeEnum.芯片CD到达scene转场完成));
                    break;
                default:
                    GetTChipListFail(_ac, _back.code);
                    break;
            }
        }, () =>
        {
            GetTChipListFail(_ac, 0);
        });
    }

    private void GetTChipListFail(Action<TChipData[]> _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            GetTChipList(_ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00021.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 空投箱列表
    //空投箱列表
    public void GetAirDropList(Action<List<TBoxData>> _ac)
    {
        string data = string.Empty;
        HttpClient.Inst.Get(HttpEnum.t_chip, HttpEnum.points, (_str) =>
        {
            DebugGame.Log("check 获取空投箱信息:   " + _str);
            TBoxListDataCallback _back = JsonUtility.FromJson<TBoxListDataCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    _ac.Invoke(new List<TBoxData>(_back.data));
                    break;
                default:
                    GetAirDropListFail(_ac, _back.code);
                    break;
            }
        }, () =>
        {
            GetAirDropListFail(_ac, 0);
        });
    }
    private void GetAirDropListFail(Action<List<TBoxData>> _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            GetAirDropList(_ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00022.ToString() + "_" + _code, _code);
    }
    #endregion
    #endregion

    #region 商店
    #region 获得商店信息
    //获得商店信息
    public void GetShopList()
    {
        string data = string.Empty;
        HttpClient.Inst.Get(HttpEnum.shop, HttpEnum.list, (_str) =>
        {
            DebugGame.Log("获取商店信息:   " + _str);
            CS.ShopList _back = JsonUtility.FromJson<CS.ShopList>(_str);
            switch (_back.code)
            {
                case 200:
                    ShopProp.Inst.GetShopList(_back.data);
                    break;
                default:
                    GetShopList(0);
                    break;
            }
        }, () =>
        {
            GetShopList(0);
        });
    }

    private void GetShopList(int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            GetShopList();
        });
        UIManager.Show<UINetError>(ErrorEnum.E00023.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 刷新商店
    //刷新商店
    public void RefreshShopList()
    {
        string data = string.Empty;
        HttpClient.Inst.Get(HttpEnum.shop, HttpEnum.refresh_item, (_str) =>
        {
            DebugGame.Log("刷新商店信息:   " + _str);
            RefreshItem _back = JsonUtility.FromJson<RefreshItem>(_str);
            switch (_back.code)
            {
                case 200:
                    ShopProp.Inst.GetShopList(_back.data);
                    break;
            }
        }, () =>
        {
        });
    }

    private void RefreshShopList(int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            RefreshShopList();
        });
        UIManager.Show<UINetError>(ErrorEnum.E00024.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 购买商品
    //购买商品
    public void BuyShopGoodsitem(int _id)
    {
        BuyShopGoodsitem date = new BuyShopGoodsitem();
        date.itemId = _id.ToString();
        date.sign = date.GetSign();
        string data = string.Empty;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.shop, HttpEnum.get_item, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            BuyShopGoodsitemReceive _back = JsonUtility.FromJson<BuyShopGoodsitemReceive>(_str);
            switch (_back.code)
            {
                case 200:
                    MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = (int)_back.data.remainDiamond));
                    ShopProp.Inst.SetListDtoResDate(_back.data.itemIndex);
                    List<TCardExtractCallbackDataTcardList> _cardTemp = new List<TCardExtractCallbackDataTcardList>();
                    List<TChipData> _chipTemp = new List<TChipData>();
                    for (int i = 0; i < _back.data.ttds.Length; i++)
                    {
                        if (_back.data.ttds[i].type == "tcard")
                        {
                            TCardExtractCallbackDataTcardList _temp = new TCardExtractCallbackDataTcardList();
                            _temp.id = _back.data.ttds[i].id;
                            _temp.totalNum = _back.data.ttds[i].totalNum;
                            _temp.currentNum = _back.data.ttds[i].currentNum;
                            _temp.order = _back.data.ttds[i].order;
                            _cardTemp.Add(_temp);
                        }
                        else if (_back.data.ttds[i].type == "tchip")
                        {
                            TChipData _temp = new TChipData();
                            _temp.id = _back.data.ttds[i].id;
                            _temp.currentNum = _back.data.ttds[i].currentNum;
                            _temp.totalNum = _back.data.ttds[i].totalNum;
                            _chipTemp.Add(_temp);
                        }
                    }
                    CardManage.Inst.ObtainCardDataDealWith(_cardTemp.ToArray());
                    ChipProp.Inst.Callback_ObtainChip_ShopAd(_chipTemp);
                    break;
                default:
                    break;
            }
        }, () =>
        { }, true);
    }
    #endregion

    #region 购买游戏货币
    //购买游戏货币
    public void PurchaseGameCurrency(string _tmType)
    {
        PurchaseGameCurrency date = new PurchaseGameCurrency();
        date.interfaceTag = GetRequest(ErrorEnum.E00025);
        date.tmType = _tmType;
        date.sign = date.GetSign();
        string data = string.Empty;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.shop, HttpEnum.time_machine, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            PurchaseGameCurrencyCallback _back = JsonUtility.FromJson<PurchaseGameCurrencyCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    int _timer = 0;
                    string _tm = _back.data.tmType;
                    switch (_tm)
                    {
                        case "tm1": _timer = 60; break;
                        case "tm2": _timer = 240; break;
                        case "tm3": _timer = 600; break;
                    }
                    int _count = (int)MapManagerProp.Inst.GetProfitPerHour() * _timer;
                    TaskProp.Inst.TaskJudgment(TaskProp.TaskType.type8, _count);
                    MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = (int)_back.data.remainDiamond));
                    DoTweenManager.Inst.UITween_Ueattifly(0, _count);
                    KeepTimeCalculateRefresh();
                    break;
                default:
                    PurchaseGameCurrencyFail(_back.code);
                    break;
            }
        }, () =>
        {
            PurchaseGameCurrencyFail(0);
        }, true);
    }

    private void PurchaseGameCurrencyFail(int _code)
    {
        UIManager.Show<UINetError>(ErrorEnum.E00025.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 等级礼包购买

    //等级礼包购买
    public void PayLevelGift(string _orderNum, string _payLoad)
    {
        PayLevelGift date = new PayLevelGift();
        date.channel = GetChannel();
        date.interfaceTag = GetRequest(ErrorEnum.E00026);
        date.orderNum = _orderNum.ToString();
        date.payData = _payLoad;
        date.sign = date.GetSign();
        string data = string.Empty;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.pay, HttpEnum.pay_levelGift, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            PayLevelGiftCallback _back = JsonUtility.FromJson<PayLevelGiftCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    MapManagerProp.Inst.ControlMapAwardCoupon(PlayerProp.Inst.Coupon = _back.data.coupon);
                    MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = (int)_back.data.diamond));
                    ShopProp.Inst.ReceiveLevelGitBag(_back.data.shopId);
                    ShopProp.Inst.ObtainLevelGiftDealWith(_back.data);
                    KeepTimeCalculateRefresh();
                    break;
                default:
                    PayLevelGiftFail(_orderNum, _payLoad, _back.code);
                    break;
            }
        }, () =>
        {
            PayLevelGiftFail(_orderNum, _payLoad, 0);
        }, true);
    }

    public void PayLevelGiftFail(string _orderNum, string _payLoad, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PayLevelGift(_orderNum, _payLoad);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00061.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 新人礼包请求
    /// <summary>
    /// 新人礼包请求
    /// </summary>
    /// <param name="_shopid">商品ID</param>
    /// <param name="_ac"></param>
    public void PostStartNewPlayerGift(string _shopid, System.Action _ac)
    {
        PostStartNewPlayerGift date = new PostStartNewPlayerGift();
        date.interfaceTag = GetRequest(ErrorEnum.E00062);
        date.shopId = _shopid;
        date.sign = date.GetSign();
        string data = string.Empty;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.pay, HttpEnum.new_player_activation, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            PostStartNewPlayerGiftCallback _back = JsonUtility.FromJson<PostStartNewPlayerGiftCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    ShopProp.Inst.GetJson_NewPlayer(_back.data);
                    if (_ac != null)
                    {
                        _ac();
                    }
                    SDKManager.inst.BuryThePointOnce(1234);
                    break;
                default:
                    PostStartNewPlayerGiftFail(_shopid, _ac, _back.code);
                    break;
            }
        }, () =>
        {
            PostStartNewPlayerGiftFail(_shopid, _ac, 0);
        }, true);
    }

    public void PostStartNewPlayerGiftFail(string _shopid, System.Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostStartNewPlayerGift(_shopid, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00062.ToString() + "_" + _code, _code);
    }


    /// <summary>
    /// 新人礼包购买
    /// </summary>
    /// <param name="_orderNum"></param>
    /// <param name="_payLoad"></param>
    public void PayNewPlayerGift(string _orderNum, string _payLoad)
    {
        PayNewPlayerGift date = new PayNewPlayerGift();
        date.channel = GetChannel();
        date.interfaceTag = GetRequest(ErrorEnum.E00061);
        date.orderNum = _orderNum.ToString();
        date.payData = _payLoad;
        date.sign = date.GetSign();
        string data = string.Empty;
        SDKManager.inst.BuryThePointOnce(1234);
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.pay, HttpEnum.new_player_buy, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            PayNewPlayerGiftCallback _back = JsonUtility.FromJson<PayNewPlayerGiftCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    ShopProp.Inst.Set_PresentationRewardsTwo_NewPlayer(_back.data.tcardList);
                    ShopManager.Inst.AwardNewPlayer(ShopProp.Inst.newplayer_id);
                    if (ShopProp.Inst.newplayer_id != 0 && ShopProp.Inst.newplayer_id != -1)
                    {
                        SDKManager.inst.BuryThePoint(ShopProp.Inst.newplayer_id + 1246 - 60);//新人礼包购买完成（A为1S，B为1L）
                    }
                    ShopProp.Inst.newplayer_id = _back.data.nextShopId;
                    ShopProp.Inst.Set_Newplayer_remaintime(_back.data.remainTime);
                    if (ShopProp.Inst.newplayer_id != 0 && ShopProp.Inst.newplayer_id != -1)
                    {
                        SDKManager.inst.BuryThePoint(ShopProp.Inst.newplayer_id + 1234 - 60);//新人礼包弹出页面（A为1S，B为1L）
                    }
                    MapManagerProp.Inst.ControlMapAwardCoupon(PlayerProp.Inst.Coupon = _back.data.coupon);
                    MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = (int)_back.data.diamond));
                    
                    List<TCardExtractCallbackDataTcardList> _cardTemp = new List<TCardExtractCallbackDataTcardList>();
                    for (int i = 0; i < _back.data.tcardList.Length; i++)
                    {
                        TCardExtractCallbackDataTcardList _temp = new TCardExtractCallbackDataTcardList();
                        _temp.id = _back.data.tcardList[i].id;
                        _temp.totalNum = _back.data.tcardList[i].totalNum;
                        _temp.currentNum = _back.data.tcardList[i].currentNum;
                        _temp.order = _back.data.tcardList[i].order;
                        _cardTemp.Add(_temp);
                    }
                    if (_cardTemp.Count > 0)
                    {
                        CardManage.Inst.ObtainCardDataDealWith_NoShow(_cardTemp.ToArray(),true);
                    }
                    UIManager.Hide<UINewPlayerGift>();
                    KeepTimeCalculateRefresh();
                    break;
                default:
                    PayNewPlayerFail(_orderNum, _payLoad, _back.code);
                    break;
            }
        }, () =>
        {
            PayNewPlayerFail(_orderNum, _payLoad, 0);
        }, true);
    }

    public void PayNewPlayerFail(string _orderNum, string _payLoad, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PayNewPlayerGift(_orderNum, _payLoad);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00061.ToString() + "_" + _code, _code);
    }
    #endregion
    #endregion

    #region 实例气泡广告复活
    public void PostInstancePort_AdBack(string _shopid, System.Action _ac)
    {
        InstanceportAdBack date = new InstanceportAdBack();
        date.interfaceTag = GetRequest(ErrorEnum.E00063);
        date.sign = date.GetSign();
        string data = string.Empty;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.daily_exploration, HttpEnum.revive, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            InstanceportAdBack_CallBack _back = JsonUtility.FromJson<InstanceportAdBack_CallBack>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = (int)_back.data));
                    _ac.Invoke();
                    break;
                default:
                    PostInstancePort_AdBackFail(_shopid, _ac, _back.code);
                    break;
            }
        }, () => PostInstancePort_AdBackFail(_shopid, _ac, 0), true);
    }

    public void PostInstancePort_AdBackFail(string _shopid, System.Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostInstancePort_AdBack(_shopid, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00063.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 付费广告奖励获取

    public void GetPayAD(System.Action _ac)
    {
        GetPayAD date = new GetPayAD();
        date.interfaceTag = GetRequest(ErrorEnum.E00049);
        date.sign = date.GetSign();
        string data = string.Empty;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.pay, HttpEnum.ad, (_str) =>
        {
            DebugGame.Log("AD钻石:   " + _str);
            CS.PayAD _back = JsonUtility.FromJson<CS.PayAD>(_str);
            switch (_back.code)
            {
                case 200:
                    int _temp = _back.data.diamond - (int)PlayerProp.Inst.Coin;
                    MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = (int)_back.data.diamond));
                    DoTweenManager.Inst.UITween_Ueattifly(1, _temp);
                    ShopProp.Inst.SetDAdInfo(_back.data.num, _back.data.remainTime);
                    SDKManager.inst.BuryThePoint(1227);
                    break;
                default:
                    GetPayAD(_ac, 0);
                    break;
            }
        }, () =>
        {
            GetPayAD(_ac, 0);
        }, true);
    }

    private void GetPayAD(System.Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            GetPayAD(_ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00049.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 任务构造
    #region 领取建造任务
    //领取建造任务
    public void PostCreateBuildTask(CS.BuildTaskData _buildtaskdata, Action<CS.BuildTaskData> _ac)
    {
        BuildTaskData_str date = new BuildTaskData_str();
        date.buildStartRealTime = _buildtaskdata.buildStartRealTime.ToString();
        date.buildTargetId = _buildtaskdata.buildTargetId.ToString();
        date.needPeople = _buildtaskdata.needPeople ? "1" : 0.ToString();
        date.duration = _buildtaskdata.duration.ToString();
        date.interfaceTag = GetRequest(ErrorEnum.E00027);
        date.sign = date.GetSign();
        string data = string.Empty;
        DebugGame.Log("check PostCreateBuildTask " + JsonUtility.ToJson(date));
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.task, HttpEnum.create_task_builder, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            BuildTaskDataCallback _back = JsonUtility.FromJson<BuildTaskDataCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    DebugGame.Log("check " + _back.data);
                    _ac.Invoke(new CS.BuildTaskData(_back.data));
                    SetRequestNull();
                    break;
                default:
                    PostCreateBuildTaskFail(_buildtaskdata, _ac, _back.code);
                    break;
            }
        }, () =>
        {
            PostCreateBuildTaskFail(_buildtaskdata, _ac, 0);
        }, true);
    }

    private void PostCreateBuildTaskFail(CS.BuildTaskData _buildtaskdata, Action<CS.BuildTaskData> _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostCreateBuildTask(_buildtaskdata, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00027.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 加速建造任务
    //加速建造任务
    public void PostAccelerateBuildTask(CS.BuildTaskData _buildTaskData, Action<CS.BuildTaskData> _ac)
    {
        BuildTaskData_str date = new BuildTaskData_str();
        date.buildStartRealTime = _buildTaskData.buildStartRealTime.ToString();
        date.buildTargetId = _buildTaskData.buildTargetId.ToString();
        date.needPeople = _buildTaskData.needPeople ? "1" : 0.ToString();
        date.duration = _buildTaskData.duration.ToString();
        date.interfaceTag = GetRequest(ErrorEnum.E00028);
        date.sign = date.GetSign();
        string data = string.Empty;
        DebugGame.Log("check PostAccelerateBuildTask " + JsonUtility.ToJson(date));
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.task, HttpEnum.speed_up_task_builder, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            BuildTaskDataCallback _back = JsonUtility.FromJson<BuildTaskDataCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    DebugGame.Log("check " + _back.data);
                    _ac.Invoke(new CS.BuildTaskData(_back.data));
                    MapManagerProp.Inst.ControlMapMoney((int)_back.data.remainDiamond);
                    GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent((int)EventProp.RefreshResEvent.AllTypeEnum.角色助手和商店和引擎室和工表和资源刷新));
                    SetRequestNull();
                    break;
                default:
                    PostAccelerateBuildTaskFail(_buildTaskData, _ac, _back.code);
                    break;
            }
        }, () =>
        {
            PostAccelerateBuildTaskFail(_buildTaskData, _ac, 0);
        }, true);
    }

    private void PostAccelerateBuildTaskFail(CS.BuildTaskData _buildTaskData, Action<CS.BuildTaskData> _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostAccelerateBuildTask(_buildTaskData, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00028.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 完成建造任务
    //完成建造任务
    public void PostFinishBuildTask(CS.BuildTaskData _buildTaskData, Action<CS.BuildTaskData> _ac)
    {
        BuildTaskData_str date = new BuildTaskData_str();
        date.buildStartRealTime = _buildTaskData.buildStartRealTime.ToString();
        date.buildTargetId = _buildTaskData.buildTargetId.ToString();
        date.needPeople = _buildTaskData.needPeople ? "1" : 0.ToString();
        date.duration = _buildTaskData.duration.ToString();
        date.interfaceTag = GetRequest(ErrorEnum.E00029);
        date.sign = date.GetSign();
        string data = string.Empty;
        DebugGame.Log("check PostFinishBuildTask " + JsonUtility.ToJson(date));
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.task, HttpEnum.over_task_builder, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            BuildTaskDataCallback _back = JsonUtility.FromJson<BuildTaskDataCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    DebugGame.Log("check " + _back.data);
                    _ac.Invoke(new CS.BuildTaskData(_back.data));
                    MapManagerProp.Inst.ControlMapMoney((int)_back.data.remainDiamond);
                    GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent((int)EventProp.RefreshResEvent.AllTypeEnum.角色助手和商店和引擎室和工表和资源刷新));
                    Time_PostFinishBuildTaskFail = 0;
                    SetRequestNull();
                    break;
                default:
                    PostFinishBuildTaskFail(_buildTaskData, _ac, _back.code);
                    break;
            }
        }, () =>
        {
            PostFinishBuildTaskFail(_buildTaskData, _ac, 0);
        }, true);
    }
    int Time_PostFinishBuildTaskFail = 0;
    float Timer_PostFinishBuildTaskFail = 0;
    private void PostFinishBuildTaskFail(CS.BuildTaskData buildTaskData, Action<CS.BuildTaskData> _ac, int _code)
    {
        DebugGame.Log("check post PostFinishBuildTaskFail " + Time_PostFinishBuildTaskFail);
        if (Time_PostFinishBuildTaskFail < 3)
        {
            DoTweenManager.Inst.DelayFunction(0.5f, () =>
            {
                Time_PostFinishBuildTaskFail++;
                PostFinishBuildTask(buildTaskData, _ac);
            });
        }
        else
        {
            UIMainProp.Inst.SetNetAction(() =>
            {
                PostFinishBuildTask(buildTaskData, _ac);
            });
            Time_PostFinishBuildTaskFail = 0;
        }
    }

    #endregion

    #region 请求任务数据（初始化请求）
    //请求任务数据（初始化请求）
    public void PostGetBuildTask(CS.BuildTaskData _buildTaskData, Action<CS.BuildTaskData> _ac)
    {
        BuildTaskData_str date = new BuildTaskData_str();
        date.buildStartRealTime = _buildTaskData.buildStartRealTime.ToString();
        date.buildTargetId = _buildTaskData.buildTargetId.ToString();
        date.needPeople = _buildTaskData.needPeople ? "1" : 0.ToString();
        date.duration = _buildTaskData.duration.ToString();
        date.interfaceTag = GetRequest(ErrorEnum.E00030);
        date.sign = date.GetSign();
        string data = string.Empty;
        DebugGame.Log("check PostTChipGetAirdropBox " + JsonUtility.ToJson(date));
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.task, HttpEnum.task_builders, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            BuildTaskDataCallback _back = JsonUtility.FromJson<BuildTaskDataCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    DebugGame.Log("check " + _back.data);
                    _ac.Invoke(new CS.BuildTaskData(_back.data));
                    SetRequestNull();
                    break;
                default:
                    PostGetBuildTaskFail(_buildTaskData, _ac, _back.code);
                    break;
            }
        }, () =>
        {
            PostGetBuildTaskFail(_buildTaskData, _ac, 0);
        }, true);
    }

    private void PostGetBuildTaskFail(CS.BuildTaskData buildTaskData, Action<CS.BuildTaskData> _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostGetBuildTask(buildTaskData, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00030.ToString() + "_" + _code, _code);
    }
    #endregion
    #endregion

    #region 任务-用户领取成就任务奖励
    //用户领取成就任务奖励
    public void TaskTaskChapterReceive(bool _isTask, int _id, System.Action _endAc)
    {
        TaskTaskChapterReceiveSend date = new TaskTaskChapterReceiveSend();
        date.id = _id.ToString();
        date.interfaceTag = GetRequest(ErrorEnum.E00031);
        date.type = (_isTask ? 0 : 1).ToString();
        date.sign = date.GetSign(); ;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.task, HttpEnum.task_chapter_receive, (_str) =>
        {
            DebugGame.Log("任务结束:  " + _str);
            CS.TaskTaskChapterReceiveCall _back = JsonUtility.FromJson<CS.TaskTaskChapterReceiveCall>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    PlayerProp.Inst.Coin = _back.data.currentDiamond;
                    PlayerProp.Inst.Coupon = _back.data.coupon;
                    _endAc?.Invoke();
                    KeepTimeCalculateRefresh();
                    break;
                default:
                    TaskProp.Inst.SetJsonHave();
                    DebugGame.LogError(_back.message + "有误！！！");
                    break;
            }
        }, () =>
        {
            TaskTaskChapterReceiveFail(_isTask, _id, 0, _endAc);
        }, true);
    }

    private void TaskTaskChapterReceiveFail(bool _isTask, int _id, int _code, System.Action _endAc)
    {
        DebugGame.Log(_code);
        UIMainProp.Inst.SetNetAction(() =>
        {
            TaskTaskChapterReceive(_isTask, _id, _endAc);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00031.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 任务-用户领取每日每周奖励
    //用户领取每日每周奖励
    public void PostTaskDailyOrWeekTaskReceive(System.Action _ac, bool _isTask, int _id)
    {
        UnityEngine.Debug.LogError("发送领取每日周常任务请求   " + _isTask + "   " + _id);
        TaskDailyOrWeekTaskReceiveSend date = new TaskDailyOrWeekTaskReceiveSend();
        date.interfaceTag = GetRequest(ErrorEnum.E00052);
        date.active = _id.ToString();
        date.type = _isTask ? "0" : "1";
        date.sign = date.GetSign();
        string data = string.Empty;
        string _date = JsonUtility.ToJson(date);
        HttpClient.Inst.Post(_date, HttpEnum.task, HttpEnum.daily_weekly_collection, (_str) =>
        {
            UnityEngine.Debug.Log("结束:  " + _str);
            CS.TaskDailyOrWeekTaskReceiveCall _back = JsonUtility.FromJson<CS.TaskDailyOrWeekTaskReceiveCall>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    PlayerProp.Inst.Coin = _back.data.remainDiamond;
                    MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = (int)_back.data.remainDiamond));
                    _ac?.Invoke();
                    KeepTimeCalculateRefresh();
                    break;
                default:
                    PostTaskDailyWeekTaskReceiveFail(_ac, _isTask, _id, _back.code);
                    break;
            }
        }, () =>
        {
            PostTaskDailyWeekTaskReceiveFail(_ac, _isTask, _id, 0);
        }, true);
    }

    private void PostTaskDailyWeekTaskReceiveFail(System.Action _ac, bool _isTask, int _id, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostTaskDailyOrWeekTaskReceive(_ac, _isTask, _id);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00052.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 7日任务激活
    //7日任务激活
    public void GetTaskSevenDayTaskActivate(System.Action _ac)
    {
        string _str = string.Empty;
        HttpClient.Inst.Get(HttpEnum.task, HttpEnum.seven_day_task_activate, out _str, () =>
        {
            DebugGame.Log("激活7日任务:   " + _str);
            CS.TaskSevenDayTaskActivate _back = JsonUtility.FromJson<CS.TaskSevenDayTaskActivate>(_str);
            switch (_back.code)
            {
                case 200:
                    _ac?.Invoke();
                    ActivitySevenDayProp.Inst.Awake(_back.data.createSevenDay, _back.data.currentDawnSevenDay, new int[] { });
                    break;
                default:
                    UnityEngine.Debug.LogError("激活七日任务失败,原因未知" + _back.code);
                    _ac?.Invoke();
                    break;
            }
        }, () =>
        {
            GetTaskSevenDayTaskActivateFail(_ac, 0);
        });
    }

    private void GetTaskSevenDayTaskActivateFail(System.Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            GetTaskSevenDayTaskActivate(_ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00041.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 任务-用户领取七日任务
    //用户领取七日任务
    public void PostTaskSeveneDayTaskReceive(System.Action _ac, bool _isTask, int _id)
    {
        DebugGame.LogError("发送领取七日任务请求   " + _isTask + "   " + _id);
        TaskSeveneDayTaskReceiveSend date = new TaskSeveneDayTaskReceiveSend();
        date.interfaceTag = GetRequest(ErrorEnum.E00032);
        date.sdId = _id.ToString();
        date.type = _isTask ? "1" : "2";
        date.sign = date.GetSign();
        string data = string.Empty;
        string _date = JsonUtility.ToJson(date);
        HttpClient.Inst.Post(_date, HttpEnum.task, HttpEnum.seven_day_task_receive, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            CS.TaskSeveneDayTaskReceiveCall _back = JsonUtility.FromJson<CS.TaskSeveneDayTaskReceiveCall>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    CS.TCardExtractCallbackDataTcardList[] _dataDeal = new CS.TCardExtractCallbackDataTcardList[] { _back.data.tcard };
                    CardManage.Inst.ObtainCardDataDealWith(_dataDeal);
                    PlayerProp.Inst.Coin = _back.data.remainDiamond;
                    MapManagerProp.Inst.ControlMapAwardCoupon(PlayerProp.Inst.Coupon = _back.data.remainCoupon);
                    _ac?.Invoke();
                    KeepTimeCalculateRefresh();
                    break;
                default:
                    PostTaskSeveneDayTaskReceiveFail(_ac, _isTask, _id, _back.code);
                    break;
            }
        }, () =>
        {
            PostTaskSeveneDayTaskReceiveFail(_ac, _isTask, _id, 0);
        }, true);
    }

    private void PostTaskSeveneDayTaskReceiveFail(System.Action _ac, bool _isTask, int _id, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostTaskSeveneDayTaskReceive(_ac, _isTask, _id);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00032.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 任务-领取繁荣奖励
    public void PostTaskProsperity(int _id, System.Action _ac)
    {
        ProsperitySend date = new ProsperitySend();
        date.interfaceTag = GetRequest(ErrorEnum.E00033);
        date.pid = _id.ToString();
        date.sign = date.GetSign();
        string data = string.Empty;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.task, HttpEnum.prosperity, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            ProsperityCallback _back = JsonUtility.FromJson<ProsperityCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    PlayerProp.Inst.Coin = (int)_back.data;
                    _ac?.Invoke();
                    break;
                default:
                    PostTaskProsperityFail(_id, _ac, _back.code);
                    break;
            }
        }, () =>
        {
            PostTaskProsperityFail(_id, _ac, 0);
        }, true);
    }
    private void PostTaskProsperityFail(int _id, System.Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostTaskProsperity(_id, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00033.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 关卡领取
    //关卡领取
    public void CheckpointCustomsClearance(int _level)
    {
        CheckpointCustomsClearance date = new CheckpointCustomsClearance();
        date.checkPointId = _level.ToString();
        date.interfaceTag = GetRequest(ErrorEnum.E00034);
        date.sign = date.GetSign();
        string data = string.Empty;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.task, HttpEnum.checkpoint_award, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            CheckpointCustomsClearanceReceive _back = JsonUtility.FromJson<CheckpointCustomsClearanceReceive>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    CheckpointProp.Inst.CheckpointCustomsClearance(_back.data);
                    break;
                default:
                    CheckpointCustomsClearanceFail(_level, _back.code);
                    break;
            }
        }, () =>
        {
            CheckpointCustomsClearanceFail(_level, 0);
        }, true);
    }
    private void CheckpointCustomsClearanceFail(int _level, int _code)
    {
        DebugGame.Log(_code);
        UIMainProp.Inst.SetNetAction(() =>
        {
            CheckpointCustomsClearance(_level);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00034.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 购买次数
    //购买次数
    public void NumberExplorationPurchases(System.Action _ac)
    {
        if (ExploreProp.Inst.ExploreRestAdTime <= 0)
        {
            GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent((int)EventProp.HintMessageEvent.AllTypeEnum.购买次数已用完, "购买次数已用完!!"));
            return;
        }
        string data = string.Empty;
        HttpClient.Inst.Get(HttpEnum.task, HttpEnum.exploration_reward, (_str) =>
        {
            CS.NumberExplorationPurchases _back = JsonUtility.FromJson<CS.NumberExplorationPurchases>(_str);
            switch (_back.code)
            {
                case 200:
                    MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = (int)_back.data));
                    ExploreProp.Inst.CallBack_IncreaseExploreRestTime();
                    _ac?.Invoke();
                    break;
                default:
                    break;
            }
        }, () =>
        {
        });
    }
    #endregion

    #region 道具-道具信息获取
    //道具-道具信息获取
    public void PostGetProps(List<CS.Props_Prop> _props, System.Action<List<CS.Props_Prop>> _ac)
    {
        CS.Props_UpdatePropsDto date = new CS.Props_UpdatePropsDto();
        date.gold = MapManagerProp.Inst.GetMapResources().ToString();
        date.propList = _props;
        date.sign = date.GetSign(); ;
        string data = string.Empty;
        DebugGame.Log("check PostCreateBuildTask " + JsonUtility.ToJson(date));
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.props, HttpEnum.update_get_list, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            CS.Props_Callback2 _back = JsonUtility.FromJson<CS.Props_Callback2>(_str);
            switch (_back.code)
            {
                case 200:
                    DebugGame.Log("check " + _back.data);
                    _ac.Invoke(_back.data);
                    break;
                default:
                    PostGetPropsFail(_props, _ac, _back.code);
                    break;
            }
        }, () =>
        {
            PostGetPropsFail(_props, _ac, 0);
        }, true);
    }
    private void PostGetPropsFail(List<CS.Props_Prop> _props, Action<List<CS.Props_Prop>> _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostGetProps(_props, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00035.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 道具-领取道具
    //道具-领取道具
    public void PostTakeProps(int _id, int _state, System.Action _ac)
    {
        CS.Props_CountPropDto date = new CS.Props_CountPropDto();
        date.gold = MapManagerProp.Inst.GetMapResources().ToString();
        date.state = _state.ToString();
        date.id = _id.ToString();
        date.sign = date.GetSign(); ;
        string data = string.Empty;
        DebugGame.Log("check PostCreateBuildTask " + JsonUtility.ToJson(date));
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.props, HttpEnum.count, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            CS.Props_Callback _back = JsonUtility.FromJson<CS.Props_Callback>(_str);
            switch (_back.code)
            {
                case 200:
                    DebugGame.Log("check " + _back.data);
                    _ac.Invoke();
                    break;
                default:
                    PostTakePropsFail(_id, _state, _ac, _back.code);
                    break;
            }
        }, () =>
        {
            PostTakePropsFail(_id, _state, _ac, 0);
        }, true);
    }
    private void PostTakePropsFail(int _id, int _state, Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostTakeProps(_id, _state, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00036.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 道具-使用道具
    //道具-使用道具
    public void PostTakePropsEffect(int _id, System.Action _ac)
    {
        CS.Props_EffectPropDto date = new CS.Props_EffectPropDto();
        date.gold = MapManagerProp.Inst.GetMapResources().ToString();
        date.id = _id.ToString();
        date.sign = date.GetSign(); ;
        string data = string.Empty;
        DebugGame.Log("check PostCreateBuildTask " + JsonUtility.ToJson(date));
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.props, HttpEnum.effect, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            CS.Props_Callback _back = JsonUtility.FromJson<CS.Props_Callback>(_str);
            switch (_back.code)
            {
                case 200:
                    DebugGame.Log("check " + _back.data);
                    FunctionalPropManager.Inst.ReviseJson(_back);
                    _ac.Invoke();
                    GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event((int)EventProp.Refresh_UIMain2Event.AllTypeEnum.UIMain检测是否有有效过热保护按钮));
                    break;
                default:
                    PostTakePropsEffectFail(_id, _ac, _back.code);
                    break;
            }
        }, () =>
        {
            PostTakePropsEffectFail(_id, _ac, 0);
        }, true);
    }
    private void PostTakePropsEffectFail(int _id, Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostTakePropsEffect(_id, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00037.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 领取解锁宝箱奖励
    //领取解锁宝箱奖励
    public void PostGetRandomEventReward(int _id, System.Action _ac)
    {
        CS.RandomEventRewardDto date = new CS.RandomEventRewardDto();
        date.randomEventId = _id.ToString();
        date.reqTime = TimeManager.Inst.GetTimeStamp().ToString();
        date.sign = date.GetSign(); ;
        string data = string.Empty;
        DebugGame.Log("check PostGetRandomEventReward " + JsonUtility.ToJson(date));
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.task, HttpEnum.random_event_reward, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            CS.RandomEventReward_Callback _back = JsonUtility.FromJson<CS.RandomEventReward_Callback>(_str);
            switch (_back.code)
            {
                case 200:
                    DebugGame.Log("check " + _back.data);
                    MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = (int)_back.data));
                    _ac.Invoke();
                    break;
                default:
                    PostGetRandomEventRewardFail(_id, _ac, _back.code);
                    break;
            }
        }, () =>
        {
            PostGetRandomEventRewardFail(_id, _ac, 0);
        }, true);
    }
    private void PostGetRandomEventRewardFail(int _id, Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostGetRandomEventReward(_id, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00038.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 兑换码领取奖励
    //兑换码领取奖励
    public void PostGetCodeReward(string _code, System.Action _ac)
    {
        CS.ExchangeCouponDto date = new CS.ExchangeCouponDto();
        date.couponCode = _code;
        date.sign = date.GetSign(); ;
        string data = string.Empty;
        DebugGame.Log("check PostGetRandomEventReward " + JsonUtility.ToJson(date));
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.pay, HttpEnum.exchange_coupon, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            CS.RandomEventReward_Callback _back = JsonUtility.FromJson<CS.RandomEventReward_Callback>(_str);
            switch (_back.code)
            {
                case 200:
                    DebugGame.Log("check " + _back.data);
                    MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = (int)_back.data));
                    _ac.Invoke();
                    break;
                default:
                    PostGetCodeRewardFail(_code, _ac, _back.code);
                    break;
            }
        }, () =>
        {
            PostGetCodeRewardFail(_code, _ac, 0);
        }, true);
    }
    private void PostGetCodeRewardFail(string _codestr, System.Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostGetCodeReward(_codestr, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00039.ToString() + "_" + _code, _code);
    }
    #endregion
    /// <summary>
    /// 活动-用户活动心跳
    /// </summary>
    /// <param name="_isChangLevel">操作等级变化</param>
    /// <param name="_activityID">活动ID</param>
    /// <param name="_mapdate">地图内容</param>
    public void PostActivityKeepAlive(bool _isChangLevel, string _activityID, string _mapdate)
    {
        CS.ActivityKeepAlive date = new CS.ActivityKeepAlive();
        date.activityId = _activityID;
        date.interfaceTag = "";
        date.levelB = (_isChangLevel ? "1" : "0");
        date.mapData = _mapdate;
        date.pointData = SDKManager.inst.GetPointStr();
        date.sign = date.GetSign();
        string _send = JsonUtility.ToJson(date);
        DebugGame.Log("活动心跳数据： " + _send + "    " + date.sign);
        DebugGame.Log(date.sign);
        HttpClient.Inst.Post(_send, HttpEnum.activity, HttpEnum.keep_alive, (_str) =>
        {
            CS.ActivityKeepAlive_Callback _back = JsonUtility.FromJson<CS.ActivityKeepAlive_Callback>(_str);
            SDKManager.inst.ClearPoint();
            if (_isChangLevel)
            {
                if (_back.data > 0)//具备执行条件时
                {
                    TempCampProp.Inst.SetMyRank(_back.data);
                }
            }
        }, () =>
        {
            DebugGame.LogError("活动心跳发送错误");
        }, false);
    }

    #region 活动-开服基金充值-wait
    //开服基金充值
    public void PostActivityPayRecharge(string _orderNum, string _payLoad, System.Action _ac)
    {
        CS.ActivityPayRecharge date = new CS.ActivityPayRecharge();
        date.interfaceTag = GetRequest(ErrorEnum.E00043);
        date.channel = GetChannel();
        date.orderNum = _orderNum.ToString();
        date.payData = _payLoad;
        date.sign = date.GetSign();
        string data = string.Empty;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.pay, HttpEnum.activity_pay, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            CS.ActivityPayRechargeCallback _back = JsonUtility.FromJson<CS.ActivityPayRechargeCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    TempcampShop.Inst.GiftBagSuccessfulPurchase(_back.data);
                    _ac?.Invoke();
                    KeepTimeCalculateRefresh();
                    break;
                default:
                    PostActivityPayRechargeFail(_orderNum, _payLoad, _ac, _back.code);
                    break;
            }
        }, () =>
        {
            PostActivityPayRechargeFail(_orderNum, _payLoad, _ac, 0);
        }, true);
    }

    private void PostActivityPayRechargeFail(string _orderNum, string _payLoad, Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostActivityPayRecharge(_orderNum, _payLoad, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00043.ToString() + "_" + _code, _code);
    }
    bool timer_PostActivity_receive = false;
    //领取活动奖励成功.开服基金领取
    public void PostActivity_receive(System.Action<int, int, List<TCardExtractCallbackDataTcardList>, List<TChipData>, int, List<TCardExtractCallbackDataTcardList>> _ac)//金钻数量，卡牌数量
    {
        if (timer_PostActivity_receive)
        {
            return;
        }
        timer_PostActivity_receive = true;
        ChipProp.Inst.InitAllChipTempCampBind();
        CS.Activity_receive date = new CS.Activity_receive();
        date.activityId = TempCampProp.Inst.ActivityId.ToString();
        date.interfaceTag = GetRequest(ErrorEnum.E00044);
        date.sign = date.GetSign();
        string _send = JsonUtility.ToJson(date);
        DebugGame.Log("活动心跳数据： " + _send + "    " + date.sign);
        DebugGame.Log(date.sign);
        HttpClient.Inst.Post(_send, HttpEnum.activity, HttpEnum.activity_receive, (_str) =>
        {
            timer_PostActivity_receive = false;
            CS.Activity_receive_Callback _back = JsonUtility.FromJson<CS.Activity_receive_Callback>(_str);
            DebugGame.Log("check PostActivity_receive Callback  " + _str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = (int)_back.data.diamond));
                    MapManagerProp.Inst.ControlMapAwardCoupon(PlayerProp.Inst.Coupon = _back.data.coupon);
                    #region 卡牌处理
                    List<TCardExtractCallbackDataTcardList> _cardTemp = new List<TCardExtractCallbackDataTcardList>();
                    for (int i = 0; i < _back.data.tcardList.Length; i++)
                    {
                        TCardExtractCallbackDataTcardList _temp = new TCardExtractCallbackDataTcardList();
                        _temp.id = _back.data.tcardList[i].id;
                        _temp.totalNum = _back.data.tcardList[i].totalNum;
                        _temp.currentNum = _back.data.tcardList[i].currentNum;
                        _temp.order = _back.data.tcardList[i].order;
                        _cardTemp.Add(_temp);
                    }
                    if (_cardTemp.Count > 0)
                    {
                        CardManage.Inst.ObtainCardDataDealWith_NoShow(_cardTemp.ToArray());
                    }
                    #endregion
                    #region 芯片处理
                    List<TChipData> _chipTemp = new List<TChipData>();
                    for (int i = 0; i < _back.data.tchipList.Length; i++)
                    {
                        TChipData _temp = new TChipData();
                        _temp.id = _back.data.tchipList[i].id;
                        _temp.upgrade = _back.data.tchipList[i].upgrade;
                        _temp.currentNum = _back.data.tchipList[i].currentNum;
                        _temp.totalNum = _back.data.tchipList[i].totalNum;
                        _chipTemp.Add(_temp);
                    }
                    if (_chipTemp.Count > 0)
                    {
                        ChipProp.Inst.Callback_ObtainChip_ShopAd_NoShow(_chipTemp);
                    }
                    #endregion
                    //处理排行榜卡牌数据
                    List<TCardExtractCallbackDataTcardList> _cardTemp2 = new List<TCardExtractCallbackDataTcardList>();
                    for (int i = 0; i < _back.data.rankTCardList.Length; i++)
                    {
                        TCardExtractCallbackDataTcardList _temp = new TCardExtractCallbackDataTcardList();
                        _temp.id = _back.data.rankTCardList[i].id;
                        _temp.totalNum = _back.data.rankTCardList[i].totalNum;
                        _temp.currentNum = _back.data.rankTCardList[i].currentNum;
                        _temp.order = _back.data.rankTCardList[i].order;
                        _cardTemp2.Add(_temp);
                    }
                    if (_cardTemp2.Count > 0)
                    {
                        CardManage.Inst.ObtainCardDataDealWith_NoShow(_cardTemp2.ToArray());
                    }


                    _ac?.Invoke(_back.data.receiveDiamond, _back.data.receiveCoupon, _cardTemp, _chipTemp, _back.data.rankDiamond, _cardTemp2);//钻石、艺术字、卡牌、芯片、排行榜钻石、排行榜卡牌
                    //处理好排行榜，不能重复
                    TempCampProp.Inst.TempCampInit(_back.data.infoDtoRes);
                    KeepTimeCalculateRefresh();
                    break;
                default:
                    if (_back.code == 500)
                    {
                        TempCampProp.Inst.Chanage_hasClaimed();
                        ShopManager.Inst.OpenPopUpUI();
                    }
                    break;
            }
        }, () =>
        {
            timer_PostActivity_receive = false;
            DebugGame.LogError("活动心跳发送错误");
        }, false);
    }

    private void PostActivity_receiveFail(System.Action<int, int, List<TCardExtractCallbackDataTcardList>, List<TChipData>, int, List<TCardExtractCallbackDataTcardList>> _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostActivity_receive(_ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00032.ToString() + "_" + _code, _code);
    }


    //请求活动下一期数据（每轮结束，用于在刷新新一轮数据）
    public void PostGetActivity_info_next(System.Action<UserActivityInfo> _ac)
    {
        CS.PlayerUserActivityInfoDto date = new CS.PlayerUserActivityInfoDto();
        date.activityId = TempCampProp.Inst.ActivityId.ToString();
        date.interfaceTag = GetRequest(ErrorEnum.E00048);
        date.levelNum = TempCampProp.Inst.LevelPass.ToString();
        date.sign = date.GetSign();
        string _send = JsonUtility.ToJson(date);
        DebugGame.Log("活动心跳数据： " + _send + "    " + date.sign);
        string data = string.Empty;
        HttpClient.Inst.Post(_send, HttpEnum.activity, HttpEnum.activity_info_next, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            CS.Callback_PostGetNext _back = JsonUtility.FromJson<CS.Callback_PostGetNext>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    //跳转活动上一期的界面
                    _ac?.Invoke(_back.data);
                    GlobalNotifier.Notify(EventProp.UITempcampEvent.Name, new EventProp.UITempcampEvent((int)EventProp.UITempcampEvent.AllTypeEnum.临时补丁刷新数据));//用于通知更新数据
                    GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent((int)EventProp.RefreshResEvent.AllTypeEnum.活动商店增加道具刷新));
                    break;
                default:
                    break;
            }
        }, () =>
        {
        }, true);
    }
    private void PostGetActivity_info_nextFail(System.Action<UserActivityInfo> _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostGetActivity_info_next(_ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00048.ToString() + "_" + _code, _code);
    }

    #region 活动-AD奖励领取
    //AD奖励领取
    public void PostActivityADRecharge(string _type, System.Action _ac)
    {
        CS.ActivityADRecharge date = new CS.ActivityADRecharge();
        date.interfaceTag = GetRequest(ErrorEnum.E00045);
        date.type = _type;
        date.sign = date.GetSign();
        string data = string.Empty;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.activity, HttpEnum.activity_ad, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            CS.ActivityADRechargeCallback _back = JsonUtility.FromJson<CS.ActivityADRechargeCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    TempcampShop.Inst.RefreshADData(_back.data, true);
                    _ac?.Invoke();
                    KeepTimeCalculateRefresh();
                    break;
                default:
                    PostActivityADRechargeFail(_type, _ac, _back.code);
                    break;
            }
        }, () =>
        {
            PostActivityADRechargeFail(_type, _ac, 0);
        }, true);
    }

    private void PostActivityADRechargeFail(string _type, Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostActivityADRecharge(_type, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00045.ToString() + "_" + _code, _code);
    }
    #endregion

    #endregion

    #region 活动 -> 排行榜信息-》Wait
    //排行榜信息
    public void PostActivityRankingList(int _activityID, System.Action _ac, bool _isShowError = true, bool _isEnd = false)
    {
        DebugGame.LogError("查询ID" + _activityID);
        CS.ActivityRankingList date = new CS.ActivityRankingList();
        date.interfaceTag = GetRequest(ErrorEnum.E00046);
        date.activityId = _activityID.ToString();
        if (!_isEnd)
        {
            date.levelNum = TempCampProp.Inst.Level.ToString();
        }
        date.sign = date.GetSign();
        string data = string.Empty;
        string _send = JsonUtility.ToJson(date);
        HttpClient.Inst.Post(_send, HttpEnum.activity, HttpEnum.ranking_list, (_str) =>
        {
            CS.ActivityRankingListCallback _back = JsonUtility.FromJson<CS.ActivityRankingListCallback>(_str);
            DebugGame.Log("PostActivityRankingList Callback  " + _str);
            switch (_back.code)
            {
                case 200:
                    CS.ActivityRankingListCallbackData _rankdata = JsonUtility.FromJson<CS.ActivityRankingListCallbackData>(_back.data);
                    UnityEngine.Debug.Log(_rankdata.rankInfo.level + "    " + _back.code);
                    SetRequestNull();
                    TempCampProp.Inst.SetRankMessage(_rankdata.rankInfo, _rankdata.rankList);
                    _ac?.Invoke();
                    break;
                default:
                    UIManager.Hide<UINet>();
                    if (_isShowError)
                    {
                        PostActivityRankingListFail(_activityID, _ac, _back.code);
                    }
                    break;
            }
        }, () =>
        {
            UIManager.Hide<UINet>();
            if (_isShowError)
            {
                PostActivityRankingListFail(_activityID, _ac, 0);
            }
        }, false);
    }
    public void PostActivityRankingListFail(int _activityID, System.Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostActivityRankingList(_activityID, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00046.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 活动-用户修改昵称
    //用户修改昵称
    public void PostActivityUpdateNickname(string _nickName, System.Action _ac)
    {
        CS.ActivityUpdateNickname date = new CS.ActivityUpdateNickname();
        date.interfaceTag = GetRequest(ErrorEnum.E00047);
        date.nickName = _nickName;
        date.sign = date.GetSign();
        string data = string.Empty;
        string _send = JsonUtility.ToJson(date);
        HttpClient.Inst.Post(_send, HttpEnum.activity, HttpEnum.update_nickname, (_str) =>
        {
            CS.ActivityUpdateNicknameCallback _back = JsonUtility.FromJson<CS.ActivityUpdateNicknameCallback>(_str);
            DebugGame.Log("PostActivityUpdateNickname Callback  " + _str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    TempCampProp.Inst.myRankMessage.name = _back.data.nickName;
                    HeadProp.Inst.GetFreeChangeNameCount(_back.data.count);
                    _ac?.Invoke();
                    MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = (int)_back.data.remainDiamond));
                    break;
                default:
                    PostActivityUpdateNicknameFail(_nickName, _ac, _back.code);
                    break;
            }
        }, () =>
        {
            PostActivityUpdateNicknameFail(_nickName, _ac, 0);
        }, false);
    }
    public void PostActivityUpdateNicknameFail(string _nickName, System.Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostActivityUpdateNickname(_nickName, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00047.ToString() + "_" + _code, _code);
    }
    #endregion
    #region 扣除钻石-招募AI员工-修改状态
    public void GetEmployAI(System.Action _ac)
    {
        CS.GetEmployAI date = new CS.GetEmployAI();
        date.interfaceTag = GetRequest(ErrorEnum.E00050);
        date.sign = date.GetSign();
        string data = string.Empty;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.task, HttpEnum.enlist_npc, (_str) =>
        {
            DebugGame.Log("钻石招募员工 :   " + _str);
            CS.EmployAIData _back = JsonUtility.FromJson<CS.EmployAIData>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    GlobalNotifier.Notify(EventProp.UIEmployEvent.Name, new EventProp.UIEmployEvent((int)EventProp.UIEmployEvent.AllTypeEnum.招募AI员工));
                    MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = (int)_back.data));
                    break;
                default:
                    GetEmployAI(_ac, 0);
                    break;
            }
        }, () =>
        {
            GetEmployAI(_ac, 0);
        }, true);
    }

    private void GetEmployAI(System.Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            GetEmployAI(_ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00050.ToString() + "_" + _code, _code);
    }
    #endregion
    #region 迎接危险-关卡领取

    //迎接危险关卡领取
    public void DailyCustomsClearance(int _level)
    {
        CS.DailyCustomsClearance date = new CS.DailyCustomsClearance();
        date.deId = _level.ToString();
        date.interfaceTag = GetRequest(ErrorEnum.E00051);
        date.sign = date.GetSign();
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.daily_exploration, HttpEnum.reward, (_str) =>
        {
            DebugGame.Log("日常通关:  " + _str);
            CS.DailyCustomsClearanceReceive _back = JsonUtility.FromJson<CS.DailyCustomsClearanceReceive>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    InstancePortProp.Inst.DailyCustomsDataHandle(_back.data);

                    break;
                default:
                    DailyCustomsClearanceFail(0, _level);
                    DebugGame.LogError(_back.code + "有误！！！");
                    break;
            }
        }, () =>
        {
            DailyCustomsClearanceFail(0, _level);
        }, true);

    }
    private void DailyCustomsClearanceFail(int _code, int _level)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            DailyCustomsClearance(_level);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00051.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 成长基金领取
    //成长基金领取
    public void GetGrowthFundReward(int _gfId, int _receiveId)
    {
        CS.GrowthFundReward date = new CS.GrowthFundReward();
        date.gfId = _gfId.ToString();
        date.receiveId = _receiveId.ToString();
        date.interfaceTag = GetRequest(ErrorEnum.E00054);
        date.sign = date.GetSign();
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.pay, HttpEnum.growth_fund_reward, (_str) =>
        {
            DebugGame.Log("成长基金领取:  " + _str);
            CS.GrowthFundRewardReceive _back = JsonUtility.FromJson<CS.GrowthFundRewardReceive>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    GrowthFundProp.Inst.GetGrowthItemAward(_back.data);
                    break;
                default:
                    DebugGame.LogError(_back.message + "有误！！！");
                    break;
            }
        }, () =>
        {
            GetGrowthFundRewardFail(0);
        }, true);
    }

    private void GetGrowthFundRewardFail(int _code)
    {
        UIManager.Show<UINetError>(ErrorEnum.E00054.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 成长基金解锁
    //成长基金解锁
    public void UnlockGrowthFund(string _orderNum, string _payLoad, System.Action _ac = null)
    {
        CS.UnlockGrowthFund date = new CS.UnlockGrowthFund();
        date.interfaceTag = GetRequest(ErrorEnum.E00055);
        date.channel = GetChannel();
        date.orderNum = _orderNum.ToString();
        date.payData = _payLoad;
        date.sign = date.GetSign();
        string data = string.Empty;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.pay, HttpEnum.unlock_growth_fund, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            CS.UnlockGrowthFundCallback _back = JsonUtility.FromJson<CS.UnlockGrowthFundCallback>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    GrowthFundProp.Inst.AddShopID(_back.data);
                    break;
                default:
                    UnlockGrowthFundFail(_orderNum, _payLoad, _ac, _back.code);
                    break;
            }
        }, () =>
        {
            UnlockGrowthFundFail(_orderNum, _payLoad, _ac, 0);
        }, true);
    }

    private void UnlockGrowthFundFail(string _orderNum, string _payLoad, Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            UnlockGrowthFund(_orderNum, _payLoad, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00055.ToString() + "_" + _code, _code);
    }

    #endregion

    #region 钻石小猪激活
    //钻石小猪激活
    public void SuperPigActivation(int _shopId)
    {
        CS.SuperPigActivation date = new CS.SuperPigActivation();
        date.shopId = _shopId.ToString();
        date.interfaceTag = GetRequest(ErrorEnum.E00056);
        date.sign = date.GetSign();
        string data = string.Empty;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.pay, HttpEnum.super_pig_activation, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            CS.SuperPigActivationReceive _back = JsonUtility.FromJson<CS.SuperPigActivationReceive>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    DiamondPigProp.Inst.SuperPigActivationDataHandle(_back.data);
                    break;
                default:
                    SuperPigActivationFail(_shopId, 0);
                    break;
            }
        }, () =>
        {
            SuperPigActivationFail(_shopId, 0);
        }, true);
    }

    private void SuperPigActivationFail(int shopid, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            SuperPigActivation(shopid);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00056.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 钻石小猪购买
    //钻石小猪购买
    public void SuperPigBuy(string _orderNum, string _payLoad, System.Action _ac)
    {
        CS.SuperPigBuy date = new CS.SuperPigBuy();
        date.interfaceTag = GetRequest(ErrorEnum.E00056);
        date.channel = GetChannel();
        date.orderNum = _orderNum.ToString();
        date.payData = _payLoad;
        date.sign = date.GetSign();
        string data = string.Empty;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.pay, HttpEnum.super_pig_buy, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            CS.SuperPigBuyReceive _back = JsonUtility.FromJson<CS.SuperPigBuyReceive>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    DiamondPigProp.Inst.SuperPigBuyDataHandle(_back.data);
                    break;
                default:
                    SuperPigBuyFail(_orderNum, _payLoad, _ac, _back.code);
                    break;
            }
        }, () =>
        {
            SuperPigBuyFail(_orderNum, _payLoad, _ac, 0);
        }, true);
    }

    private void SuperPigBuyFail(string _orderNum, string _payLoad, Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            SuperPigBuy(_orderNum, _payLoad, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00056.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 贪吃蛇礼包类
    public void PostSnake_receive(int _id, System.Action<LevelGiftCard[], TChipData[]> _ac)
    {
        CS.PlayerUserPayGreedySnakeDto date = new CS.PlayerUserPayGreedySnakeDto();
        date.gsId = _id.ToString();
        date.interfaceTag = GetRequest(ErrorEnum.E00059);
        date.sign = date.GetSign();
        string _send = JsonUtility.ToJson(date);
        DebugGame.Log("活动心跳数据： " + _send + "    " + date.sign);
        DebugGame.Log(date.sign);
        HttpClient.Inst.Post(_send, HttpEnum.pay, HttpEnum.greedy_snake_receive, (_str) =>
        {
            CS.PostSnake_receive_Callback _back = JsonUtility.FromJson<CS.PostSnake_receive_Callback>(_str);
            DebugGame.Log("check PostSnake_receive Callback  " + _str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    ShopProp.Inst.SnakeProgress = _back.data.gsId;
                    MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = (int)_back.data.diamond));
                    MapManagerProp.Inst.ControlMapAwardCoupon(PlayerProp.Inst.Coupon = _back.data.coupon);
                    #region 卡牌处理
                    List<TCardExtractCallbackDataTcardList> _cardTemp = new List<TCardExtractCallbackDataTcardList>();
                    for (int i = 0; i < _back.data.tcardList.Length; i++)
                    {
                        TCardExtractCallbackDataTcardList _temp = new TCardExtractCallbackDataTcardList();
                        _temp.id = _back.data.tcardList[i].id;
                        _temp.totalNum = _back.data.tcardList[i].totalNum;
                        _temp.currentNum = _back.data.tcardList[i].currentNum;
                        _temp.order = _back.data.tcardList[i].order;
                        _cardTemp.Add(_temp);
                    }
                    if (_cardTemp.Count > 0)
                    {
                        CardManage.Inst.ObtainCardDataDealWith_NoShow(_cardTemp.ToArray());
                    }
                    #endregion
                    #region 芯片处理
                    List<TChipData> _chipTemp = new List<TChipData>();
                    for (int i = 0; i < _back.data.tchipList.Length; i++)
                    {
                        TChipData _temp = new TChipData();
                        _temp.id = _back.data.tchipList[i].id;
                        _temp.upgrade = _back.data.tchipList[i].upgrade;
                        _temp.currentNum = _back.data.tchipList[i].currentNum;
                        _temp.totalNum = _back.data.tchipList[i].totalNum;
                        _chipTemp.Add(_temp);
                    }
                    if (_chipTemp.Count > 0)
                    {
                        ChipProp.Inst.Callback_ObtainChip_ShopAd_NoShow(_chipTemp);
                    }
                    #endregion

                    _ac.Invoke(_back.data.tcardList, _back.data.tchipList);
                    break;
                default:
                    if (_back.code == 500)//数值错误
                    {
                        PostSnake_receiveFail(_id, _ac, _back.code);
                    }
                    break;
            }
        }, () =>
        {
            timer_PostActivity_receive = false;
            DebugGame.LogError("活动心跳发送错误");
        }, false);
    }

    private void PostSnake_receiveFail(int _id, System.Action<LevelGiftCard[], TChipData[]> _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostSnake_receive(_id, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00059.ToString() + "_" + _code, _code);
    }

    public void PostSnake_buy(string _orderNum, string _paydata, System.Action<LevelGiftCard[], TChipData[]> _ac)
    {
        CS.PlayerUserPayOrderNumDto date = new CS.PlayerUserPayOrderNumDto();
        date.interfaceTag = GetRequest(ErrorEnum.E00059);
        date.channel = GetChannel();
        date.orderNum = _orderNum;
        date.payData = _paydata;
        date.sign = date.GetSign();
        string _send = JsonUtility.ToJson(date);
        DebugGame.Log("活动心跳数据： " + _send + "    " + date.sign);
        DebugGame.Log(date.sign);
        HttpClient.Inst.Post(_send, HttpEnum.pay, HttpEnum.greedy_snake_buy, (_str) =>
        {
            CS.PostSnake_receive_Callback _back = JsonUtility.FromJson<CS.PostSnake_receive_Callback>(_str);
            DebugGame.Log("check PostSnake_receive Callback  " + _str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    ShopProp.Inst.SnakeProgress = _back.data.gsId;
                    MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = (int)_back.data.diamond));
                    MapManagerProp.Inst.ControlMapAwardCoupon(PlayerProp.Inst.Coupon = _back.data.coupon);
                    #region 卡牌处理
                    List<TCardExtractCallbackDataTcardList> _cardTemp = new List<TCardExtractCallbackDataTcardList>();
                    for (int i = 0; i < _back.data.tcardList.Length; i++)
                    {
                        TCardExtractCallbackDataTcardList _temp = new TCardExtractCallbackDataTcardList();
                        _temp.id = _back.data.tcardList[i].id;
                        _temp.totalNum = _back.data.tcardList[i].totalNum;
                        _temp.currentNum = _back.data.tcardList[i].currentNum;
                        _temp.order = _back.data.tcardList[i].order;
                        _cardTemp.Add(_temp);
                    }
                    if (_cardTemp.Count > 0)
                    {
                        CardManage.Inst.ObtainCardDataDealWith_NoShow(_cardTemp.ToArray());
                    }
                    #endregion
                    #region 芯片处理
                    List<TChipData> _chipTemp = new List<TChipData>();
                    for (int i = 0; i < _back.data.tchipList.Length; i++)
                    {
                        TChipData _temp = new TChipData();
                        _temp.id = _back.data.tchipList[i].id;
                        _temp.upgrade = _back.data.tchipList[i].upgrade;
                        _temp.currentNum = _back.data.tchipList[i].currentNum;
                        _temp.totalNum = _back.data.tchipList[i].totalNum;
                        _chipTemp.Add(_temp);
                    }
                    if (_chipTemp.Count > 0)
                    {
                        ChipProp.Inst.Callback_ObtainChip_ShopAd_NoShow(_chipTemp);
                    }
                    #endregion

                    _ac.Invoke(_back.data.tcardList, _back.data.tchipList);
                    break;
                default:
                    if (_back.code == 500)//数值错误
                    {
                        PostSnake_buyFail(_orderNum, _paydata, _ac, _back.code);
                    }
                    break;
            }
        }, () =>
        {
            timer_PostActivity_receive = false;
            DebugGame.LogError("活动心跳发送错误");
        }, false);
    }

    private void PostSnake_buyFail(string _orderNum, string _paydata, System.Action<LevelGiftCard[], TChipData[]> _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            PostSnake_buy(_orderNum, _paydata, _ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00060.ToString() + "_" + _code, _code);
    }

    #endregion

    #region 首充补偿
    //首充补偿
    public void FirstChargeReward(System.Action _ac)
    {
        CS.FirstChargeReward date = new CS.FirstChargeReward();
        date.interfaceTag = GetRequest(ErrorEnum.E00058);
        date.sign = date.GetSign();
        string data = string.Empty;
        HttpClient.Inst.Post(JsonUtility.ToJson(date), HttpEnum.pay, HttpEnum.first_reward, (_str) =>
        {
            DebugGame.Log("结束:  " + _str);
            CS.FirstChargeRewardReceive _back = JsonUtility.FromJson<CS.FirstChargeRewardReceive>(_str);
            switch (_back.code)
            {
                case 200:
                    SetRequestNull();
                    FirstRewardProp.Inst.Callback_GetFirstRewards(_back.data.tcardList);
                    PlayerProp.Inst.Coin = _back.data.diamond;
                    MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = (int)_back.data.diamond));
                    DebugGame.Log(JsonUtility.ToJson(_back));
                    _ac?.Invoke();
                    KeepTimeCalculateRefresh();
                    break;
                default:
                    FirstChargeRewardFail(_ac, 0);
                    break;
            }
        }, () =>
        {
            FirstChargeRewardFail(_ac, 0);
        }, true);
    }
    private void FirstChargeRewardFail(System.Action _ac, int _code)
    {
        UIMainProp.Inst.SetNetAction(() =>
        {
            FirstChargeReward(_ac);
        });
        UIManager.Show<UINetError>(ErrorEnum.E00058.ToString() + "_" + _code, _code);
    }
    #endregion

    #region 错误码
    public enum ErrorEnum
    {
        E00000 = 0,
        E00001 = 1,
        E00002 = 2,
        E00003 = 3,
        E00004 = 4,
        E00005 = 5,
        E00006 = 6,
        E00007 = 7,
        E00008 = 8,
        E00009 = 9,
        E00010 = 10,
        E00011 = 11,
        E00012 = 12,
        E00013 = 13,
        E00014 = 14,
        E00015 = 15,
        E00016 = 16,
        E00017 = 17,
        E00018 = 18,
        E00019 = 19,
        E00020 = 20,
        E00021 = 21,
        E00022 = 22,
        E00023 = 23,
        E00024 = 24,
        E00025 = 25,
        E00026 = 26,
        E00027 = 27,
        E00028 = 28,
        E00029 = 29,
        E00030 = 30,
        E00031 = 31,
        E00032 = 32,
        E00033 = 33,
        E00034 = 34,
        E00035 = 35,
        E00036 = 36,
        E00037 = 37,
        E00038 = 38,
        E00039 = 39,
        E00040 = 40,
        E00041 = 41,
        E00042 = 42,
        E00043 = 43,
        E00044 = 44,
        E00045 = 45,
        E00046 = 46,
        E00047 = 47,
        E00048 = 48,
        E00049 = 49,
        E00050 = 50,
        E00051 = 51,
        E00052 = 52,
        E00053 = 53,
        E00054 = 54,
        E00055 = 55,
        E00056 = 56,
        E00057 = 57,
        E00058 = 58,
        E00059 = 59,
        E00060 = 60,
        E00061 = 61,
        E00062 = 62,
        E00063 = 63,
    }
    #endregion
}
