/*
 * Declares the request and response payloads exchanged with a game server for card draws, science
 * upgrades, payments, login and keep-alive, time-box chips, the shop, tasks, seasonal activities
 * and gift packs. Request classes hold string fields, a sign field and a GetSign method. GetSign
 * copies a fixed set of those fields into a fresh Dictionary<string,string> and returns whatever
 * the shared HttpClient.Inst.GetSign produces for it. GetSign reads the fields when it is called,
 * so its result reflects only values set before that call. Most response classes share a code,
 * message and data shape, with data pointing to a feature-specific class, an array, a bare int or
 * a string. BuildTaskData is the one class that parses strings, turning a string-typed build-queue
 * record or its typed reply into a typed model.
 */
using System;
using System.Collections.Generic;

namespace CS
{
	//获取卡抽观看次数
	[Serializable]
	public class GetTCardAD
	{
		/// <summary>
		/// interfaceTag is the only key this request signs. The sign field is never added to the
		/// dictionary, so an earlier sign value never feeds into a new signature.
		/// </summary>
		public string interfaceTag;
		public string sign;

		/// <summary>
		/// Builds a new one-entry dictionary on each call and hands it to the shared
		/// HttpClient.Inst instance. A null interfaceTag is still added as an entry, because
		/// Dictionary&lt;string,string&gt; accepts null values.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("interfaceTag", interfaceTag);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class TCardAD
	{
		/// <summary>
		/// Most reply classes here repeat this code, message and data trio. Here data is a
		/// TCardADData holding the remaining counters and the per-slot draw list.
		/// </summary>
		public int code;
		public string message;
		public TCardADData data;
	}
	[Serializable]
	public class TCardADData
	{
		public int remainDiamond;
		public int remainNum;
		public int remainTime;
		/// <summary>
		/// Each element carries an id and order, plus currentNum and totalNum as a pair of counts.
		/// The same element type returns as BuyShopGoodsitemDate.ttds after a shop purchase.
		/// </summary>
		public TCardTadList[] tadList;
	}
	[Serializable]
	public class TCardTadList
	{
		public int id;
		public int order;
		public int currentNum;
		public int totalNum;
		//抽卡类型(AD:免费、PAY:付费)
		public string type;
		/// <summary>
		/// typeId is a string, although id and order are ints, so comparing it with numeric ids
		/// needs a conversion.
		/// </summary>
		public string typeId;
	}

	//TCard抽卡
	[Serializable]
	public class TCardExtract
	{
		/// <summary>
		/// interfaceTag and shopId are both signed. shopId travels as a string, even where replies
		/// report shop ids as ints.
		/// </summary>
		public string interfaceTag;
		//商品id
		public string shopId;
		//签名
		public string sign;

		/// <summary>
		/// Signs interfaceTag and shopId together. If either is changed after this call, the
		/// earlier result no longer matches them until GetSign is called again.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("interfaceTag", interfaceTag);
			data.Add("shopId", shopId);

			return HttpClient.Inst.GetSign(data);
		}
	}
	[Serializable]
	public class TCardExtractCallback
	{
		public int code;
		public TCardExtractCallbackData data;
		public string message;
	}
	[Serializable]
	public class TCardExtractCallbackData
	{
		/// <summary>
		/// Has the same name as UserInfoData.extractNum, the draw record in the login snapshot.
		/// </summary>
		public int extractNum;
		public int remainCoupon;
		public int remainDiamond;
		/// <summary>
		/// Reuses TCardExtractCallbackDataTcardList, the id, order, currentNum and totalNum card
		/// shape. The conversion, checkpoint, seven-day and activity replies in this file also
		/// reference it.
		/// </summary>
		public TCardExtractCallbackDataTcardList[] tcardList;
	}

	[Serializable]
	public class TCardExtractCallbackDataTcardList
	{
		/// <summary>
		/// id
		/// </summary>
		public int id;
		/// <summary>
		/// 卡牌顺序
		/// </summary>
		public int order;
		/// <summary>
		/// 已获得碎片
		/// </summary>
		public int currentNum;
		/// <summary>
		/// 合成需求碎片
		/// </summary>
		public int totalNum;
	}

	//tcard升阶
	[Serializable]
	public class TCardUpOrder
	{
		/// <summary>
		/// tcardId is sent as a string here, while TCardUpOrderData returns tcardId as an int.
		/// </summary>
		public string interfaceTag;
		//tcard卡Id
		public string tcardId;
		//签名
		public string sign;

		/// <summary>
		/// Follows the same two-key pattern as TCardExtract.GetSign, with tcardId in place of
		/// shopId.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("interfaceTag", interfaceTag);
			data.Add("tcardId", tcardId);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class TCardUpOrderCallback
	{
		public int code;
		public TCardUpOrderData data;
		public string message;
	}

	[Serializable]
	public class TCardUpOrderData
	{
		/// <summary>
		/// Numeric echo of the card named in the request. Convert one side before comparing it with
		/// TCardUpOrder.tcardId.
		/// </summary>
		public int tcardId;
		public int order;
		/// <summary>
		/// beforeTotalNum and remainTotalNum arrive together, so the change can be computed from
		/// the pair. For example, 30 before and 10 remaining gives a difference of 20.
		/// </summary>
		public int remainTotalNum;
		public int beforeTotalNum;
	}

	[Serializable]
	public class TCardConversionlist
	{
		/// <summary>
		/// 接口标记
		/// </summary>
		public string interfaceTag;
		/// <summary>
		/// 兑换的TCard列表
		/// </summary>
		public CardConversion[] tcardList;
		/// <summary>
		/// 签名
		/// </summary>
		public string sign;

		/// <summary>
		/// Only interfaceTag goes into the signature. The tcardList array is sent with the request
		/// but is not added to the dictionary, so the signing input is the same whatever the list
		/// holds.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("interfaceTag", interfaceTag);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class TCardConversionCallback
	{
		//状态码
		public int code;
		/// <summary>
		/// Holds the updated exchange count plus two card arrays: tcardExchanges in the shared card
		/// shape, and tcardRemains with per-card remainder counts.
		/// </summary>
		public TCardConversionData data;
		//返回文案
		public string message;
	}

	[Serializable]
	public class TCardConversionData
	{
		/// <summary>
		/// 已兑换次数
		/// </summary>
		public int cardExchangeNum;
		public TCardExtractCallbackDataTcardList[] tcardExchanges;
		/// <summary>
		/// Uses TcardRemain, with a lowercase c. It is a different class from TCardRemain below,
		/// which has totalNum in place of remainder; the two names differ only in letter case.
		/// </summary>
		public TcardRemain[] tcardRemains;
	}
	[Serializable]
	public class TcardRemain
	{
		public int id;
		public int order;
		public int remainder;
	}

	[Serializable]
	public class TCardRemain
	{
		public int id;
		/// <summary>
		/// 卡牌顺序
		/// </summary>
		public int order;
		/// <summary>
		/// 总数量
		/// </summary>
		public int totalNum;
	}
	/// <summary>
	/// One element of TCardConversionlist.tcardList, pairing the card id with the amount to
	/// consume.
	/// </summary>
	[Serializable]
	public class CardConversion
	{
		/// <summary>
		/// 兑换数量
		/// </summary>
		public int consumeNum;
		/// <summary>
		/// theCard._id
		/// </summary>
		public int tcardId;
	}
	//得到英雄
	[Serializable]
	public class TCardListCallback
	{
		public int code;
		/// <summary>
		/// Uses the same element type as UserInfoData.scardData, so the hero list from this reply
		/// and the one in the login snapshot have the same shape.
		/// </summary>
		public TCardHero[] data;
		public string message;
	}
	//英雄丛林
	[Serializable]
	public class STMuseumInit
	{
		public int code;
		public string message;
		/// <summary>
		/// Holds level and unlockScienceSkillBar. The same class is embedded in
		/// UserInfoData.scienceDtoRes, so this reply and the login snapshot describe the science
		/// state the same way.
		/// </summary>
		public STMuseumInitDate data;
	}
	[Serializable]
	public class STMuseumInitDate
	{
		public int level;
		public int unlockScienceSkillBar;
	}

	[Serializable]
	public class ScienceMoney
	{
		public int countDown;
		public int level;
		public int product;
		public int totalNum;
	}

	[Serializable]
	public class ScienceList
	{
		public int id;
		public int level;
	}

	[Serializable]
	public class ScienceCoolingList
	{
		public int id;
		/// <summary>
		/// position is the slot number that STThreeUp sends as a string and STThreeUpDate returns
		/// as an int.
		/// </summary>
		public int position;
		public int remainTime;
	}

	[Serializable]
	public class ReceiveSTPoint
	{
		public int code;
		public string message;
		/// <summary>
		/// data holds money and remainTime as ints.
		/// </summary>
		public ReceiveSTPointDate data;
	}

	[Serializable]
	public class ReceiveSTPointDate
	{
		public int money;
		public int remainTime;
	}

	[Serializable]
	public class ScienceTechnologyTypeOneUp
	{
		public int code;
		public string message;
		/// <summary>
		/// data reports the new level together with the diamond balance.
		/// </summary>
		public STTypeOneUp data;
	}

	[Serializable]
	public class STTypeOneUp
	{
		public int level;
		public int remainDiamond;
	}

	[Serializable]
	public class STOneUp
	{
		/// <summary>
		/// id is the only signed key. It is a string here, while STOneUpDate returns id as an int.
		/// </summary>
		public string id;
		public string sign;

		/// <summary>
		/// One-key signature over id.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("id", id);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class STOneUpReceive
	{
		public int code;
		public STOneUpDate data;
		public string message;
	}

	[Serializable]
	public class STOneUpDate
	{
		public int id;
		public int level;
		/// <summary>
		/// remainMoney comes back as an int, next to the id and level echoed from the request.
		/// </summary>
		public int remainMoney;
	}

	[Serializable]
	public class ZombieMoneyDto
	{
		/// <summary>
		/// zombieMoney is sent as a string, and ZombieMoneyDtoReceive answers with a bare int in
		/// data.
		/// </summary>
		public string zombieMoney;
		public string sign;

		/// <summary>
		/// Signs only zombieMoney, so two requests with the same amount give GetSign the same
		/// input.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("zombieMoney", zombieMoney);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class ZombieMoneyDtoReceive
	{
		public int code;
		/// <summary>
		/// data is a bare int, not a nested object.
		/// </summary>
		public int data;
		public string message;
	}

	[Serializable]
	public class UpLevelDto
	{
		/// <summary>
		/// Both id and zombieMoney are signed. Like every other request field here they are
		/// strings, so numbers must be formatted before they are assigned.
		/// </summary>
		public string id;
		public string zombieMoney;
		public string sign;

		/// <summary>
		/// Adds id first and then zombieMoney. Both keys are always present, even when a value is
		/// null.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("id", id);
			data.Add("zombieMoney", zombieMoney);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class UpLevelDtoReceive
	{
		public int code;
		public UpLevelDtoDate data;
		public string message;
	}

	[Serializable]
	public class UpLevelDtoDate
	{
		public int id;
		public int level;
		/// <summary>
		/// The int counterpart of the zombieMoney string sent in UpLevelDto.
		/// </summary>
		public int remainZombieMoney;
	}

	[Serializable]
	public class STThreeUp
	{
		/// <summary>
		/// id and position are signed together, and position is the same slot index reported in
		/// ScienceCoolingList.
		/// </summary>
		public string id;
		public string position;
		public string sign;

		/// <summary>
		/// Two-key signature over id and position.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("id", id);
			data.Add("position", position);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class STThreeUpReceive
	{
		public int code;
		public STThreeUpDate data;
		public string message;
	}

	[Serializable]
	public class STThreeUpDate
	{
		public int id;
		public int level;
		public int remainTime;
		/// <summary>
		/// position echoes the slot from the request as an int, alongside the new level and
		/// remainTime.
		/// </summary>
		public int position;
	}

	[Serializable]
	public class UnlockSkillBar
	{
		public int code;
		public string message;
		public UnlockSkillBarData data;
	}

	[Serializable]
	public class UnlockSkillBarData
	{
		/// <summary>
		/// unlockNum and remainDiamond come back together after a skill-bar unlock.
		/// </summary>
		public int unlockNum;
		public int remainDiamond;
	}

	[Serializable]
	public class PreZombieMoney
	{
		/// <summary>
		/// Same fields and signing as ZombieMoneyDto; only the class name differs. Equal
		/// zombieMoney values therefore give GetSign identical input from either class.
		/// </summary>
		public string zombieMoney;
		public string sign;

		/// <summary>
		/// One-key signature over zombieMoney.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("zombieMoney", zombieMoney);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class PreZombieMoneyReceive
	{
		public int code;
		/// <summary>
		/// data is a bare int.
		/// </summary>
		public int data;
		public string message;
	}

	[Serializable]
	public class STTwoUnlock
	{
		public int code;
		public string message;
		/// <summary>
		/// data is a bare int.
		/// </summary>
		public int data;
	}

	public class ScienceUnlock
	{
		public int code;
		public string message;
		/// <summary>
		/// data is declared as object, so this class does not map its contents to any specific
		/// type.
		/// </summary>
		public object data;
	}
	#region 支付接口

	//下单
	[Serializable]
	public class PayRecharge
	{
		//接口标记
		public string interfaceTag;
		//'SIGN' 或渠道标记
		public string channel;
		//channel为SIGN时需要传：psx202306020941525566
		public string orderNum;
		//channel为SIGN时需要传：固定字段
		public string payData;
		//签名
		public string sign;

		/// <summary>
		/// Always adds all four keys (channel, interfaceTag, orderNum and payData), including when
		/// channel is not SIGN and orderNum or payData are empty or null. The signing input
		/// therefore has four entries in every case.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("channel", channel);
			data.Add("interfaceTag", interfaceTag);
			data.Add("orderNum", orderNum);
			data.Add("payData", payData);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class PayRechargeCallback
	{
		public int code;
		public string message;
		/// <summary>
		/// data is a bare int.
		/// </summary>
		public int data;
	}





	/// <summary> 获取订单号 </summary>
	[Serializable]
	public class OrderNum
	{
		//接口标记
		public string interfaceTag;
		//商品ID
		public string shopId;
		//Android or ios
		public string system;
		//签名
		public string sign;

		/// <summary>
		/// system is part of the signature, so the same shopId requested from two platforms
		/// produces different signing input.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("interfaceTag", interfaceTag);
			data.Add("shopId", shopId);
			data.Add("system", system);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class OrderNumCallback
	{
		public int code;
		public string message;
		/// <summary>
		/// data is a string, the same type as the orderNum field that the purchase requests in this
		/// file send.
		/// </summary>
		public string data;
	}
	#endregion

	#region 月卡
	[Serializable]
	public class OpeningMonthlyCard//月卡购买实体
	{
		public string channel;
		public string interfaceTag;
		public string orderNum;
		public string payData;
		public string sign;
		/// <summary>
		/// Uses the same four keys as PayRecharge.GetSign. OpeningMonthlyCard, PayRecharge,
		/// PayLevelGift, ActivityPayRecharge, UnlockGrowthFund, SuperPigBuy,
		/// PlayerUserPayOrderNumDto and PayNewPlayerGift all sign exactly channel, interfaceTag,
		/// orderNum and payData.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("channel", channel);
			data.Add("interfaceTag", interfaceTag);
			data.Add("orderNum", orderNum);
			data.Add("payData", payData);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class PayMonthlyCardCallback//月卡购买返回实体
	{
		public int code;
		public string message;
		/// <summary>
		/// data returns diamond, remainDay and shopId as ints.
		/// </summary>
		public PayMonthlyCardCallbackDate data;
	}

	[Serializable]
	public class PayMonthlyCardCallbackDate
	{
		public int diamond;
		/// <summary>
		/// Same name as PayMonthlyCard.remainDay in the login snapshot's payment data.
		/// </summary>
		public int remainDay;
		public int shopId;
	}


	[Serializable]
	public class GetMonthlyCardReward
	{
		public string interfaceTag;
		public string shopId;
		public string sign;
		/// <summary>
		/// shopId is signed, so requests for different shopId values produce different signing
		/// input.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("interfaceTag", interfaceTag);
			data.Add("shopId", shopId);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class GetMonthlyCardRewardCallback
	{
		public int code;
		public string message;
		/// <summary>
		/// data returns remainDiamond together with the shopId the reward belongs to.
		/// </summary>
		public GetMonthlyCardRewardCallbackDate data;
	}

	[Serializable]
	public class GetMonthlyCardRewardCallbackDate
	{
		public int remainDiamond;
		public int shopId;
	}
	#endregion

	#region 用户玩家数据接口

	[Serializable]
	public class UserInfoAddguideSend
	{
		/// <summary>
		/// guide is the only field and the only signed key.
		/// </summary>
		public string guide;
		public string sign;
		/// <summary>
		/// One-key signature over guide.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("guide", guide);
			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class UserInfoAddguide
	{
		public int code;
		public string message;
		/// <summary>
		/// data is a string.
		/// </summary>
		public string data;
	}

	#region 账号绑定
	[Serializable]
	public class UserAccountBanding
	{
		//userId
		public string userId;
		//签名
		public string sign;

		/// <summary>
		/// One-key signature over userId.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("userId", userId);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class UserAccountBandingCallback
	{
		//状态标记(200:成功)
		public int code;

		/// <summary>
		/// This reply declares only code and data.
		/// </summary>
		public UserAccountBandingCallbackData data;
	}
	[Serializable]
	public class UserAccountBandingCallbackData
	{
		/// <summary>
		/// All six fields are strings, including numeric-looking ones such as diamond and money.
		/// The same class is reused as UserLoginData.userInfo.
		/// </summary>
		public string campPeoNum;
		public string checkpoint;
		public string diamond;
		public string facilityId;
		public string increase;
		public string money;
	}
	#endregion

	#region 账号注销
	[Serializable]
	public class CancellationCallback
	{
		public int code;
		public string message;
		/// <summary>
		/// data is a bare int.
		/// </summary>
		public int data;
	}
	#endregion

	#region 用户登录接口
	/// <summary>
	/// This request class has no sign field and no GetSign method.
	/// </summary>
	[Serializable]
	public class UserLoginSend
	{
		//账号
		public string account;
		//平台渠道
		public string channel;
		//设备UUID
		public string facilityId;
		//已退出账号的设备ID
		public string facilityIdDel;
		//游戏用户ID
		public string userId;
		//游戏版本号
		public string version;
	}

	[Serializable]
	public class UserLogin
	{
		//状态标记
		public int code;
		//返回文案
		public string message;

		/// <summary>
		/// data carries the token fields, the player summary and a sign string.
		/// </summary>
		public UserLoginData data;
	}
	[Serializable]
	public class UserLoginData
	{
		//token有效期（毫秒）
		public string expiration;
		//token头部，Bearer
		public string tokenHead;
		//登录唯一验证，客户端需上传服务器接口鉴定是否合法
		public string token;

		/// <summary>
		/// Reuses UserAccountBandingCallbackData, so login and account binding deliver the same
		/// string-typed player summary.
		/// </summary>
		public UserAccountBandingCallbackData userInfo;

		//签名
		public string sign;
	}
	#endregion

	#region 用户保活接口
	[Serializable]
	public class UserKeepAlive
	{
		//卡册数据
		public string cardData;
		//关卡挂机
		public string checkpointAuto;
		//游戏关卡ID
		public string checkpointId;
		//时光碎片
		public string chipDate;
		//firstTime,mapTime,blanketBlockUse之一，游戏上传，其余为空（首次登录firstTime，离线时长mapTime，滑铁卢大炮blanketBlockUse）
		public string flag;
		//金币
		public string gold;
		//提升百分比
		public string increase;
		//低保数据
		public string lowData;
		//地图数据
		public string mapDate;
		//点位数据
		public string pointData;
		//资源标记数据
		public string resinMark;
		//科技树数据
		public string scienceDate;
		//新手引导
		public string guideData;
		//签名
		public string sign;

		/// <summary>
		/// Adds all thirteen content fields, from cardData through guideData, as keys. An unset
		/// field therefore contributes a null value instead of being left out. A field added to the
		/// class but not added here stays outside the signature.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("cardData", cardData);
			data.Add("checkpointAuto", checkpointAuto);
			data.Add("checkpointId", checkpointId);
			data.Add("chipDate", chipDate);
			data.Add("flag", flag);
			data.Add("gold", gold);
			data.Add("increase", increase);
			data.Add("lowData", lowData);
			data.Add("mapDate", mapDate);
			data.Add("pointData", pointData);
			data.Add("resinMark", resinMark);
			data.Add("scienceDate", scienceDate);
			data.Add("guideData", guideData);


			return HttpClient.Inst.GetSign(data);
		}
	}
	#endregion

	#region 时间接口
	[Serializable]
	public class ServerTimeCallback
	{
		//状态标记(200:成功)
		public int code;
		//返回文案
		public string message;

		/// <summary>
		/// ServerTimeData carries the current time and the remaining day and week time.
		/// </summary>
		public ServerTimeData data;
	}
	/// <summary>
	/// Shares currentTime, todayRemainTime and weekRemainTime with SysRes. These fields are ints,
	/// while other timestamps in this file, such as weekEndTimeStamp and createSevenDay, are longs.
	/// </summary>
	[Serializable]
	public class ServerTimeData
	{
		//服务器返回当前时间戳
		public int currentTime;
		//今天剩余时间
		public int todayRemainTime;
		//本周剩余时间
		public int weekRemainTime;
	}
	#endregion

	#region 刷新数据
	//登录刷新数据
	[Serializable]
	public class UserInfoSend
	{
		//版本
		public string abVersion;
		//获取数据标记
		public string infoTag;
		//点位数据
		public string pointData;
		//签名
		public string sign;

		/// <summary>
		/// Signs abVersion, infoTag and pointData; all three keys are added even when a value is
		/// null.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("abVersion", abVersion);
			data.Add("infoTag", infoTag);
			data.Add("pointData", pointData);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class UserInfo
	{
		public int code;
		public string message;

		/// <summary>
		/// data is the full UserInfoData player snapshot.
		/// </summary>
		public UserInfoData data;
	}
	/// <summary>
	/// 用户数据返回实体
	/// </summary>
	[Serializable]
	public class UserInfoData
	{
		/// <summary>
		/// 账号
		/// </summary>
		public string account;
		/// <summary>
		/// 账号是否绑定true 已绑定 false 未绑定
		/// </summary>
		public bool accountBanding;
		/// <summary>
		/// 赛季活动
		/// </summary>
		public UserActivityInfo activityInfo;
		/// <summary>
		/// 看广告获取碎片
		/// </summary>
		public UserInfoAd ad;
		/// <summary>
		/// 卡册
		/// </summary>
		public string cardData;
		/// <summary>
		/// 关卡挂机
		/// </summary>
		public string checkpointAuto;
		/// <summary>
		/// 关卡点位
		/// </summary>
		public int checkpointId;
		/// <summary>
		/// 时光碎片
		/// </summary>
		public string chipDate;
		/// <summary>
		/// 礼券
		/// </summary>
		public int coupon;
		/// <summary>
		/// 七日任务活动开启时间
		/// </summary>
		public long createSevenDay;
		/// <summary>
		/// 玩家创建时间
		/// </summary>
		public string createTime;
		/// <summary>
		/// 当日0点时间戳
		/// </summary>
		public long currentDawnSevenDay;
		/// <summary>
		/// 每日探索数据
		/// </summary>
		public DailyExplorationRes dailyExplorationRes;
		/// <summary>
		/// 钻石
		/// </summary>
		public int diamond;
		/// <summary>
		/// 注册时间---判断7天回归活动
		/// </summary>
		public long firstTime;
		/// <summary>
		/// 金币
		/// </summary>
		public string gold;
		/// <summary>
		/// 新手引导
		/// </summary>
		public string guide;
		/// <summary>
		/// guideData sits beside guide; UserKeepAlive uploads a field of the same name.
		/// </summary>
		public string guideData;
		/// <summary>
		/// isDelete is a string, not a bool.
		/// </summary>
		public string isDelete;
		/// <summary>
		/// 低保
		/// </summary>
		public string lowData;
		/// <summary>
		/// 地图解锁数据
		/// </summary>
		public string mapData;
		/// <summary>
		/// 离线时间---判断7天回归活动
		/// </summary>
		public long mapTime;
		/// <summary>
		/// 付费广告
		/// </summary>
		public PayADData payAD;
		/// <summary>
		/// 充值数据
		/// </summary>
		public PayInfoRes payInfoRes;
		/// <summary>
		/// 玩家ID
		/// </summary>
		public int playerId;
		/// <summary>
		/// 资源标记
		/// </summary>
		public string resinMark;
		/// <summary>
		/// TCard中间类
		/// </summary>
		public TCardHero[] scardData;
		/// <summary>
		/// tcard兑换次数
		/// </summary>
		public int cardExchangeNum;
		/// <summary>
		/// 时光碎片中间类
		/// </summary>
		public TChipData[] schipData;
		/// <summary>
		/// snapShot
		/// </summary>
		public string snapShot;
		/// <summary>
		/// updateTime is a string, while firstTime, mapTime and createSevenDay are longs.
		/// </summary>
		public string updateTime;
		/// <summary>
		/// Has the same name as the scienceDate field that UserKeepAlive signs and sends.
		/// </summary>
		public string scienceDate;
		/// <summary>
		/// 七日任务天数
		/// </summary>
		public int[] sevenDaysIds;

		/// <summary>
		/// scienceDtoRes reuses STMuseumInitDate and shopListDtoRes reuses ShopListDate. The login
		/// snapshot therefore carries the same shapes as the science-init and shop-list replies.
		/// </summary>
		public STMuseumInitDate scienceDtoRes;
		public ShopListDate shopListDtoRes;
		/// <summary>
		/// taskBuilderDto.builderTasks arrives as string-typed BuildTaskData_str records.
		/// BuildTaskData's first constructor turns each one into typed values.
		/// </summary>
		public TaskBuilderDto taskBuilderDto;
		/// <summary>
		/// Gives the server clock and the remaining day and week times alongside the snapshot.
		/// </summary>
		public SysRes sysRes;

		//抽卡记录
		public int extractNum;
	}

	[Serializable]
	public class UserActivityInfo
	{
		/// <summary>
		/// Both the running and the following activity windows are described. activityId,
		/// activityStartTime and activityEndTime cover the current one, and the fields ending in
		/// Next cover the next; all are ints.
		/// </summary>
		public int activityId;
		public int activityEndTime;
		public int activityStartTime;
		public int activityIdNext;
		public int activityStartTimeNext;
		public int activityEndTimeNext;
		/// <summary>
		/// 活动地图数据
		/// </summary>
		public string mapData;
		/// <summary>
		/// 当前段位经验
		/// </summary>
		public int num;
		/// <summary>
		/// 玩家自定义昵称
		/// </summary>
		public string nickname;
		/// <summary>
		/// 商店购买的商品ID(同TCard.ID)
		/// </summary>
		public int[] shopIds;
		/// <summary>
		/// 更新昵称次数
		/// </summary>
		public int upNickNameCount;
		/// <summary>
		/// 是否vip
		/// </summary>
		public bool vipB;
		/// <summary>
		/// Reuses ActivityADData, the same class returned by ActivityADRechargeCallback.
		/// </summary>
		public ActivityADData adDtoRes;
	}

	[Serializable]
	public class UserInfoAd
	{
		//看视频已经获得碎片数量
		public int remainNum;
		/// <summary>
		/// remainTime sits next to remainNum; both are ints.
		/// </summary>
		public int remainTime;
	}
	[Serializable]
	public class TCardHero
	{
		/// <summary>
		/// TCardHero holds remainder, while TCardExtractCallbackDataTcardList holds currentNum and
		/// totalNum. The login list and the draw replies therefore express card progress with
		/// different fields.
		/// </summary>
		public int id;
		//卡牌顺序
		public int order;
		//已获得碎片
		public int remainder;
	}
	[Serializable]
	public class PayInfoRes
	{
		//首次支付 0 未支付  1 已支付
		public int firstPay;
		//玩家已购买购买商品（TheCard.ID）
		public int[] levelSet;

		/// <summary>
		/// Holds one entry per monthly card, each with remainDay, rewardB and shopId.
		/// </summary>
		public PayMonthlyCard[] payMonthlyCard;

		/// <summary>
		/// 贪吃蛇大礼包
		/// </summary>
		public PlayerUserGreedySnakeGift greedySnakeGift;

		/// <summary>
		/// 新手大礼包
		/// </summary>
		public PlayerUserNewPlayerGift newPlayerGift;

		/// <summary>
		/// 成长基金
		/// </summary>
		public GrowthFunds growthFunds;

		/// <summary>
		/// 超级猪
		/// </summary>
		public SupperPig supperPig;
	}
	/// <summary>
	/// Embedded in PayInfoRes.greedySnakeGift.
	/// </summary>
	[Serializable]
	public class PlayerUserGreedySnakeGift
	{
		/// <summary>
		/// 已领取的贪吃蛇ID
		/// </summary>
		public int greedySnakeId;
		/// <summary>
		/// 活动开始时间
		/// </summary>
		public long greedySnakeStartTime;
		/// <summary>
		/// 活動剩餘時間
		/// </summary>
		public int gsRemainTime;
	}

	/// <summary>
	/// Also serves as the data class of PostStartNewPlayerGiftCallback.
	/// </summary>
	[Serializable]
	public class PlayerUserNewPlayerGift
	{
		/// <summary>
		/// 玩家当前购买的最大值
		/// </summary>
		public int maxShopId;
		/// <summary>
		/// 新手大礼包剩余时间
		/// </summary>
		public int remainTime;
		/// <summary>
		/// 当前购买新手大礼包物品
		/// </summary>
		public int shopId;
	}

	/// <summary>
	/// receiveIds holds strings, while GrowthFundRewardData.receiveId is an int, so matching them
	/// needs a conversion.
	/// </summary>
	[Serializable]
	public class GrowthFunds
	{
		/// <summary>
		/// 购买的商品Id
		/// </summary>
		public int[] shopIds;
		/// <summary>
		/// 领取的奖励ID
		/// </summary>
		public string[] receiveIds;
		/// <summary>
		/// 成长基金最低保证的钻石数量 -1 未解锁
		/// </summary>
		public int totalGFDiamond;
	}

	/// <summary>
	/// Shares remainTime, shopId and spB with SuperPigBuyData, which adds diamond and oldShopId.
	/// </summary>
	[Serializable]
	public class SupperPig
	{
		/// <summary>
		/// 剩余时间(秒)
		/// </summary>
		public int remainTime;
		/// <summary>
		/// 当前购买的商品
		/// </summary>
		public int shopId;
		/// <summary>
		/// 购买超级猪
		/// </summary>
		public bool spB;
	}

	/// <summary>
	/// Referenced in this file only as the element type of PayInfoRes.payMonthlyCard.
	/// </summary>
	[Serializable]
	public class PayMonthlyCard
	{
		public int remainDay;
		public bool rewardB;
		public int shopId;
	}

	/// <summary>
	/// Server clock block embedded in UserInfoData.sysRes. weekEndTimeStamp is a long, because its
	/// field comment gives milliseconds.
	/// </summary>
	[Serializable]
	public class SysRes
	{
		/// <summary>
		/// 服务器时间戳
		/// </summary>
		public int currentTime;
		/// <summary>
		/// 今天是否在线超过一天
		/// </summary>
		public bool switchDayB;
		/// <summary>
		/// 今日剩余时常
		/// </summary>
		public int todayRemainTime;
		/// <summary>
		/// 本周剩余时长
		/// </summary>
		public int weekRemainTime;
		/// <summary>
		/// 次周周一0点时间戳 ，单位毫秒
		/// </summary>
		public long weekEndTimeStamp;
	}

	/// <summary>
	/// deCount and deId have the same names as the first two fields of DailyCustomsClearanceData.
	/// </summary>
	[Serializable]
	public class DailyExplorationRes
	{
		/// <summary>
		/// 今日探索次数
		/// </summary>
		public int deCount;
		/// <summary>
		/// 选择的奖励ID
		/// </summary>
		public int deId;
	}

	//二次刷新数据
	[Serializable]
	public class UserInfoSendTwo
	{
		/// <summary>
		/// interfaceTag is the only signed key.
		/// </summary>
		public string interfaceTag;
		public string sign;

		/// <summary>
		/// Same one-key pattern as GetTCardAD.GetSign.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("interfaceTag", interfaceTag);

			return HttpClient.Inst.GetSign(data);
		}
	}
	#endregion

	#region 时光碎片
	//获取时光盒数据
	[Serializable]
	public class TChipGenericData
	{
		//时光箱类型 gold:金币,diamond:钻石
		public string boxType;
		//当前星级
		public string point;
		//时光盒类型(时光i盒Ⅰ Ⅱ Ⅲ)
		public string type;
		/// <summary>
		/// boxType, point and type are strings here, but the matching fields in TBoxData are ints.
		/// </summary>
		public string sign;
		public string interfaceTag;

		/// <summary>
		/// Signs boxType, point, type and interfaceTag, adding interfaceTag last.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("boxType", boxType);
			data.Add("point", point);
			data.Add("type", type);
			data.Add("interfaceTag", interfaceTag);

			return HttpClient.Inst.GetSign(data);
		}
	}
	[Serializable]
	public class TChipGenericDataCallback
	{
		public int code;
		public string message;
		/// <summary>
		/// data is a single TBoxData for the requested box.
		/// </summary>
		public TBoxData data;
	}

	[Serializable]
	public class TBoxListDataCallback
	{
		public int code;
		public string message;
		/// <summary>
		/// Carries the same TBoxData shape as an array, one element per box.
		/// </summary>
		public TBoxData[] data;
	}

	[Serializable]
	public class TBoxData
	{
		/// <summary>
		/// 时光箱类型 gold:金币 diamond:钻石
		/// </summary>
		public int boxType;
		/// <summary>
		/// 当前星级
		/// </summary>
		public int point;
		/// <summary>
		///  时光盒类型(时光i盒Ⅰ Ⅱ Ⅲ)
		/// </summary>
		public int type;
		/// <summary>
		/// 剩余冷却时间
		/// </summary>
		public int coolingTime;
		/// <summary>
		/// 时光盒开启状态 1:开启中 0:冷却中 2:可以领取
		/// </summary>
		public int status;
		/// <summary>
		/// A reply-side sign string that travels with the box data, next to the int fields.
		/// </summary>
		public string sign;
		/// <summary>
		/// Diamond balance returned together with the box state.
		/// </summary>
		public int remainDiamond;
	}

	//开启时光盒
	[Serializable]
	public class TChipExtract
	{
		//商品id
		public string shopId;
		public string sign;
		public string interfaceTag;

		/// <summary>
		/// Signs shopId and then interfaceTag.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("shopId", shopId);
			data.Add("interfaceTag", interfaceTag);

			return HttpClient.Inst.GetSign(data);
		}
	}
	//tchip升级
	[Serializable]
	public class TChipUp
	{
		//tchip ID
		public string tchipId;
		public string sign;
		public string interfaceTag;

		/// <summary>
		/// Signs tchipId and interfaceTag.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("tchipId", tchipId);
			data.Add("interfaceTag", interfaceTag);

			return HttpClient.Inst.GetSign(data);
		}
	}
	//绑定时光碎片
	[Serializable]
	public class TChipBindMsg
	{
		//被替换的TchipID
		public string prevTchipId;
		//绑定的tchipId
		public string tchipId;
		//绑定房间内贪吃蛇部位
		public string towerIndex;
		//被绑定房间
		public string towerRoomId;
		public string sign;
		public string interfaceTag;

		/// <summary>
		/// All five fields are signed. prevTchipId is added even when nothing is being replaced, so
		/// an empty or null value still occupies its key.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("prevTchipId", prevTchipId);
			data.Add("tchipId", tchipId);
			data.Add("towerIndex", towerIndex);
			data.Add("towerRoomId", towerRoomId);
			data.Add("interfaceTag", interfaceTag);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class TChipBindMsgCallback
	{
		public int code;
		/// <summary>
		/// data echoes the four binding values from TChipBindMsg as ints.
		/// </summary>
		public TChipBindMsgCallbackData data;
		public string message;
	}

	[Serializable]
	public class TChipBindMsgCallbackData
	{
		/// <summary>
		/// 被替换的TchipID
		/// </summary>
		public int prevTchipId;
		/// <summary>
		/// 绑定的tchipId
		/// </summary>
		public int tchipId;
		/// <summary>
		/// 被绑定房间
		/// </summary>
		public int towerRoomId;
		/// <summary>
		/// 绑定房间内贪吃蛇部位
		/// </summary>
		public int towerIndex;
	}

	//返回数据
	[Serializable]
	public class TChipUpCallback
	{
		//状态标记
		public int code;
		//返回文案
		public string message;
		//升级的数据
		public TChipData data;
	}
	//开启时光盒返回
	[Serializable]
	public class TChipExtractCallback
	{
		public int code;
		public string message;
		/// <summary>
		/// data returns the diamond balances and the list of chips produced.
		/// </summary>
		public TChipExtractCallbackData data;
	}

	[Serializable]
	public class TChipExtractCallbackData
	{
		public int remainDiamond;
		/// <summary>
		/// produceDiamond is returned next to remainDiamond.
		/// </summary>
		public int produceDiamond;
		/// <summary>
		/// Uses the same TChipData element type as TChipListCallback.data and
		/// UserInfoData.schipData.
		/// </summary>
		public TChipData[] tchipList;
	}

	//刷新时光碎片列表
	[Serializable]
	public class TChipListCallback
	{
		public int code;
		public string message;
		/// <summary>
		/// The full chip list as TChipData elements.
		/// </summary>
		public TChipData[] data;
	}
	[Serializable]
	public class TChipData
	{
		public int id;
		public int currentNum;
		public int totalNum;
		public int upgrade;
		/// <summary>
		/// towerRoomId and towerIndex hold the same binding location that TChipBindMsg sends as
		/// strings.
		/// </summary>
		public int towerRoomId;
		public int towerIndex;
		/// <summary>
		/// 营地备用，贪吃蛇头部175，尾部176
		/// </summary>
		public int tempcamptowerIndex;
	}
	#endregion

	#region 货币充值
	[Serializable]
	public class PurchaseGameCurrency
	{
		//接口标记
		public string interfaceTag;
		//货币类型 gold：金币
		public string tmType;
		//签名
		public string sign;

		/// <summary>
		/// Signs interfaceTag and tmType.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("interfaceTag", interfaceTag);
			data.Add("tmType", tmType);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class PurchaseGameCurrencyCallback
	{
		public int code;
		public string message;
		/// <summary>
		/// data returns the diamond balance and echoes tmType as a string.
		/// </summary>
		public PurchaseGameCurrencyData data;
	}

	[Serializable]
	public class PurchaseGameCurrencyData
	{
		//钻石剩余值
		public int remainDiamond;
		//购买的钻石
		public string tmType;
	}
	#endregion

	#region 通行证
	[Serializable]
	public class PayLevelGift
	{
		//接口标记
		public string interfaceTag;
		/// <summary>
		///  sign,payData为空
		/// </summary>
		public string channel;
		//订单号
		public string orderNum;
		//支付数据 psx202306020941525566
		public string payData;
		//签名
		public string sign;

		/// <summary>
		/// Uses the same four-key signing as the other purchase requests. channel, orderNum and
		/// payData are signed even when the field comments say they are empty.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("channel", channel);
			data.Add("interfaceTag", interfaceTag);
			data.Add("orderNum", orderNum);
			data.Add("payData", payData);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class PayLevelGiftCallback
	{
		/// <summary>
		/// 状态标记
		/// </summary>
		public int code;
		public string message;

		/// <summary>
		/// data returns the new coupon and diamond totals, the shopId and the cards granted.
		/// </summary>
		public PayLevelGiftCallData data;
	}

	[Serializable]
	public class PayLevelGiftCallData
	{
		//当前礼券总量
		public int coupon;
		//当前钻石总量
		public int diamond;
		//购买的shopId
		public int shopId;
		//领取的TCard列表
		public LevelGiftCard[] tcardList;
	}

	[Serializable]
	public class LevelGiftCard
	{
		//是否已领取  是:false  否:true
		public bool cardB;
		/// <summary>
		/// LevelGiftCard adds cardB to the shared card shape. TCard_Activity declares the same five
		/// fields under another name.
		/// </summary>
		public int currentNum;
		public int id;
		public int order;
		public int totalNum;
	}
	#endregion

	#region 商店
	[Serializable]
	public class ShopList
	{
		/// <summary>
		/// 状态标记
		/// </summary>
		public int code;
		public string message;

		/// <summary>
		/// data holds the refresh counter, the cooldown and the shop slots.
		/// </summary>
		public ShopListDate data;
	}
	[Serializable]
	public class ShopListDate
	{
		//当前剩余刷新次数
		public int remainRefresh;
		//剩余冷却时间（秒）
		public int remainCooling;

		/// <summary>
		/// One element per shop slot, each with its own list of goods.
		/// </summary>
		public listDtoRes[] shopListDtos;
	}
	[Serializable]
	public class listDtoRes
	{
		/// <summary>
		/// itemId is what BuyShopGoodsitem sends back, as a string, to buy this slot.
		/// </summary>
		public int itemId;
		//商店格子位置
		public int itemIndex;
		//商品分类（1：钻石 2：金币）
		public int itemType;
		//商品数据
		public ShopGood[] shopGoods;
		//状态（0:还未刷新出来，1：已经刷新完成）
		public int status;
	}

	[Serializable]
	public class ShopGood
	{
		//商品ID
		public int goodsId;
		//物品类型:（gold金币，diamond钻石，tcard卡,tchip时光碎片）
		public string goodsType;
		//滴钻石的时候表示时长（小时），其他类型表示数量
		public int num;
		//价格（小于0表示免费领取）
		public int price;
	}
	//刷新返回数据
	[Serializable]
	public class RefreshItem
	{
		public int code;
		public string message;
		/// <summary>
		/// RefreshItemDate repeats ShopListDate's fields and adds remainDiamond.
		/// </summary>
		public RefreshItemDate data;
	}

	[Serializable]
	public class RefreshItemDate
	{
		public int remainRefresh;
		public int remainCooling;
		public int remainDiamond;
		public listDtoRes[] shopListDtos;
	}
	//购买商品
	[Serializable]
	public class BuyShopGoodsitem
	{
		public string itemId;
		public string sign;

		/// <summary>
		/// Signs only itemId.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("itemId", itemId);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class BuyShopGoodsitemReceive
	{
		public int code;
		public string message;

		/// <summary>
		/// data echoes the slot and reports remaining diamonds and chip counts.
		/// </summary>
		public BuyShopGoodsitemDate data;
	}

	[Serializable]
	public class BuyShopGoodsitemDate
	{
		//格子ID
		public int itemId;
		//商店格子位置
		public int itemIndex;
		//剩余钻石
		public int remainDiamond;
		//购买碎片后剩余碎片量
		public TCardTadList[] ttds;
	}
	#endregion

	#region 付费广告
	[Serializable]
	public class GetPayAD
	{
		public string interfaceTag;
		public string sign;

		/// <summary>
		/// One-key signature over interfaceTag.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("interfaceTag", interfaceTag);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class PayAD
	{
		public int code;
		public string message;

		/// <summary>
		/// PayADData is also embedded in UserInfoData.payAD, so this reply and the login snapshot
		/// use the same shape.
		/// </summary>
		public PayADData data;
	}
	[Serializable]
	public class PayADData
	{
		public int diamond;
		public int num;
		public int remainTime;
	}
	#endregion

	#region 建造队列
	/// <summary>
	/// String form of a build-queue entry. It is signed on upload and is also the element type of
	/// TaskBuilderDto.builderTasks in the login snapshot.
	/// </summary>
	[Serializable]
	public class BuildTaskData_str
	{
		//建造开始时间
		public string buildStartRealTime;
		//建造的目标
		public string buildTargetId;
		//是否需要人
		public string needPeople;
		//工期时长，默认：180
		public string duration;

		public string sign;
		public string interfaceTag;

		/// <summary>
		/// Signs the four build fields and then interfaceTag. duration is added before needPeople,
		/// which differs from the order of the field declarations.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("buildStartRealTime", buildStartRealTime);
			data.Add("buildTargetId", buildTargetId);
			data.Add("duration", duration);
			data.Add("needPeople", needPeople);

			data.Add("interfaceTag", interfaceTag);

			return HttpClient.Inst.GetSign(data);
		}
	}

	/// <summary>
	/// Typed build-queue entry. It is constructed either from the string record or from the server
	/// reply, and each constructor applies the same needPeople rule.
	/// </summary>
	public class BuildTaskData
	{
		//建造开始时间
		public long buildStartRealTime;
		//建造的目标
		public int buildTargetId;
		//是否需要人 false:不需要  true:需要
		public bool needPeople;
		//工期时长，默认：180
		public float duration;

		/// <summary>
		/// Parses each string field separately, mapping null or empty text to 0 or false. A null
		/// _Str argument throws NullReferenceException on its first access.
		/// </summary>
		public BuildTaskData(BuildTaskData_str _Str)
		{
			// For example "12345" becomes 12345L. Non-numeric text throws FormatException, and a
			// value outside the long range throws OverflowException.
			buildStartRealTime = string.IsNullOrEmpty(_Str.buildStartRealTime) ? 0 : long.Parse(_Str.buildStartRealTime);
			// Same empty-to-zero rule for an int. For example "7" becomes 7, and text beyond the
			// int range throws OverflowException.
			buildTargetId = string.IsNullOrEmpty(_Str.buildTargetId) ? 0 : int.Parse(_Str.buildTargetId);
			// Only the exact string "1" gives true; "0", "true", " 1", null and "" all give false.
			needPeople = !string.IsNullOrEmpty(_Str.needPeople) && _Str.needPeople == "1";
			// float.Parse reads the text with the current culture's number format; for example
			// "180" becomes 180f.
			duration = string.IsNullOrEmpty(_Str.duration) ? 0 : float.Parse(_Str.duration);
			// Runs on every construction and writes the parsed flag and whether the raw string was
			// empty through the error log channel.
			DebugGame.LogError("check BuildTaskData  " + needPeople + " : " + string.IsNullOrEmpty(_Str.needPeople));
		}

		/// <summary>
		/// Copies the already-typed reply fields. The int duration widens implicitly to float, and
		/// remainDiamond is not carried over.
		/// </summary>
		public BuildTaskData(BuildTaskDataCallback_Data _Str)
		{
			buildStartRealTime = _Str.buildStartRealTime;
			buildTargetId = _Str.buildTargetId;
			// Applies the same exact-"1" rule as the string constructor, because needPeople is
			// still a string in the reply.
			needPeople = !string.IsNullOrEmpty(_Str.needPeople) && _Str.needPeople == "1";
			duration = _Str.duration;
		}

		/// <summary>
		/// Leaves every field at its default: 0, 0, false and 0f.
		/// </summary>
		public BuildTaskData()
		{
		}
	}

	[Serializable]
	public class BuildTaskDataCallback
	{
		public int code;
		public string message;

		/// <summary>
		/// data carries the typed build entry plus the remaining diamonds.
		/// </summary>
		public BuildTaskDataCallback_Data data;
	}
	[Serializable]
	public class BuildTaskDataCallback_Data
	{
		/// <summary>
		/// 建造开始时间
		/// </summary>
		public long buildStartRealTime;
		/// <summary>
		/// 建造的目标
		/// </summary>
		public int buildTargetId;
		/// <summary>
		/// 是否需要人
		/// </summary>
		public string needPeople;
		/// <summary>
		/// 工期时长，默认：180
		/// </summary>
		public int duration;
		/// <summary>
		/// 剩余钻石
		/// </summary>
		public int remainDiamond;
	}

	/// <summary>
	/// remainDiamond is a float here, while the other replies in this file use int for diamond
	/// counts.
	/// </summary>
	[Serializable]
	public class TaskBuilderDto
	{
		/// <summary>
		/// 剩余钻石
		/// </summary>
		public float remainDiamond;
		/// <summary>
		/// 建造队列
		/// </summary>
		public BuildTaskData_str[] builderTasks;
	}
	#endregion

	#region 任务
	#region 任务章节领取
	[Serializable]
	public class TaskTaskChapterReceiveSend
	{
		//章节ID
		public string id;
		//接口标记
		public string interfaceTag;
		//任务类型 task(章节任务)
		public string type;
		//签名
		public string sign;

		/// <summary>
		/// Signs id, interfaceTag and type; all three are strings.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("id", id);
			data.Add("interfaceTag", interfaceTag);
			data.Add("type", type);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class TaskTaskChapterReceiveCall
	{
		public int code;
		/// <summary>
		/// data returns the chapter id with the coupon and diamond totals.
		/// </summary>
		public TaskTaskChapterReceive data;
		public string message;
	}
	[Serializable]
	public class TaskTaskChapterReceive
	{
		//章节ID
		public int chapterId;
		//当前礼券数量
		public int coupon;
		//当前钻石数
		public int currentDiamond;
	}
	#endregion
	#endregion
	#region 关卡通关
	[Serializable]
	public class CheckpointCustomsClearance
	{
		//关卡ID
		public string checkPointId;
		public string interfaceTag;
		public string sign;

		/// <summary>
		/// Signs checkPointId and interfaceTag.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("checkPointId", checkPointId);
			data.Add("interfaceTag", interfaceTag);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class CheckpointCustomsClearanceReceive
	{
		public int code;
		public CheckpointCustomsClearanceData data;
		public string message;
	}
	[Serializable]
	public class CheckpointCustomsClearanceData
	{
		//奖励钻石
		public int awardDiamond;
		//当前金币
		public int gold;
		//当前钻石
		public int remainDiamond;
		//当前礼券
		public int remainCoupon;
		//传奇点位奖励礼券
		public int awardCoupon;
		/// <summary>
		/// A single card in the shared card shape, not an array as in most other rewards.
		/// </summary>
		public TCardExtractCallbackDataTcardList tcard;
	}
	#endregion

	#region 探索次数购买
	[Serializable]
	public class NumberExplorationPurchases
	{
		//状态标记
		public int code;
		//返回文案
		public string message;

		/// <summary>
		/// data is a bare int.
		/// </summary>
		public int data;
	}
	#endregion

	#region 贪吃蛇道具相关
	[Serializable]
	public class Props_CountPropDto
	{
		//当前金币
		public string gold;
		//穿上id
		public string id;
		//签名
		public string sign;
		//状态
		public string state;

		/// <summary>
		/// Signs gold, id and state.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("gold", gold);
			data.Add("id", id);
			data.Add("state", state);

			return HttpClient.Inst.GetSign(data);
		}

	}
	[Serializable]
	public class Props_EffectPropDto
	{
		public string gold;
		public string id;
		//签名
		public string sign;

		/// <summary>
		/// Signs gold and id.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("gold", gold);
			data.Add("id", id);

			return HttpClient.Inst.GetSign(data);
		}
	}
	[Serializable]
	public class Props_UpdatePropsDto
	{
		public string gold;//金币
		public List<Props_Prop> propList;//道具列表
		public string sign;//签名

		/// <summary>
		/// Only gold is signed; propList is sent without being added to the dictionary.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("gold", gold);

			return HttpClient.Inst.GetSign(data);
		}
	}
	[Serializable]
	public class Props_Prop
	{
		public int id;
		public int num;
		/// <summary>
		/// Copies both arguments into the fields. No parameterless constructor is declared
		/// alongside it.
		/// </summary>
		public Props_Prop(int _id, int _num)
		{
			id = _id;
			num = _num;
		}
	}
	[Serializable]
	public class Props_Callback
	{
		public int code;
		/// <summary>
		/// data bundles the consume, merge and prop lists with the diamond balance.
		/// </summary>
		public MergeConsumePropsDtoRes data;
		public string message;
	}
	[Serializable]
	public class MergeConsumePropsDtoRes
	{
		/// <summary>
		/// All three lists share the Props_Prop id-and-num pair.
		/// </summary>
		public List<Props_Prop> consumeList;
		public List<Props_Prop> mergeList;//出战道具列表
		public List<Props_Prop> propsList;//合并道具列表
		public int remainDiamond;
	}

	/// <summary>
	/// 回传数据
	/// </summary>
	[Serializable]
	public class Props_Callback2
	{
		public int code;
		/// <summary>
		/// Here the Props_Prop list is the data itself, not wrapped in MergeConsumePropsDtoRes.
		/// </summary>
		public List<Props_Prop> data;
		public string message;
	}
	#endregion

	#region 探索
	[Serializable]
	public class ExploreData
	{
		/// <summary>
		/// Its fields are PascalCase, unlike the camelCase fields elsewhere. It declares no code,
		/// message or sign.
		/// </summary>
		public int LayerNumber;//层数
		public int ExploreRestTime;//探索剩余次数
		public int ExploreRestAdTime;//剩余探索奖励次数
	}
	#endregion

	#region 随机事件
	[Serializable]
	public class RandomEventRewardDto
	{
		public string randomEventId;
		public string reqTime;
		public string sign;

		/// <summary>
		/// Signs randomEventId and reqTime, so two requests that differ only in reqTime produce
		/// different signing input.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("randomEventId", randomEventId);
			data.Add("reqTime", reqTime);

			return HttpClient.Inst.GetSign(data);
		}

	}

	public class RandomEventReward_Callback
	{
		public int code;
		/// <summary>
		/// data is a bare int.
		/// </summary>
		public int data;
		public string memessage;
	}
	#endregion

	#region 七日活动
	#region 七日活动任务激活
	[Serializable]
	public class TaskSevenDayTaskActivate
	{
		public int code;
		public TaskSevenDayTaskActivateData data;
		public string message;
	}
	[Serializable]
	public class TaskSevenDayTaskActivateData
	{
		/// <summary>
		/// Same names and long type as UserInfoData.createSevenDay and currentDawnSevenDay.
		/// </summary>
		public long createSevenDay;
		public long currentDawnSevenDay;
	}
	#endregion

	#region 七日活动任务领取
	[Serializable]
	public class TaskSeveneDayTaskReceiveSend
	{
		public string interfaceTag;
		public string sdId;
		///(sevenDay:七日任务，loginSevenDay:登录七日任务)
		public string type;
		public string sign;

		/// <summary>
		/// Signs interfaceTag, sdId and type.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("interfaceTag", interfaceTag);
			data.Add("sdId", sdId);
			data.Add("type", type);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class TaskSeveneDayTaskReceiveCall
	{
		public int code;
		public TaskSeveneDayTaskReceive data;
		public string message;
	}
	[Serializable]
	public class TaskSeveneDayTaskReceive
	{
		public int remainCoupon;
		public int remainDiamond;
		/// <summary>
		/// A single card in the shared card shape, returned next to the coupon and diamond
		/// balances.
		/// </summary>
		public TCardExtractCallbackDataTcardList tcard;
	}
	#endregion
	#endregion

	#region 每日或每周任务
	[Serializable]
	public class TaskDailyOrWeekTaskReceiveSend
	{
		public string interfaceTag;
		public string active;
		///(day:日任务，week:周任务)
		public string type;
		public string sign;

		/// <summary>
		/// Signs interfaceTag, active and type.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("interfaceTag", interfaceTag);
			data.Add("active", active);
			data.Add("type", type);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class TaskDailyOrWeekTaskReceiveCall
	{
		public int code;
		public TaskDailyOrWeekTaskReceive data;
		public string message;
	}
	[Serializable]
	public class TaskDailyOrWeekTaskReceive
	{
		public int active;
		public int remainDiamond;
		/// <summary>
		/// type is an int in the reply, while the request sends type as a string.
		/// </summary>
		public int type;
	}
	#endregion
	#endregion

	#region 繁荣度
	[Serializable]
	public class ProsperitySend
	{
		public string interfaceTag;
		public string pid;//繁荣度ID
		public string sign;
		/// <summary>
		/// Signs interfaceTag and pid.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("interfaceTag", interfaceTag);
			data.Add("pid", pid);
			return HttpClient.Inst.GetSign(data);
		}
	}
	public class ProsperityCallback
	{
		public int code;//状态码
		/// <summary>
		/// data is a bare int.
		/// </summary>
		public int data;//剩余钻石
		public string memessage;
	}
	#endregion
	#region 兑换
	public class ExchangeCouponDto
	{
		public string couponCode;//卡密
		public string sign;//签名
		/// <summary>
		/// Signs only couponCode.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("couponCode", couponCode);
			return HttpClient.Inst.GetSign(data);
		}
	}
	#endregion
	#region 赛季接口
	#region KeepAlive
	public class ActivityKeepAlive
	{
		public string activityId;
		public string interfaceTag;
		public string levelB;
		public string mapData;
		public string pointData;
		//签名
		public string sign;

		/// <summary>
		/// Signs all five content fields; sign is the only field left out.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("activityId", activityId);
			data.Add("interfaceTag", interfaceTag);
			data.Add("levelB", levelB);
			data.Add("mapData", mapData);
			data.Add("pointData", pointData);
			return HttpClient.Inst.GetSign(data);
		}
	}
	[Serializable]
	public class ActivityKeepAlive_Callback
	{
		public int code;
		public string message;
		/// <summary>
		/// data is a bare int.
		/// </summary>
		public int data;
	}
	#endregion
	#region 获取下单信息
	[Serializable]
	public class ActivityPayRecharge
	{
		public string interfaceTag;
		//'SIGN' 或渠道标记
		public string channel;
		//channel为SIGN时需要传：psx202306020941525566
		public string orderNum;
		//channel为SIGN时需要传：固定字段
		public string payData;
		//签名
		public string sign;

		/// <summary>
		/// Uses the same four-key signing as PayRecharge.GetSign.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("channel", channel);
			data.Add("interfaceTag", interfaceTag);
			data.Add("orderNum", orderNum);
			data.Add("payData", payData);

			return HttpClient.Inst.GetSign(data);
		}
	}
	[Serializable]
	public class ActivityPayRechargeCallback
	{
		public int code;
		public string message;
		/// <summary>
		/// data returns remainDiamond and shopId.
		/// </summary>
		public ActivityPayData data;
	}
	[Serializable]
	public class ActivityPayData
	{
		public int remainDiamond;
		public int shopId;
	}
	#endregion

	#region 领取活动奖励
	public class Activity_receive
	{
		public string activityId;
		public string interfaceTag;
		public string sign;

		/// <summary>
		/// Signs activityId and interfaceTag.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("activityId", activityId);
			data.Add("interfaceTag", interfaceTag);

			return HttpClient.Inst.GetSign(data);
		}
	}

	#region 查看用户最高
	public class PlayerUserActivityInfoDto
	{
		public string activityId;
		public string interfaceTag;
		public string levelNum;
		public string sign;

		/// <summary>
		/// Signs activityId, interfaceTag and levelNum, the same three keys that
		/// ActivityRankingList signs.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("activityId", activityId);
			data.Add("interfaceTag", interfaceTag);
			data.Add("levelNum", levelNum);

			return HttpClient.Inst.GetSign(data);
		}
	}
	#endregion
	#endregion

	#region 领取活动奖励返回值
	[Serializable]
	public class Activity_receive_Callback
	{
		public int code;
		public string message;
		/// <summary>
		/// data bundles the cards, chips, rank rewards, totals and an updated UserActivityInfo.
		/// </summary>
		public PlayerUserActivityReceiveDtoRes data;
	}
	[Serializable]
	public class PlayerUserActivityReceiveDtoRes
	{
		public string activityId;
		public int coupon;
		public int diamond;
		public TCardExtractCallbackDataTcardList[] tcardList;
		public TChipData[] tchipList;
		public TCardExtractCallbackDataTcardList[] rankTCardList;
		public int rankDiamond;
		/// <summary>
		/// The same UserActivityInfo class embedded in UserInfoData.activityInfo and returned by
		/// Callback_PostGetNext.
		/// </summary>
		public UserActivityInfo infoDtoRes;
		public int receiveCoupon;
		public int receiveDiamond;
	}
	[Serializable]
	public class TCard_Activity
	{
		public int id;
		public int order;
		public int currentNum;
		public int totalNum;
		public bool cardB;
	}
	[Serializable]
	public class Callback_PostGetNext
	{
		public int code;
		public string message;

		/// <summary>
		/// data is a whole UserActivityInfo, the same class as UserInfoData.activityInfo.
		/// </summary>
		public UserActivityInfo data;
	}
	#endregion
	#endregion

	#region （活动）观看广告刷新次数
	[Serializable]
	public class ActivityADRecharge
	{
		//接口标记
		public string interfaceTag;
		//签名
		public string sign;
		//类型 exp:段位经验,tchip：时光碎片
		public string type;

		/// <summary>
		/// Signs interfaceTag and type.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("interfaceTag", interfaceTag);
			data.Add("type", type);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class ActivityADRechargeCallback
	{
		public int code;
		public string message;
		public ActivityADData data;
	}
	[Serializable]
	public class ActivityADData
	{
		/// <summary>
		/// exp时:活动段位,tchip时:是付费广告或者免费广告
		/// </summary>
		public int count;
		/// <summary>
		/// 增加经验数
		/// </summary>
		public int num;
		/// <summary>
		/// 类型 exp:段位经验,tchip：时光碎片
		/// </summary>
		public string type;
		/// <summary>
		/// remainTime is returned next to count, num and type.
		/// </summary>
		public int remainTime;
		/// <summary>
		/// true成功 false失败
		/// </summary>
		public bool success;
	}
	#endregion

	#region 排行榜

	#region 获取玩家列表
	[Serializable]
	public class ActivityRankingList
	{
		public string interfaceTag;
		//签名
		public string sign;
		public string levelNum;
		public string activityId;

		/// <summary>
		/// Adds interfaceTag, activityId and levelNum, the same keys as PlayerUserActivityInfoDto
		/// but inserted in a different order.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("interfaceTag", interfaceTag);
			data.Add("activityId", activityId);
			data.Add("levelNum", levelNum);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class ActivityRankingListCallback
	{
		public int code;
		/// <summary>
		/// data is declared as a string, not as ActivityRankingListCallbackData. Reading it as that
		/// class needs a separate deserialization of the string.
		/// </summary>
		public string data;
	}
	[Serializable]
	public class ActivityRankingListCallbackData
	{
		/// <summary>
		/// rankInfo is one level and num pair, and rankList is an array of level, nikeName and head
		/// entries.
		/// </summary>
		public ActivityRankingListCallbackListData1 rankInfo;
		public ActivityRankingListCallbackListData2[] rankList;
	}

	[Serializable]
	public class ActivityRankingListCallbackListData1
	{
		public int level;
		public int num;
	}

	[Serializable]
	public class ActivityRankingListCallbackListData2
	{
		public int level;
		public string nikeName;
		/// <summary>
		/// head is an int.
		/// </summary>
		public int head;
	}
	#endregion

	#region 更新用户自定义昵称
	[Serializable]
	public class ActivityUpdateNickname
	{
		//渠道标记
		public string interfaceTag;
		//签名
		public string sign;
		public string nickName;

		/// <summary>
		/// Signs interfaceTag and nickName.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("interfaceTag", interfaceTag);
			data.Add("nickName", nickName);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class ActivityUpdateNicknameCallback
	{
		public int code;
		/// <summary>
		/// This reply declares only code and data.
		/// </summary>
		public ActivityUpdateNicknameCallbackData data;
	}
	[Serializable]
	public class ActivityUpdateNicknameCallbackData
	{
		public string nickName;
		public int remainDiamond;
		/// <summary>
		/// Returns the stored nickName with the diamond balance and a count.
		/// </summary>
		public int count;
	}
	#endregion
	#endregion

	#region 小助手-离线时长的时光碎片领取次数
	[Serializable]
	public class GetEmployAI
	{
		//接口标记
		public string interfaceTag;
		//签名
		public string sign;

		/// <summary>
		/// One-key signature over interfaceTag.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("interfaceTag", interfaceTag);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class EmployAIData
	{
		public int code;
		public string message;
		/// <summary>
		/// data is a bare int.
		/// </summary>
		public int data;
	}
	#endregion

	#region 每日探索
	[Serializable]
	public class DailyCustomsClearance
	{
		//每日探索道具ID
		public string deId;
		//接口标记
		public string interfaceTag;
		//签名
		public string sign;

		/// <summary>
		/// Signs deId and interfaceTag.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("deId", deId);
			data.Add("interfaceTag", interfaceTag);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class DailyCustomsClearanceReceive
	{
		public int code;
		public string message;

		/// <summary>
		/// data returns deCount, deId, the diamond total and remainTime.
		/// </summary>
		public DailyCustomsClearanceData data;
	}
	[Serializable]
	public class DailyCustomsClearanceData
	{
		//今日购买次数
		public int deCount;
		//每日探索ID
		public int deId;
		//当前钻石
		public int diamond;
		//为0本次探索结算发放，否则为本次领取的广告倍数
		public int remainTime;
	}
	#endregion

	#region 成长基金
	#region 领取成长基金奖励
	[Serializable]
	public class GrowthFundReward
	{
		//成长基金大等级ID
		public string gfId;
		//接口标记
		public string interfaceTag;
		//成长基金小等级ID
		public string receiveId;
		//签名
		public string sign;

		/// <summary>
		/// Signs gfId, interfaceTag and receiveId.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("gfId", gfId);
			data.Add("interfaceTag", interfaceTag);
			data.Add("receiveId", receiveId);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class GrowthFundRewardReceive
	{
		//状态码
		public int code;
		//返回文案
		public string message;
		//返回领取钻石和领取的大小ID
		public GrowthFundRewardData data;
	}
	[Serializable]
	public class GrowthFundRewardData
	{
		public int diamond;
		public int gfId;
		public int receiveId;
		/// <summary>
		/// Has the same name as GrowthFunds.totalGFDiamond in the login snapshot.
		/// </summary>
		public int totalGFDiamond;
	}
	#endregion

	#region 解锁成长基金
	[Serializable]
	public class UnlockGrowthFund
	{
		//接口标记
		public string interfaceTag;
		//渠道标记
		public string channel;
		//渠道商购买参数
		public string orderNum;
		//渠道支付数据
		public string payData;
		//签名
		public string sign;

		/// <summary>
		/// Uses the same four-key signing as the other purchase requests.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("channel", channel);
			data.Add("interfaceTag", interfaceTag);
			data.Add("orderNum", orderNum);
			data.Add("payData", payData);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class UnlockGrowthFundCallback
	{
		//状态码
		public int code;
		//返回文案
		public string message;
		//购买类型
		public int data;
	}
	#endregion
	#endregion

	#region 超级猪
	#region 超级猪活化
	[Serializable]
	public class SuperPigActivation
	{
		//接口标记
		public string interfaceTag;
		//支付类型
		public string shopId;
		//签名
		public string sign;

		/// <summary>
		/// Signs interfaceTag and shopId.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("interfaceTag", interfaceTag);
			data.Add("shopId", shopId);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class SuperPigActivationReceive
	{
		//状态码
		public int code;
		//返回文案
		public string message;
		//剩余时长，购买商品ID
		public SuperPigActivationData data;
	}
	[Serializable]
	public class SuperPigActivationData
	{
		/// <summary>
		/// remainTime and shopId match two of the fields in SupperPig.
		/// </summary>
		public int remainTime;
		public int shopId;
	}
	#endregion

	#region 购买超级猪
	[Serializable]
	public class SuperPigBuy
	{
		//接口标记
		public string interfaceTag;
		//'SIGN' 或渠道标记
		public string channel;
		//channel为SIGN时需要传：psx202306020941525566
		public string orderNum;
		//channel为SIGN时需要传：固定字段
		public string payData;
		//签名
		public string sign;

		/// <summary>
		/// Uses the same four-key signing as the other purchase requests.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("channel", channel);
			data.Add("interfaceTag", interfaceTag);
			data.Add("orderNum", orderNum);
			data.Add("payData", payData);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class SuperPigBuyReceive
	{
		//状态标记返回代码
		public int code;
		//返回文案
		public string message;
		/// <summary>
		/// data carries the diamond total, both shop ids, remainTime and the spB flag.
		/// </summary>
		public SuperPigBuyData data;
	}

	[Serializable]
	public class SuperPigBuyData
	{
		//钻石
		public int diamond;
		//前一个购买超级猪的ID
		public int oldShopId;
		//有效剩余时间（秒）
		public int remainTime;
		//当前超级猪ID
		public int shopId;
		//是否有超级猪标记（true：有、false：没有）
		public bool spB;
	}
	#endregion
	#endregion

	#region 贪吃蛇-购买（激活）贪吃蛇活动
	[Serializable]
	public class PlayerUserPayGreedySnakeDto
	{
		///gsId：貪吃蛇活動ID
		public string gsId;
		public string interfaceTag;
		///签名
		public string sign;

		/// <summary>
		/// Signs gsId and interfaceTag.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("gsId", gsId);
			data.Add("interfaceTag", interfaceTag);

			return HttpClient.Inst.GetSign(data);
		}
	}
	[Serializable]
	public class PlayerUserPayOrderNumDto
	{
		//channel：渠道標記
		public string channel;
		//interfaceTag：接口標記
		public string interfaceTag;
		//orderNum：訂單號(渠道訂單號)
		public string orderNum;
		//payData：支付數據
		public string payData;
		public string sign;

		/// <summary>
		/// Uses the same four-key signing as the other purchase requests.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("channel", channel);
			data.Add("interfaceTag", interfaceTag);
			data.Add("orderNum", orderNum);
			data.Add("payData", payData);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class PostSnake_receive_Callback
	{
		/// <summary>
		/// 状态标记返回代码
		/// </summary>
		public int code;
		/// <summary>
		/// data carries the coupon and diamond totals, gsId and the card and chip lists.
		/// </summary>
		public PlayerUserPayGreedySnakeDtoRes data;
		public string message;
	}
	[Serializable]
	public class PlayerUserPayGreedySnakeDtoRes
	{
		//当前礼券
		public int coupon;
		//当前钻石
		public int diamond;
		//gsID
		public int gsId;
		//当前TCard
		public LevelGiftCard[] tcardList;
		//当前时光碎片列表
		public TChipData[] tchipList;
	}
	#endregion

	#region 新手大礼包
	#region 购买新手大礼包
	[Serializable]
	public class PayNewPlayerGift
	{
		public string interfaceTag;
		//'SIGN' 或渠道标记
		public string channel;
		//channel为SIGN时需要传：psx202306020941525566
		public string orderNum;
		//channel为SIGN时需要传：固定字段 
		public string payData;
		public string sign;

		/// <summary>
		/// Uses the same four-key signing as the other purchase requests.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("channel", channel);
			data.Add("interfaceTag", interfaceTag);
			data.Add("orderNum", orderNum);
			data.Add("payData", payData);

			return HttpClient.Inst.GetSign(data);
		}
	}
	#endregion

	#region 启动新手礼包
	[Serializable]
	public class PostStartNewPlayerGift
	{
		public string interfaceTag;
		//shopId：商品ID
		public string shopId;
		public string sign;

		/// <summary>
		/// Signs shopId and then interfaceTag.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("shopId", shopId);
			data.Add("interfaceTag", interfaceTag);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class PostStartNewPlayerGiftCallback
	{
		public int code;
		public string message;
		/// <summary>
		/// Reuses PlayerUserNewPlayerGift, the class embedded in PayInfoRes.newPlayerGift.
		/// </summary>
		public PlayerUserNewPlayerGift data;
	}
	[Serializable]
	public class PayNewPlayerGiftCallback
	{
		public int code;
		public string message;//返回文案
		/// <summary>
		/// data carries the coupon and diamond totals, nextShopId, remainTime and the card list.
		/// </summary>
		public PayNewPlayerGiftCallData data;
	}

	[Serializable]
	public class PayNewPlayerGiftCallData
	{
		/// <summary>
		/// 当前礼券
		/// </summary>
		public int coupon;
		/// <summary>
		/// 当前钻石主体
		/// </summary>
		public int diamond;
		/// <summary>
		/// 下一个新手商品ShopId -1已购买完成
		/// </summary>
		public int nextShopId;
		/// <summary>
		/// 剩余时间
		/// </summary>
		public int remainTime;
		/// <summary>
		/// 增加的碎片列表
		/// </summary>
		public LevelGiftCard[] tcardList;
	}
	#endregion
	#endregion

	#region 首冲奖励
	#region 领取首冲奖励
	[Serializable]
	public class FirstChargeReward
	{
		public string interfaceTag;
		public string sign;

		/// <summary>
		/// One-key signature over interfaceTag.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("interfaceTag", interfaceTag);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class FirstChargeRewardReceive
	{
		//状态码
		public int code;
		//返回文案
		public string message;
		//增加的碎片列表
		public FirstChargeRewardData data;
	}
	[Serializable]
	public class FirstChargeRewardData
	{
		public int diamond;
		/// <summary>
		/// Uses the LevelGiftCard shape, the same element type as the gift-pack and level-gift
		/// replies.
		/// </summary>
		public LevelGiftCard[] tcardList;
	}
	#endregion
	#endregion

	#region 观看广告领取离线时长碎片的圆满度
	[Serializable]
	public class InstanceportAdBack
	{
		public string interfaceTag;
		public string sign;

		/// <summary>
		/// One-key signature over interfaceTag.
		/// </summary>
		public string GetSign()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("interfaceTag", interfaceTag);

			return HttpClient.Inst.GetSign(data);
		}
	}

	[Serializable]
	public class InstanceportAdBack_CallBack
	{
		public int code;
		/// <summary>
		/// data is a bare int.
		/// </summary>
		public int data;
		public string message;
	}
	#endregion
}
