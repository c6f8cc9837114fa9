/*
 * Drives the airdrop box screen: a row of box slots (three, judging by the tab_0 to tab_2 detail
 * tabs and the hard-coded refresh of slots 0 to 2) plus a shared detail panel that offers unlock,
 * diamond speed-up or ad speed-up. OnLoad wires every button once, and OnShow redraws each slot
 * from AirDropProp. Server requests go through DateHandle with callbacks on AirDropProp or
 * ChipProp. Refresh_Callback handles the UIAirdropEvent notifications, subscribed in OnAttach and
 * dropped in OnHide, by dispatching on a state code. Running countdowns are cached in countTimes
 * and rewritten on every fixed update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAirdrop : UIBase
{
	/// <summary>
	/// Slot index of the box currently shown in the detail panel. The detail buttons are shared by
	/// all tabs and take no argument, so Click_Unlock and both speed-up handlers read the slot from
	/// here.
	/// </summary>
	private int curDetailPos; 

	//******************父对象**********************
	private Transform main_boxes;
	private MultiText main_des;
	private Button main_getBtn;
	private Button main_chipBtn;
	private GameObject DetailTab;

	//******************基类**********************

	/// <summary>
	/// 界面本体显示层级
	/// </summary>
	public  override UILayer Layer
	{
		get { return UILayer.Back; }
	}
	/// <summary>
	/// 加载界面UI资源
	/// </summary>
	protected override void OnLoad()
	{
		#region 全局UI
		//返回
		transform.Find("Back").GetComponent<Button>().onClick.AddListener(delegate ()
		{
			UIManager.Hide<UIAirdrop>();
		});
		transform.Find("MainTab/Title/contentName").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3100);
		transform.Find("MainTab/Title/tipBtn").GetComponent<Button>().onClick.AddListener(delegate ()
		{
			Click_TipBtn();
		});
		DetailTab = transform.Find("DetailTab").gameObject;
			#endregion
		#region 主界面
		main_boxes = transform.Find("MainTab/Main/main/boxes");
		// The loop body copies i into _pos because a C# for-loop variable is shared across
		// iterations. Lambdas capturing i directly would all see the final value,
		// main_boxes.childCount, instead of their own slot.
		for (int i = 0; i < main_boxes.childCount; i++) {
			var temp = main_boxes.GetChild(i);
			int _pos = i;
			// The countdown view opens the detail panel in mode 1, which shows the speed-up
			// buttons, while the locked view opens it in mode 0, which shows the unlock button.
			temp.Find("boxCount").GetComponent<Button>().onClick.AddListener(delegate () {
				Refresh_DetailTab(_pos,1);
			});
			temp.Find("boxUnlock").GetComponent<Button>().onClick.AddListener(delegate () {
				Refresh_DetailTab(_pos,0);
			});
			temp.Find("boxObtain").GetComponent<Button>().onClick.AddListener(delegate () {
				Click_ObtainBtn(_pos);
			});
			temp.Find("boxObtain/tip").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3107);
			// Fills this slot's reward rows at load time. The call leaves the rows untouched when
			// the slot is empty.
			Refresh_DetailTabReward(_pos);
		}
		main_des = transform.Find("MainTab/Main/main/des/text").GetComponent<MultiText>();
		main_des.text = UIMainProp.Inst.GetLanguage(3115);
		main_getBtn = transform.Find("MainTab/Main/main/getBtn").GetComponent<Button>();
		main_getBtn.onClick.AddListener(delegate ()
		{
			Click_GetNewBoxBtn();
		});
		main_getBtn.transform.Find("bag/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(402);
		main_chipBtn = transform.Find("MainTab/Main/chipBtn").GetComponent<Button>();
		main_chipBtn.onClick.AddListener(delegate ()
		{
			Click_ChipBtn();
		});
		transform.Find("MainTab/Main/chipBtn/bag/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3116);
		#endregion
		#region 打开窗口
		// All three tabs bind the same three handlers, which tell the slots apart only through
		// curDetailPos.
		DetailTab.gameObject.SetActive(false);
		transform.Find("DetailTab/tab_0/costBtn").GetComponent<Button>().onClick.AddListener(Click_DiamondaccelerateBtn);
		transform.Find("DetailTab/tab_0/adBtn").GetComponent<Button>().onClick.AddListener(Click_AdaccelerateBtn);
		transform.Find("DetailTab/tab_0/unlockBtn").GetComponent<Button>().onClick.AddListener(Click_Unlock);

		transform.Find("DetailTab/tab_1/costBtn").GetComponent<Button>().onClick.AddListener(Click_DiamondaccelerateBtn);
		transform.Find("DetailTab/tab_1/adBtn").GetComponent<Button>().onClick.AddListener(Click_AdaccelerateBtn);
		transform.Find("DetailTab/tab_1/unlockBtn").GetComponent<Button>().onClick.AddListener(Click_Unlock);

		transform.Find("DetailTab/tab_2/costBtn").GetComponent<Button>().onClick.AddListener(Click_DiamondaccelerateBtn);
		transform.Find("DetailTab/tab_2/adBtn").GetComponent<Button>().onClick.AddListener(Click_AdaccelerateBtn);
		transform.Find("DetailTab/tab_2/unlockBtn").GetComponent<Button>().onClick.AddListener(Click_Unlock);

		transform.Find("DetailTab/tab_0/unlockBtn/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3112);
		transform.Find("DetailTab/tab_0/costBtn/bag/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3112);
		transform.Find("DetailTab/tab_0/adBtn/bag/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3112);

		transform.Find("DetailTab/tab_1/unlockBtn/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3112);
		transform.Find("DetailTab/tab_1/costBtn/bag/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3112);
		transform.Find("DetailTab/tab_1/adBtn/bag/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3112);

		transform.Find("DetailTab/tab_2/unlockBtn/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3112);
		transform.Find("DetailTab/tab_2/costBtn/bag/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3112);
		transform.Find("DetailTab/tab_2/adBtn/bag/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3112);

		// Closes only the detail panel, not the screen.
		transform.Find("DetailTab/backBtn").GetComponent<Button>().onClick.AddListener(delegate ()
		{
			DetailTab.gameObject.SetActive(false);
		});
		#endregion

	}

	private void OnClick() {
		DebugGame.Log("点击事件");
	}
	/// <summary>
	/// 被调用时
	/// </summary>
	/// <param name="paramObjects"></param>
	protected override void OnAttach(object[] paramObjects)
	{
		base.OnAttach(paramObjects);
		// Pairs with the Detach in OnHide, so state-code events reach Refresh_Callback only
		// between these two calls.
		GlobalNotifier.Attach(EventProp.UIAirdropEvent.Name, Refresh_Callback);
		DebugGame.Log("点击事件");
	}

	protected override void OnFixedUpdate() {
		// Runs on every fixed step so the cached countdown and diamond texts keep pace with the
		// remaining time.
		Update_CountTimes();
	}

	/// <summary>
	/// 被调用显示时
	/// </summary>
	/// <param name="paramObjects"></param>
	protected override void OnShow(object[] paramObjects)
	{
		DebugGame.Log("check ui uiairdrop show");
		UIMainProp.Inst.OnClickButton(true);
		for (int i = 0; i < main_boxes.childCount;i++) {
			Refresh_Box(i);
		}
		// Sends code 3 with false on show, and OnHide sends it with true.
		GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(3, false));
		Refresh_ChiporyRedTip();
		SDKManager.inst.BuryThePoint(901);
	}

	/// <summary>
	/// 被调用隐藏时
	/// </summary>
	/// <param name="paramObjects"></param>
	protected override void OnHide()
	{
		UIMainProp.Inst.OnClickButton(false);
		GlobalNotifier.Detach(EventProp.UIAirdropEvent.Name, Refresh_Callback);
		GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(3, true));
	}



	/// <summary>
	/// Shows exactly one of the slot's three views by state: Count shows boxCount, Lock or None
	/// shows boxUnlock, and Obatain shows boxObtain. Nothing is null-checked here, unlike in the
	/// click handlers.
	/// </summary>
	private void Refresh_Box(int _pos) {
		Box curBox = AirDropProp.Inst.Get_BoxWithPos(_pos);

		var temp = main_boxes.GetChild(_pos);
		temp.Find("boxCount").gameObject.SetActive(curBox.state == BoxState.Count);
		temp.Find("boxUnlock").gameObject.SetActive(curBox.state == BoxState.Lock || curBox.state == BoxState.None);
		temp.Find("boxObtain").gameObject.SetActive(curBox.state == BoxState.Obatain);
		//空状态
		switch (curBox.state) {
			case BoxState.None:
				temp.Find("boxUnlock/itemIcon").gameObject.SetActive(false);
				temp.Find("boxUnlock/tip").GetComponent<MultiText>().text = "";
				temp.Find("boxUnlock/value").GetComponent<MultiText>().text = "";
				break;
			case BoxState.Lock:
				// The sprite name is the type appended to a fixed prefix, so type 2 yields
				// "icon_airdropbox_case_02".
				temp.Find("boxUnlock/itemIcon/itemIcon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_box, "icon_airdropbox_case_0" + curBox.type.ToString(), true);
				temp.Find("boxUnlock/itemIcon").gameObject.SetActive(true);
				temp.Find("boxUnlock/tip").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3106);
				// Unlock time is stored in seconds, so 7200 displays as 2 and 5400 as 1.5 before
				// the hour word.
				temp.Find("boxUnlock/value").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3107)+":"+(BoxDataReader.Lookup(curBox.type).unlocktime/3600f).ToString()+ UIMainProp.Inst.GetLanguage(QuickLanguage.hour);
				break;
			case BoxState.Count:
				temp.Find("boxCount/itemIcon/itemIcon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_box, "icon_airdropbox_case_0" + curBox.type.ToString(), true);
				temp.Find("boxCount/diamond/value").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(QuickLanguage.temp);
				temp.Find("boxCount/tip").GetComponent<MultiText>().text = PublicFunction.GetTime((float)curBox.RestTime);
				// Registers the slot's countdown texts once so Update_CountTimes keeps rewriting
				// them. The ContainsKey guard stops Dictionary.Add from throwing on later
				// refreshes of the same slot.
				if(!countTimes.ContainsKey(_pos))
				countTimes.Add(_pos, new MultiText[] { temp.Find("boxCount/tip").GetComponent<MultiText>(),temp.Find("boxCount/diamond/value").GetComponent<MultiText>()});
				//(可计算钻石或者广告)
				break;
			case BoxState.Obatain:
				temp.Find("boxObtain/itemIcon/itemIcon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_box, "icon_airdropbox_case_0" + curBox.type.ToString(), true);
				break;
		}
		// The get button is enabled only while Get_RestBoxPos finds a slot, meaning it returns
		// anything but -1.
		main_getBtn.interactable = !(AirDropProp.Inst.Get_RestBoxPos()==-1);

	}

	/// <summary>
	/// _pos selects the child "tab_" + _pos, so it must be 0, 1 or 2. _state picks the button set:
	/// 1 for speed-up, 0 for unlock. The method returns early on an empty slot, leaving the panel
	/// and curDetailPos as they were.
	/// </summary>
	private void Refresh_DetailTab(int _pos,int _state) {
		Transform temp = DetailTab.transform.Find("tab_" + _pos.ToString());

		Box curBox = AirDropProp.Inst.Get_BoxWithPos(_pos);
		if (curBox.state == BoxState.None) {
			return;
		}

		curDetailPos = _pos;
		DetailTab.transform.Find("tab_0").gameObject.SetActive(_pos==0);
		DetailTab.transform.Find("tab_1").gameObject.SetActive(_pos == 1);
		DetailTab.transform.Find("tab_2").gameObject.SetActive(_pos == 2);

		// Scrolls the reward list back to its starting offset each time the panel opens.
		temp.Find("back2/details/Scroll View/Viewport/Content").GetComponent<RectTransform>().anchoredPosition =new Vector2(0,-21);
		temp.Find("adBtn").gameObject.SetActive(_state ==1);
		temp.Find("costBtn").gameObject.SetActive(_state == 1);
		temp.Find("unlockBtn").gameObject.SetActive(_state == 0);
		switch (curBox.state) {
			case BoxState.Lock:
				// While another box is unlocking, the unlock button is disabled and hint 3110
				// replaces the unlock-time text.
				if (AirDropProp.Inst.Get_IsUnlocking())
				{
					temp.Find("tip").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3110);
					temp.Find("unlockBtn").GetComponent<Button>().interactable = false;
				}else
				{
					temp.Find("tip").GetComponent<MultiText>().text = string.Format(UIMainProp.Inst.GetLanguage(3109), (curBox.boxdata.unlocktime / 3600f).ToString() + UIMainProp.Inst.GetLanguage(QuickLanguage.hour));
					temp.Find("unlockBtn").GetComponent<Button>().interactable = true;
				}
				break;
			case BoxState.Count:
				// Calculate_RestDiamond returns strings, with index 0 the time text and index 1
				// the diamond cost, the same pairing Update_CountTimes writes.
				string gem = AirDropProp.Inst.Calculate_RestDiamond(_pos)[1];
				temp.Find("tip").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3111);
				temp.Find("costBtn/bag/text").GetComponent<MultiText>().text = gem;
				// gem must be a number string, otherwise float.Parse throws. The button stays
				// enabled only if IsExpendMoney accepts that cost.
				temp.Find("costBtn").GetComponent<Button>().interactable = MapManagerProp.Inst.IsExpendMoney(float.Parse(gem));
				break;

		}


		//奖励
		Refresh_DetailTabReward(_pos);
		//窗口
		DetailTab.gameObject.SetActive(true);
	}

	/// <summary>
	/// Rows "detail1 (0)" to "detail1 (4)" map to quantity1 to quantity5. A row with quantity 0 is
	/// hidden. Otherwise its text is the language entry whose key is the quantity value itself.
	/// </summary>
	private void Refresh_DetailTabReward(int _pos) {
		Box curBox = AirDropProp.Inst.Get_BoxWithPos(_pos);

		DebugGame.Log("check airdrop Refresh_DetailTabReward "+ curBox.state);
		if (curBox.state != BoxState.None) {
			for (int i = 0; i < 5; i++) {
				Transform temp = DetailTab.transform.Find("tab_" + _pos.ToString() + "/back2/details/Scroll View/Viewport/Content/detail1 (" + i.ToString() + ")");
				int quantity = 0;
				switch (i) {
					case 0:
						quantity = curBox.boxdata.quantity1;
						break;
					case 1:
						quantity = curBox.boxdata.quantity2;
						break;
					case 2:
						quantity = curBox.boxdata.quantity3;
						break;
					case 3:
						quantity = curBox.boxdata.quantity4;
						break;
					case 4:
						quantity = curBox.boxdata.quantity5;
						break;
				}
				temp.gameObject.SetActive(quantity != 0);
				if (quantity != 0) {
					temp.Find("back/value").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(quantity);
				}
			}
		}

	}

	/// <summary>
	/// Events of other types are ignored. paras[0] must hold a boxed int or the unboxing cast
	/// throws.
	/// </summary>
	private void Refresh_Callback(NotifyEvent _event) {
		var temp = _event as EventProp.UIAirdropEvent;
		if (temp != null) {
			var pos = (int)temp.paras[0];
			switch (temp.state) {
				case 0://显示实时刷新
					Refresh_Box(pos);
					Refresh_ChiporyRedTip();
					break;
				case 1://刷新新空投箱
					Callback_GetNewBoxBtn(pos);
					break;
				case 2://解锁空投箱回调
					Callback_Unlock(pos);
					break;
				case 3://钻石加速完成
					Refresh_Box(pos);
					// The removal follows Refresh_Box, so the slot's countdown stops updating
					// until a later Refresh_Box re-registers it.
					countTimes.Remove(pos);
					break;
				case 4://领取回调
					Refresh_Box(pos);
					DetailTab.gameObject.SetActive(false);
					break;
				case 5://刷新客户端钻石
					// Slots 0 to 2 are refreshed by fixed index rather than by looping over
					// main_boxes.
					Refresh_Box(0);
					Refresh_Box(1);
					Refresh_Box(2);
					DetailTab.gameObject.SetActive(false);
					break;
			}
		}
	}


	Dictionary<int, MultiText[]> countTimes = new Dictionary<int, MultiText[]>();
	private void Update_CountTimes() {
		// Walks a snapshot of the keys from last to first. Each entry is written only if it is
		// still present.
		var keyends = new List<int>(countTimes.Keys);
		for (int i = countTimes.Count - 1; i >= 0; i--) {
			var k = keyends[i];
			var restString = AirDropProp.Inst.Calculate_RestDiamond(k);

			if (countTimes.ContainsKey(k)) {
				countTimes[k][0].text = restString[0];
				countTimes[k][1].text = restString[1];
			}
		}
	}

	private void Refresh_ChiporyRedTip() {
		transform.Find("MainTab/Main/chipBtn/redtip").gameObject.SetActive(ChipProp.Inst.IsThereCouldUp);
	}

	private void Click_TipBtn() {

	}

	private void Click_GetNewBoxBtn() {
		SDKManager.inst.BuryThePoint(754);
		// The free slot is looked up only after the ad finishes, so it reflects the state at
		// completion rather than at the click.
		SDKManager.inst.ShowVideoAD(delegate ()
		            {
		             int _pos = AirDropProp.Inst.Get_RestBoxPos();
		             DateHandle.Inst.PostTChipGetAirdropBox(0, _pos, 0, AirDropProp.Inst.Callback_GetNewBox);
		             SDKManager.inst.BuryThePoint(912);
		            });
	}

	private void Callback_GetNewBoxBtn(int _pos) {
		Refresh_Box(_pos);
	}

	private void Click_Unlock() {
		// In guide mode, slot 0 is moved straight to Count and redrawn with no server request,
		// whatever curDetailPos holds.
		if (GameProp.Inst.isGuide)
		{
			AirDropProp.Inst.Get_BoxWithPos(0).state = BoxState.Count;
			Callback_Unlock(0);
			return;
		}
		DebugGame.Log("check Click_Unlock???");
		Box curBox = AirDropProp.Inst.Get_BoxWithPos(curDetailPos);
		if (curBox == null) {
			DebugGame.LogError("位置：" + curDetailPos.ToString() + "空投箱存在错误.");
			return;
		}
		if (curBox.state == BoxState.None) {
			return;
		}

		Action<int, float> _cb = AirDropProp.Inst.Callback_Unlock;
		// The third argument is 0 here. The speed-up requests pass 1 for diamonds and 2 for the
		// ad.
		DateHandle.Inst.PostTChipUnlockAirdropBox(curBox.type, curDetailPos, 0, _cb);
		SDKManager.inst.BuryThePoint(902);
	}

	private void Callback_Unlock(int _pos) {
		DebugGame.Log("check Callback_Unlock");
		Refresh_Box(_pos);
		DetailTab.gameObject.SetActive(false);
	}

	private void Click_AdaccelerateBtn() {
		Box _curBox = AirDropProp.Inst.Get_BoxWithPos(curDetailPos);
		if (_curBox == null)
		{
			DebugGame.LogError("位置：" + curDetailPos.ToString() + "空投箱存在错误.");
			return;
		}
		// RestTime is in seconds: with 4000 left, hint 3117 appears and no ad plays, while 3600 or
		// less proceeds.
		if (_curBox.RestTime > 3600f)
		{
			//提示:最多只能加速一小时
			GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent(1, UIMainProp.Inst.GetLanguage(3117)));
			return;
		}

		SDKManager.inst.ShowVideoAD(delegate ()
		{
			// The lambda reads the curDetailPos field when the ad ends, not when the button was
			// pressed.
			DateHandle.Inst.PostTChipAddiamondReduceCooling(_curBox.type, curDetailPos, 2, AirDropProp.Inst.CallBack_AdAccelerateBox);
		});

	}
	/// <summary>
	/// 按钮：钻石加速
	/// </summary>
	private void Click_DiamondaccelerateBtn() {
		Box curBox = AirDropProp.Inst.Get_BoxWithPos(curDetailPos);
		if (curBox == null) {
			DebugGame.LogError("位置：" + curDetailPos.ToString() + "空投箱存在错误.");
			return;
		}
		DateHandle.Inst.PostTChipAddiamondReduceCooling(curBox.type, curDetailPos, 1, AirDropProp.Inst.CallBack_DiamondAccelerateBox);
		SDKManager.inst.BuryThePoint(757);
	}


	/// <summary>
	/// Guide mode shows one fixed reward entry and calls Callback_Obtain without contacting the
	/// server. The normal path marks the slot through Click_SetBox before posting the open request,
	/// and it plays the reward sound immediately rather than waiting for the reply.
	/// </summary>
	private void Click_ObtainBtn(int _pos) {

		if (GameProp.Inst.isGuide)
		{
			List<PresentationRewards> temp = new List<PresentationRewards>();
			var g= new PresentationRewards(1, 1, 1, 0, 1);
			temp.Add(g);
			UIPresentationRewardsMessage _paramObjects = new UIPresentationRewardsMessage(temp);
				UIManager.Show<UIPresentationRewards>(_paramObjects);

			AirDropProp.Inst.Callback_Obtain();
			return;
		}
		Box curBox = AirDropProp.Inst.Get_BoxWithPos(_pos);
		if (curBox == null)
		{
			DebugGame.LogError("");
			return;
		}
		AirDropProp.Inst.Click_SetBox(_pos);
		DateHandle.Inst.PostTChipOpenBox(curBox.type, _pos, 0, ChipProp.Inst.Callback_ObtainChip);
		SoundManager.Inst.playNGClip(SoundEffect.GetReward, false);
		}

	private void Click_ChipBtn() {
		// Switches to the chip screen, with this screen passed as the second type argument.
		UIManager.Jump<UIChipory, UIAirdrop>(true);
	}


}
