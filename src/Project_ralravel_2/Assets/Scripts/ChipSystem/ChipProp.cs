/*
 * Keeps the player's chips in memory: cached config rows for chips and chip skills, one ChipObject
 * per owned chip id in chipObjDic, and the links between chips and the towers they are equipped
 * on. Server callbacks create or update ChipObject entries, and each change of counts or bindings
 * is followed by SetDateJson, which writes every chip's id, level, count and tower slot to local
 * storage as JSON. At login GetDateJson rebuilds chipObjDic from server data and then calls
 * GetDateJson_BindingData, which reads the saved JSON to re-attach chips to their towers. Chip
 * skills are created per ChipObject by LoadChipSkill, and ChipSkillBase objects registered through
 * RegisterChipSkill are ticked by Update.
 */
using System.Collections.Generic;
using CS;
using System;
using UnityEngine;

public class ChipProp  {
   public static readonly ChipProp Inst = Singleton<ChipProp>.Inst;

   /// <summary>
   /// Wraps one TChip config row looked up once in the constructor; the properties read straight
   /// from that row.
   /// </summary>
   [Serializable]
   public class ChipData {
      private TChip tChip;
      public int Id => tChip.ID;
      public int NameId => tChip.Name;
      public int IntroduceId => tChip.Introduce;
      public int Rarity => tChip.Rarity;

      private List<int> chipSkillIds = null;
      public List<int> ChipSkillsIds {
         get {
            // The skill list is built on first access and cached, skipping zero slots: Skill1=4,
            // Skill2=0, Skill3=9 gives [4, 9].
            if (chipSkillIds == null) {
               chipSkillIds = new List<int>();
               if (tChip.Skill1 != 0) { chipSkillIds.Add(tChip.Skill1); }
               if (tChip.Skill2 != 0) { chipSkillIds.Add(tChip.Skill2); }
               if (tChip.Skill3 != 0) { chipSkillIds.Add(tChip.Skill3); }
            }
            return chipSkillIds;
         }
      }

      public ChipData(int _id) {
         tChip = TChipReader.Lookup(_id);
      }
   }
   private Dictionary<int, ChipData> ChipDataDict = new Dictionary<int, ChipData>();
   /// <summary>
   /// Returns the shared ChipData for an id, creating and storing it on first request, so all
   /// ChipObjects with the same chip id read the same instance. It reads and writes Inst's
   /// dictionary rather than this one's.
   /// </summary>
   private ChipData GetChipData(int _id) {
      if (Inst.ChipDataDict.ContainsKey(_id)) {
         return Inst.ChipDataDict[_id];
      } else {
         ChipData chipData = new ChipData(_id);
         Inst.ChipDataDict.Add(_id, chipData);
         return chipData;
      }
   }

   /// <summary>
   /// Wraps one TChipSkill config row; EffectNum is the level-1 value and Skillup is what each
   /// further level adds, as used by GetIsEffect and GetSkillIntroduce.
   /// </summary>
   public class ChipSkillData {
      private TChipSkill tChipskill;
      public int Id => tChipskill.ID;
      public int NameId => tChipskill.Name;
      public int IntroduceId => tChipskill.Introduce;
      public int Icon => tChipskill.Icon;
      public int Rarity => tChipskill.Rarity;
      public string Effect => tChipskill.Effect;

      public float EffectNum => tChipskill.EffectNum;
      public float Skillup => tChipskill.SkillUp;

      public ChipSkillData(int _id) {
         tChipskill = TChipSkillReader.Lookup(_id);
      }
   }
   private Dictionary<int, ChipSkillData> ChipSkillDataDict = new Dictionary<int, ChipSkillData>();
   /// <summary>
   /// Same caching scheme as GetChipData, keyed by skill id.
   /// </summary>
   public ChipSkillData GetChipSkillData(int _id) {
      if (Inst.ChipSkillDataDict.ContainsKey(_id)) {
         return Inst.ChipSkillDataDict[_id];
      } else {
         ChipSkillData chipData = new ChipSkillData(_id);
         Inst.ChipSkillDataDict.Add(_id, chipData);
         return chipData;
      }
   }

   private Sprite[] chipIconSprites = null;
   /// <summary>
   /// Fills the sprite array that GetChipIconSprite indexes; GetDateJson calls it first at login.
   /// </summary>
   void InitChipIcon() {
      chipIconSprites = GameProp.Inst.ABGetSpriteAll(ABProjectEnum.resource_ui_chipicon, "ChipIcon", true);
   }
   public Sprite GetChipIconSprite(int _id) {
      // Sprites are indexed from chip id minus one, so id 3 returns chipIconSprites[2]; ids past
      // the array length return null.
      if (_id <= chipIconSprites.Length) {
         return chipIconSprites[_id - 1];
      } else {
         return null;
      }
   }

   /*
     攻击力，
     攻击范围（格子），
     攻速， 
     击杀时额外加金币， 
     概率击杀头目，
     对方气泡增加时攻击对方气泡 
      */
   public enum ChipSkillType {
      /// <summary>
      /// Numbering starts at 1, so knockDown is 7; GetEffectValue and GetKillEffect match these
      /// numbers as text inside a skill's Effect string.
      /// </summary>
      atk = 1,    //攻击力增幅
      atkRange,   //攻击范围增幅
      atkSpd,     //攻速增幅
      damage,     //击杀时额外加金币
      kill,       //概率击杀头目
      probability,//完成任务4概率额外获得同等金币奖励
      knockDown,  //完成任务7攻击对方气泡
   }
   #region 升级所得

   /// <summary>
   /// Creates the skill behaviour for a skill id: ids 4 to 19 get their own ChipSkill subclass and
   /// any other id gets a plain ChipSkillBase. The id and owning chip are set after construction,
   /// so the skill constructors cannot read them.
   /// </summary>
   private ChipSkillBase LoadChipSkill(int _id, ChipObject _master) {
      ChipSkillBase chipSkillBase;
      switch (_id) {
         case 4: chipSkillBase = new ChipSkill4(); break;
         case 5: chipSkillBase = new ChipSkill5(); break;
         case 6: chipSkillBase = new ChipSkill6(); break;
         case 7: chipSkillBase = new ChipSkill7(); break;
         case 8: chipSkillBase = new ChipSkill8(); break;
         case 9: chipSkillBase = new ChipSkill9(); break;
         case 10: chipSkillBase = new ChipSkill10(); break;
         case 11: chipSkillBase = new ChipSkill11(); break;
         case 12: chipSkillBase = new ChipSkill12(); break;
         case 13: chipSkillBase = new ChipSkill13(); break;
         case 14: chipSkillBase = new ChipSkill14(); break;
         case 15: chipSkillBase = new ChipSkill15(); break;
         case 16: chipSkillBase = new ChipSkill16(); break;
         case 17: chipSkillBase = new ChipSkill17(); break;
         case 18: chipSkillBase = new ChipSkill18(); break;
         case 19: chipSkillBase = new ChipSkill19(); break;
         default: chipSkillBase = new ChipSkillBase(); break;
      }
      chipSkillBase.id = _id;
      chipSkillBase.mChipObj = _master;

      return chipSkillBase;
   }

   #endregion

   /// <summary>
   /// 芯片对象
   /// </summary>
   [Serializable]
   public class ChipObject {
      /// <summary>
      /// One owned chip type: its config, level, count, the tower slot it is saved against and the
      /// live tower objects it is bound to, plus one ChipSkillBase per skill id of its ChipData, in
      /// the same order.
      /// </summary>
      public ChipData mChipdata; //数据
      public AITower mTower;
      public AITower_TempCamp mTempcampTower;
      public int lv;       //等级
      public int num;         //包括装备的那个
      /// <summary>
      /// Count excluding the equipped copy; this is the value compared against upgrade cost and the
      /// value saved to JSON.
      /// </summary>
      public int Num => num - 1; //现存数量
      public int towerRoomid ;      //这个ID的塔号
      public int towerIndex;
      public int tempcampTowerIndex;  //修仙1级营地的塔号，0为不在修仙1级营地
                                      //芯片带有的技能组
      private List<ChipSkillBase> chipSkills;
      /// <summary>
      /// Written through ResetCurTarget.
      /// </summary>
      public AIZombies curEnemyTarget; //攻击的目标

      #region 战斗力
      /// <summary>
      /// Starts at 1 and adds (lv + 1) times each skill's combat value; with lv 2 and two skills
      /// worth 10 and 20 the result is 1 + 3*10 + 3*20 = 91.
      /// </summary>
      public float FightingNumber() {
         //累计的技能战斗力加上芯片等级乘该技能基础战斗力得总战斗力
         float num = 1;
         for (int i = 0; i < mChipdata.ChipSkillsIds.Count; i++) {
            var tChip = TChipSkillReader.Lookup(mChipdata.ChipSkillsIds[i]);
            float petcombateffectivenessnumber = CheckpointProp.Inst.GetCombateffectivenessNumber(3, tChip.ID);
            num = num + (lv + 1) * petcombateffectivenessnumber;
         }
         return num;
      }
      #endregion

      #region 芯片加成
      //统一对外获取客户端芯片技能数据
      public float GetEffectValue(ChipSkillType _type) {
         // Sums the effect of every skill whose comma-separated Effect text has an entry
         // containing the type's number as a substring. Entries with a dash add GetFixedValue
         // unconditionally; entries without one add GetValue only while the skill's IsEffective
         // reports true. A skill is counted once per matching entry.
         float num = 0;
         for (int i = 0; i < chipSkills.Count; i++) {

            string[] arr = Inst.GetChipSkillData(chipSkills[i].id).Effect.Split(',');
            for (int k = 0; k < arr.Length; k++) {
               if (arr[k].Contains(((int)_type).ToString())) {
                  if (!arr[k].Contains("-")) {//刷新类
                     if (chipSkills[i].IsEffective()) {
                        num = num + chipSkills[i].GetValue();
                     }
                  } else {//增加值类
                     num = num + chipSkills[i].GetFixedValue();
                  }
               }
            }
         }
         return num;
      }

      /// <summary>
      /// Tests the whole Effect string, not single entries, and only the kill type does anything:
      /// the skill's Kill receives this chip and the target zombie.
      /// </summary>
      public void GetKillEffect(ChipSkillType _type, AIZombies aIZombies) {//杀死效果
         for (int i = 0; i < chipSkills.Count; i++) {
            ChipSkillData data = Inst.GetChipSkillData(chipSkills[i].id);
            string[] arr = data.Effect.Split(',');
            if (data.Effect.Contains(((int)_type).ToString())) {
               switch (_type) {
                  case ChipSkillType.kill:
                     chipSkills[i].Kill(new object[] { this, aIZombies });
                     break;
               }
            }
         }
      }
      #endregion

      /// <summary>
      /// Cache for Get_Effect_KnockDown: -1 not yet computed, 1 active, 0 inactive.
      /// </summary>
      private int IsKnockDown = -1;

      /// <summary>
      /// Rebuilds a chip from its saved JSON form; only lv and chipid are read, so num stays 0 and
      /// the tower fields are left for BindTower.
      /// </summary>
      public ChipObject(ChipObjectStr _str) {
         lv = _str.lv;
         mChipdata = Inst.GetChipData(_str.chipid);
         chipSkills = new List<ChipSkillBase>();
         for (int i = 0; i < Inst.GetChipData(_str.chipid).ChipSkillsIds.Count; i++) {
            chipSkills.Add(Inst.LoadChipSkill(Inst.GetChipData(_str.chipid).ChipSkillsIds[i], this));
         }
      }

      /// <summary>
      /// Builds a chip from server data, taking level and total count from it; a rarity-3 chip also
      /// fires shop unlock trigger 14 as soon as it is constructed.
      /// </summary>
      public ChipObject(TChipData _tchipdata) {//――――模仿芯片客户端的数据结构
         lv = _tchipdata.upgrade;
         num = _tchipdata.totalNum;
         mChipdata = Inst.GetChipData(_tchipdata.id);
         if (mChipdata.Rarity == 3) {
            ShopManager.Inst.UnlockTrigger(14, mChipdata.Id);
         }
         chipSkills = new List<ChipSkillBase>();
         for (int i = 0; i < Inst.GetChipData(_tchipdata.id).ChipSkillsIds.Count; i++) {
            chipSkills.Add(Inst.LoadChipSkill(Inst.GetChipData(_tchipdata.id).ChipSkillsIds[i], this));
         }
      }
      /// <summary>
      /// Leaves every field unset, including the skill list, which GetEffectValue and
      /// GetSkillIntroduce iterate.
      /// </summary>
      public ChipObject() {

      }

      public string GetSkillIntroduce(int _index, bool room = false) {
         // Indexes past the chip's skills and skills without an introduce text id give an empty
         // string.
         if (chipSkills.Count <= _index) return "";
         ChipSkillData data = Inst.GetChipSkillData(chipSkills[_index].id);
         int languageid = data.IntroduceId;
         if (languageid == 0) return "";
         string result = UIMainProp.Inst.GetLanguage(languageid);
         // The value grows by Skillup for each level above 1, with the level bonus clamped to
         // 0..100 levels: EffectNum 5, Skillup 1.5, lv 4 gives 9.5, shown as "10%" after rounding
         // up.
         float num = data.EffectNum + data.Skillup * System.Math.Clamp((this.lv - 1), 0, 100);
         string temp = room ? "" : "_ADDNULL";
         var tempstr = num.ToString();
         tempstr = System.Math.Ceiling(num).ToString() + "%";
         // The language string receives the coloured percentage as {0} and, as {1}, an empty
         // string in room mode or "_ADDNULL" otherwise.
         result = string.Format(result, "<color=#6fff3d>" + tempstr + "</color>", temp);
         return result;
      }

      /// <summary>
      /// Joins the room-mode introductions of skill slots 0 to 2 with ";" and drops the trailing
      /// separator: "A" and "B" become "A;B"; no skills give "".
      /// </summary>
      public string GetAllSkillIntro() {
         string str = "";
         for (int i = 0; i < 3; i++) {
            string temper = GetSkillIntroduce(i, true);
            if (temper != "") {
               str += temper + ";";
            }
         }
         if (str.Length > 0) {
            str = str.Substring(0, str.Length - 1);
         }
         return str;
      }

      //获取下一级消耗
      public int GetCulLvUpCost() {
         // The cost is read from the TChipCost row of the current level, in the column chosen by
         // rarity; level 0, levels above TChipReader.dataCount and unknown rarities all give 0.
         int num = 0;
         DebugGame.Log("check GetCulLvUpCost " + lv.ToString());
         if (lv <= TChipReader.dataCount && lv != 0) {

            switch (mChipdata.Rarity) {
               case 1:  //SS  //当前是几级则消耗的是几级数据
                  num = TChipCostReader.Lookup(this.lv).SSUp;
                  break;
               case 2:  //SR
                  num = TChipCostReader.Lookup(this.lv).SRUp;
                  break;
               case 3:  //SSR
                  num = TChipCostReader.Lookup(this.lv).SSRUp;
                  break;
               default: DebugGame.LogError("Error:芯片稀有度错误！ " + mChipdata.Rarity.ToString()); break;
            }
         }
         return num;
      }

      /// <summary>
      /// A cost of 0 means no upgrade is possible. Otherwise the spare copies must cover it: num 5
      /// leaves Num 4, which covers a cost of 3.
      /// </summary>
      public bool CouldChipUp() {
         int cost = GetCulLvUpCost();
         if (cost == 0) {
            return false;
         } else if (this.Num < cost) {
            return false;
         } else {
            return true;
         }
      }

      /// <summary>
      /// Rolls a chance in percent that grows with level: EffectNum 10, Skillup 2, lv 3 gives 14,
      /// and Unity's integer Random.Range returns 0..99, so rolls 0 to 14 succeed, 15 in 100.
      /// </summary>
      public bool GetIsEffect(int _skillid) {//计算是否出发技能效果
         var tChipSkill = Inst.GetChipSkillData(_skillid);
         float humback = (tChipSkill.EffectNum + (lv - 1) * tChipSkill.Skillup);
         if (UnityEngine.Random.Range(0, 100) <= humback) {
            return true;
         } else {
            return false;
         }
      }

      public bool Get_Effect_KnockDown() {//判断是否激活技能击飞停留状态
         // Computed once per object: active only when the first skill is id 11, and the result is
         // kept for later calls.
         if (IsKnockDown == -1) {
            if (chipSkills.Count > 0 && chipSkills[0].id == 11) {
               IsKnockDown = 1;
            }
            if (IsKnockDown == -1) {
               IsKnockDown = 0;
            }
         }

         if (IsKnockDown == 0) {
            return false;
         } else if (IsKnockDown == 1) {
            return true;
         } else {
            return false;
         }
      }
      public void ResetCurTarget(AIZombies aIZombies) {//重新设置目标（第五技能）
         this.curEnemyTarget = aIZombies;
      }

      /// <summary>
      /// Clears both sides of the link so the tower no longer points back at this chip.
      /// </summary>
      public void UnbindTower() {//卸载芯片上的炮塔
         if (this.mTower != null) {
            this.mTower.MChip = null;
         }
         mTower = null;
      }
      /// <summary>
      /// The previous tower's back link is cleared first so it does not keep pointing at this chip;
      /// the new tower's earlier chip is not touched here, which is why CallBack_SwitchChip unbinds
      /// it before calling this.
      /// </summary>
      public void BindTower(AITower _aitower) {//装备芯片到炮塔上
         if (this.mTower != null) {
            this.mTower.MChip = null;
         }
         this.mTower = _aitower;
         _aitower.MChip = this;
      }

      /// <summary>
      /// Restores a binding from saved slot numbers. The numbers are always stored, but the live
      /// link is made only when room and index are non-zero and that room's tower exists.
      /// </summary>
      public void BindTower(int towerRoomId, int towerIndex, int _tempcampTowerIndex) {
         this.towerRoomid = towerRoomId;
         this.towerIndex = towerIndex;
         this.tempcampTowerIndex = _tempcampTowerIndex;

         if (towerRoomId != 0 && towerIndex != 0 &&
             MapManagerProp.Inst.GetRoom(towerRoomId) != null && (MapManagerProp.Inst.GetRoom(towerRoomId) as TowerRoom).GetAITower(towerIndex) != null) {
            this.mTower = (MapManagerProp.Inst.GetRoom(towerRoomId) as TowerRoom).GetAITower(towerIndex);
            (MapManagerProp.Inst.GetRoom(towerRoomId) as TowerRoom).GetAITower(towerIndex).MChip = this;
         }
      }

      /// <summary>
      /// Sets the index to -1 here, while InitAllChipTempCampBind resets it to 0.
      /// </summary>
      public void UnbindTower_Tempcamp() { //卸载2层临时营地中GUNer
         if (this.mTempcampTower != null) {
            this.mTempcampTower.MChip = null;
         }
         mTempcampTower = null;
         tempcampTowerIndex = -1;
      }

      /// <summary>
      /// Overwrites the camp link and index without clearing a previous camp tower's MChip;
      /// SwitchChip_TempCamp unbinds first for that reason.
      /// </summary>
      public void BindTower_Tempcamp(AITower_TempCamp _aitower) { //装备2层临时营地中GUNer
         this.mTempcampTower = _aitower;
         tempcampTowerIndex = _aitower.PosId;
         _aitower.MChip = this;
      }
   }
   private Dictionary<int, ChipSkillBase> chipskillsDict = new Dictionary<int, ChipSkillBase>();
   /// <summary>
   /// Owned chips keyed by chip id; every entry point that changes it is followed by SetDateJson so
   /// the saved copy stays in step.
   /// </summary>
   private Dictionary<int, ChipObject> chipObjDic = new Dictionary<int, ChipObject>();
   /// <summary>
   /// Skills ticked by Update, filled by RegisterChipSkill and emptied by CancelChipSkill.
   /// </summary>
   private List<ChipSkillBase> chipSkillBaseUpdateList = new List<ChipSkillBase>();//更新列表
   public int ChipObjCount => chipObjDic.Count;
   /// <summary>
   /// Returns a new list on each access, so adding or removing items in it does not change
   /// chipObjDic.
   /// </summary>
   public List<ChipObject> ChipObjList => new List<ChipObject>(this.chipObjDic.Values);
   public bool IsThereCouldUp {
      get {
         foreach (KeyValuePair<int,ChipObject> pair in this.chipObjDic) {
            // Compares spare copies against the current-level cost for each owned chip and stops
            // at the first match.
            if (pair.Value.Num >= pair.Value.GetCulLvUpCost()) {
               return true;
            }
         }
         return false;
      }
   }

   public List<int> GetChipIndexList() {//获取序列列表//用于界面整理
      // Keys are sorted ascending so the chip panel shows chips in id order.
      List<int> intlist = new List<int>(this.chipObjDic.Keys);
      intlist.Sort();
      return intlist;
   }

   public ChipObject GetChipObjWithId(int _id) {
      if (chipObjDic.ContainsKey(_id)) {
         return this.chipObjDic[_id];
      } else {
         return null;
      }
   }

   public ChipObject GetChipObjwithIndex(int _index) {
      // Indexes the dictionary's key enumeration order, not the sorted order from
      // GetChipIndexList.
      List<int> intlist = new List<int>(this.chipObjDic.Keys);
      if (intlist.Count > _index) {
         return this.chipObjDic[intlist[_index]];
      } else {
         return null;
      }
   }

   public void BindChipObjwithTower(AITower _aitower) {
      //获得芯片槽的塔号
      int roomid = _aitower.RoomId;
      // The tower's slot inside its room is matched against the slot each chip was saved with, and
      // every matching chip is linked to this tower object.
      int towerindex = (MapManagerProp.Inst.GetRoom(roomid) as TowerRoom).GetAITowerIndex(_aitower);

      foreach (KeyValuePair<int, ChipObject> pair in this.chipObjDic) {
         if (pair.Value.towerRoomid == roomid&& pair.Value.towerIndex == towerindex) {
            pair.Value.BindTower(_aitower);
         }
      }
   }

   public void BindChipObjwithTower(AITower_TempCamp _aitower) {//修仙1层临时营地绑定
      foreach (KeyValuePair<int, ChipObject> pair in this.chipObjDic) {
         // Matches camp towers by their PosId against the saved camp index.
         if (pair.Value.tempcampTowerIndex == _aitower.PosId) {
            pair.Value.BindTower_Tempcamp(_aitower);
         }
      }
   }

   public bool Check_isThereIdle() {
      // True as soon as any chip has no tower; with no chips it is false.
      foreach (KeyValuePair<int, ChipObject> pair in this.chipObjDic) {
         if (pair.Value.mTower == null) {
            return true;
         }
      }
      return false;
   }


   public bool Check_isThereIdle_Tempcamp() {
      foreach (KeyValuePair<int, ChipObject> pair in this.chipObjDic) {
         if (pair.Value.mTempcampTower == null) {
            return true;
         }
      }
      return false;
   }

   #region 初始化
   public void Start() {
   }

      #endregion

      #region 自定义函数


      /// <summary>
      /// Ticks each registered skill in registration order; a skill registered twice is ticked
      /// twice.
      /// </summary>
      public void Update() {
      for (int i = 0; i < chipSkillBaseUpdateList.Count; i++) {
         chipSkillBaseUpdateList[i].Update();
      }
   }
   #endregion
   
   #region 收到数据

/// <summary>
/// 芯片获取的协议返回_登录结算以外的)
/// </summary>
/// <param name="_chipdatas">每个芯片数据</param>
/// <param name="_getDiamond">获取的金币(权杖</param>
   public void Callback_ObtainChip(List<TChipData> _chipdatas,int _getDiamond ,float _resource) {
      
      // Rewards are listed in the order shown on the panel: the amount from _getDiamond (type 4)
      // first, then one entry per chip (type 1) with its rarity and newly received count, then the
      // resource amount (type 3).
      List<PresentationRewards> rewards = new List<PresentationRewards>();
      if (_getDiamond != 0) {
         var item = new PresentationRewards(4, 0, 0, 0, _getDiamond);
         rewards.Add(item);
      }

      for (int i = 0; i < _chipdatas.Count; i++) {
         TChipData _chipdata = _chipdatas[i];
         // The first invalid entry ends the whole call, so chips already applied stay in
         // chipObjDic but nothing is saved, no refresh event is sent and no panel opens.
         if (_chipdata.id <= 0 || _chipdata.currentNum < 0 || _chipdata.id > TChipReader.dataCount) {
            return;
         }
         if (!chipObjDic.ContainsKey(_chipdata.id)) {
            chipObjDic.Add(_chipdata.id, new ChipObject(_chipdata));
         }
         // The count is replaced with the server's total, not added to, so a repeated callback
         // does not double it.
         chipObjDic[_chipdata.id].num = _chipdata.totalNum;

         var tchip = TChipReader.Lookup(_chipdata.id);
         var item = new PresentationRewards(1, _chipdata.id, tchip.Rarity, 0, _chipdata.currentNum);
         rewards.Add(item);

         GlobalNotifier.Notify(EventProp.ChipChangeEvent.Name, new EventProp.ChipChangeEvent(_chipdata.id));
         AirDropProp.Inst.Callback_Obtain();
      }

      if (_resource != 0) {
         // The float resource is cast to int, dropping any fraction: 12.9 is shown as 12.
         var item = new PresentationRewards(3, 0, 0, 0, (int)_resource);
         rewards.Add(item);
      }
      SetDateJson();
      GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(0));

      UIPresentationRewardsMessage _obj = new UIPresentationRewardsMessage(rewards);
      UIPresentationRewardsMessage _message = _obj as UIPresentationRewardsMessage;
      UIManager.Show<UIPresentationRewards>(_message, "airdrop");
   }
   
      /// <summary>
      /// 商城广告相关
      /// </summary>
      /// <param name="_chipdatas"></param>
      public void Callback_ObtainChip_ShopAd(List<TChipData> _chipdatas) 
         {
            // Same per-chip update as Callback_ObtainChip, without diamond or resource rewards,
            // change events or air-drop callbacks, then saves and shows the reward panel.
            List<PresentationRewards> rewards = new List<PresentationRewards>();

            for (int i = 0; i < _chipdatas.Count; i++) {
               TChipData _chipdata = _chipdatas[i];
               if (_chipdata.id <= 0 || _chipdata.currentNum < 0 || _chipdata.id > TChipReader.dataCount) {
                  return;
               }
               if (!chipObjDic.ContainsKey(_chipdata.id)) {
                  chipObjDic.Add(_chipdata.id, new ChipObject(_chipdata));
               }
               chipObjDic[_chipdata.id].num = _chipdata.totalNum;

               var tchip = TChipReader.Lookup(_chipdata.id);
               var item = new PresentationRewards(1, _chipdata.id, tchip.Rarity, 0, _chipdata.currentNum);
               rewards.Add(item);
            }

            SetDateJson();

            UIPresentationRewardsMessage _obj = new UIPresentationRewardsMessage(rewards);
            UIPresentationRewardsMessage _message = _obj as UIPresentationRewardsMessage;
            UIManager.Show<UIPresentationRewards>(_message, "airdrop");
         }

      /// <summary>
      /// Applies and saves the chips the same way but shows nothing.
      /// </summary>
      public void Callback_ObtainChip_ShopAd_NoShow(List<TChipData> _chipdatas)
      {
         for (int i = 0; i < _chipdatas.Count; i++)
         {
            TChipData _chipdata = _chipdatas[i];
            if (_chipdata.id <= 0 || _chipdata.currentNum < 0 || _chipdata.id > TChipReader.dataCount)
            {
               return;
            }
            if (!chipObjDic.ContainsKey(_chipdata.id))
            {
               chipObjDic.Add(_chipdata.id, new ChipObject(_chipdata));
            }
            chipObjDic[_chipdata.id].num = _chipdata.totalNum;
               
            var tchip = TChipReader.Lookup(_chipdata.id);
         }
         SetDateJson();
      }

      /// <summary>
      /// 芯片切换
      /// </summary>
      /// <param name="_towerIndex"></param>
      /// <param name="_newchipId"></param>
      public void SwitchChip(int roomId,int _towerIndex, int _newchipId) {
      //获得AITower
      AITower aITower = (MapManagerProp.Inst.GetRoom(roomId) as TowerRoom).GetAITower(_towerIndex);
      // Looks up the tower's current chip id before handing over to CallBack_SwitchChip, which
      // does the actual swap.
      if (aITower != null) {
         if (aITower.MChip != null) {
            int malchipid = aITower.MChip.mChipdata.Id;
         }
      }

      //回调当前的芯片id和现在加载的芯片id(_newchipId)
      CallBack_SwitchChip(roomId, _towerIndex, _newchipId);
   }

   /// <summary>
   /// 芯片切换回调
   /// </summary>
   /// <param name="_towerIndex"></param>
   /// <param name="_newchipId"></param>
   public void CallBack_SwitchChip(int roomId,int _towerIndex,int _newchipId) {
      // The tower's current chip is unbound first so its mTower no longer points here, then the
      // new chip, if owned, is bound; an id not in chipObjDic just leaves the tower empty.
      AITower aITower = (MapManagerProp.Inst.GetRoom(roomId) as TowerRoom).GetAITower(_towerIndex);
      ChipObject chipa = aITower.MChip;
      if (chipa != null) {
         chipa.UnbindTower();
      }
      ChipObject chipn = null;
      if (chipObjDic.ContainsKey(_newchipId)) {
         chipn= chipObjDic[_newchipId];
      }
      if(chipn != null) {
         chipn.BindTower(aITower);
      }
      // The attack interval is recomputed after the swap because chip effects feed into tower
      // stats.
      aITower.AtkInterval();
      // The room UI gets the new id and the old chip's id, or null when the tower was empty, and
      // the new binding is saved.
      GlobalNotifier.Notify(EventProp.UIRoomEvent.Name, new EventProp.UIRoomEvent(2, _newchipId.ToString(), ((chipa!=null) ? chipa.mChipdata.Id.ToString():null)));
      SetDateJson();
   }

/// <summary>
   /// 芯片切换_2层营地
   /// </summary>
   /// <param name="_towerIndex"></param>
   /// <param name="_newchipId"></param>
   public void SwitchChip_TempCamp(int _towerIndex, int _newchipId) {
      // Same swap for a camp tower, with one extra step: a new chip already placed on another camp
      // tower is unbound there first, so that tower no longer holds it.
      AITower_TempCamp aITower = TempCampAIManager.Inst.GetInstrumentTower(_towerIndex);
      DebugGame.Log("check chip CallBack_SwitchChip  "+ _towerIndex.ToString()+" : "+ _newchipId.ToString());
      ChipObject chipa = aITower.MChip;
      if (chipa != null) {
         chipa.UnbindTower_Tempcamp();
      }
      ChipObject chipn = null;
      if (chipObjDic.ContainsKey(_newchipId)) {
         chipn = chipObjDic[_newchipId];
      }
      if (chipn != null) {
         if (chipn.mTempcampTower != null) {//新加载的芯片原本就被装载了，此时参数不用管，直接卸载原本装载的位置的bind信息
            chipn.UnbindTower_Tempcamp();
         }
      }
      if (chipn != null) {
         chipn.BindTower_Tempcamp(aITower);
      }
      aITower.AtkInterval();
      GlobalNotifier.Notify(EventProp.UITempcampRoomEvent.Name, new EventProp.UITempcampRoomEvent(2, _newchipId.ToString(), ((chipa != null) ? chipa.mChipdata.Id.ToString() : null)));
      SetDateJson();

   
   }
      #endregion


      /// <summary>
      /// Clears every chip's camp slot to 0 and saves, so the next GetDateJson_BindingData restores
      /// no camp bindings.
      /// </summary>
      public void InitAllChipTempCampBind() {
      //将所有芯片的营地塔号重置 0
      if( this.chipObjDic!= null) {
         foreach (KeyValuePair<int, ChipObject> pair in this.chipObjDic) {
            pair.Value.tempcampTowerIndex = 0;
         }
         SetDateJson();
      } else
      DebugGame.LogError("Error:重启时未分配芯片数据");
   }

   /// <summary>
   /// Effect values are stored as percentages and returned as fractions: 25 becomes 0.25. A null
   /// chip gives 0.
   /// </summary>
   public float GetChipEffectValue(ChipSkillType _type, ChipObject _chipObj) {
      float value = 0;
      if (_chipObj == null) {
         return value;
      }
      value = _chipObj.GetEffectValue(_type) * 0.01f;
      return value;
   }

   /// <summary>
   /// Only type 0 is handled, as a chance roll on skill 11; every other type, and a null chip,
   /// gives false.
   /// </summary>
   public bool GetSpChipEffect(int _type, ChipObject _chipObj) {
      //本来可以在State中实现滴，但每次任务完成检测都在这回多一层函数调用先这样吧
      if (_chipObj == null) {
         return false;
      }
      switch (_type) {

         case 0://生命周期内没有被击退状态的GUNER
            return _chipObj.GetIsEffect(11);
      }
      return false;
   }

   /// <summary>
   /// Same lookup as GetChipObjWithId but logs an error for an unknown id.
   /// </summary>
   public ChipObject GetChipObject(int _chipId) {
      if (chipObjDic.ContainsKey(_chipId)) {
         return chipObjDic[_chipId];
      } else { 
         DebugGame.LogError("序号错误" + _chipId.ToString());
         return null;
      }
   }


   /// <summary>
   /// 注册芯片技能的执行时机
   /// </summary>
   public void RegisterChipSkill(ChipSkillBase _chipSkillBase) {
      chipSkillBaseUpdateList.Add(_chipSkillBase);
   }
   
   /// <summary>
   /// Removes one occurrence, so a skill registered twice stays in the list once.
   /// </summary>
   public void CancelChipSkill(ChipSkillBase _chipSkillBase) {
      if (chipSkillBaseUpdateList.Contains(_chipSkillBase)) { 
          chipSkillBaseUpdateList.Remove(_chipSkillBase);
      }
   }
   #region 芯片升级
   /// <summary>
   /// Copies level and count from the given object into the stored chip with the same id, fires
   /// shop unlock trigger 13 for rarity 2 or 14 for rarity 3, and refreshes the chip UI even when
   /// the id was unknown.
   /// </summary>
   public void UpgradeChip(ChipObject _chipObj) {//芯片面板上的升级接口
      if (chipObjDic.ContainsKey(_chipObj.mChipdata.Id)) {
         chipObjDic[_chipObj.mChipdata.Id].num = _chipObj.num; 
         chipObjDic[_chipObj.mChipdata.Id].lv = _chipObj.lv;
         if (_chipObj.mChipdata.Rarity == 2) {
            ShopManager.Inst.UnlockTrigger(13, _chipObj.mChipdata.Id);
         } else if (_chipObj.mChipdata.Rarity == 3) {
            ShopManager.Inst.UnlockTrigger(14, _chipObj.mChipdata.Id);
         }
      } else {
         DebugGame.LogError("Error:芯片升级返回id：" + _chipObj.mChipdata.Id.ToString() + "错误.");
      }
      GlobalNotifier.Notify(EventProp.UIChiporyEvent.Name, new EventProp.UIChiporyEvent(0));
   }
   #endregion

   #region 芯片数据
   /// <summary>
   /// Writes one ChipObjectStr per chip to ReadWrite's chip store via Unity's JsonUtility, which
   /// serializes the public fields of these Serializable classes, and returns the JSON.
   /// </summary>
   string SetDateJson() {
      string str = "";
      ChipObjectStrs temp = new ChipObjectStrs();
      temp.chipObjectStrs = new List<ChipObjectStr>();
      List<ChipObject> chipObjectquelist = new List<ChipObject>(this.chipObjDic.Values);
      for (int i = 0; i < chipObjectquelist.Count; i++) {
         temp.chipObjectStrs.Add(new ChipObjectStr(chipObjectquelist[i]));
      }
      str = JsonUtility.ToJson(temp);
      DebugGame.Log("check ChipDate SetDateJson: "+str);
      ReadWrite.Inst.ChipDate.Write(str);
      return str;
   }



   /// <summary>
   /// 获取本地数据（数据仅表示芯片配置）
   /// </summary>
   void GetDateJson_Local() {
      // Fills chipObjDic from the saved JSON alone, replacing any existing entry for the same id,
      // and adds the starter chip when nothing was loaded.
      var dataStr = ReadWrite.Inst.ChipDate.Read(false);
      DebugGame.Log("check ChipData: " + dataStr);
      string json = dataStr;
      var temp = JsonUtility.FromJson<ChipObjectStrs>(json);

      if (temp != null) {
         List<ChipObjectStr> chipobjstrs = temp.chipObjectStrs;
         if (chipobjstrs != null) {
            for (int i = 0; i < chipobjstrs.Count; i++) {
               if (!chipObjDic.ContainsKey(chipobjstrs[i].chipid)) {
                  chipObjDic.Add(chipobjstrs[i].chipid, new ChipObject(chipobjstrs[i]));
               } else {
                  chipObjDic[chipobjstrs[i].chipid] = new ChipObject(chipobjstrs[i]);
               }
            }
            if (chipObjDic.Count == 0) {
               //添加起始芯片
               ChipObjectStr str = new ChipObjectStr();
               str.lv = 1;
               str.chipid = 1;
               str.towerRoomId = -1;
               str.towerIndex = 0;
               str.num = 0;
               chipObjDic.Add(1, new ChipObject(str));
            }
         }
      }
   }

   /// <summary>
   /// 获取芯片数据
   /// </summary>
   //从主页Proplogin 获取的芯片数据
   public void GetDateJson(CS.TChipData[] _Data) {//登录时调用
      // Login entry: icons are loaded first, then each server chip replaces or adds its entry with
      // a fresh ChipObject, so earlier in-memory bindings are dropped.
      InitChipIcon();
      if (_Data != null) {
         List<CS.TChipData> chipObjectques = new List<CS.TChipData>(_Data);
         if (chipObjectques != null) {
            for (int i = 0; i < chipObjectques.Count; i++) {
               if (!chipObjDic.ContainsKey(chipObjectques[i].id)) {
                  chipObjDic.Add(chipObjectques[i].id, new ChipObject(chipObjectques[i]));
               } else {
                  chipObjDic[chipObjectques[i].id] = new ChipObject(chipObjectques[i]);
               }
            }


            // An empty chip list gets the level-1 starter chip with id 1 and no tower, so the
            // player always owns at least one chip.
            if (chipObjDic.Count == 0) {//如果此时为0,放一个添加起始芯片
               ChipObjectStr str = new ChipObjectStr();
               str.lv = 1;
               str.chipid = 1;
               str.towerRoomId = -1;
               str.towerIndex = 0;
               str.num = 0;
               str.tempcamptowerIndex = 0;
               chipObjDic.Add(1, new ChipObject(str));
            }
            // Must run after chipObjDic is rebuilt, since it re-attaches tower slots from the
            // local save only for chips present there.
            GetDateJson_BindingData();//绑定炮塔
            foreach (var chipdata in chipObjDic) {
               DebugGame.Log("check chipdata : " + "mChipdata:" + chipdata.Value.mChipdata.Id + ",towerRoomid:" + chipdata.Value.towerRoomid + ",towerIndex:" + chipdata.Value.towerIndex+",lv:"+chipdata.Value.lv+",num:"+chipdata.Value.num);
            }
         }
      }
   }


   /// <summary>
   /// 根据这些数据绑定芯片数据于塔上
   /// </summary>
   public void GetDateJson_BindingData() {
      // Reads the last saved JSON and restores room, tower and camp slots for each saved chip
      // still in chipObjDic; saved chips that are not owned any more are skipped.
      string json = ReadWrite.Inst.ChipDate.Read(false);
      var temp = JsonUtility.FromJson<ChipObjectStrs>(json);
      if (temp != null) {
         List<ChipObjectStr> chipobjstrs = temp.chipObjectStrs;
         if (chipobjstrs != null) {
            for (int i = 0; i < chipobjstrs.Count; i++) {
               if (chipObjDic.ContainsKey(chipobjstrs[i].chipid)) {
                  chipObjDic[chipobjstrs[i].chipid].BindTower(chipobjstrs[i].towerRoomId, chipobjstrs[i].towerIndex, chipobjstrs[i].tempcamptowerIndex);
               }
            }
         }
      }
   }
   /// <summary>
   /// Saved form of one chip. The constructor from a ChipObject stores 0 for room and index when
   /// the chip has no tower or the room is not a TowerRoom, and stores spare count Num rather than
   /// num.
   /// </summary>
   [Serializable]
   public class ChipObjectStr {
      public int chipid;
      public int towerRoomId;
      public int towerIndex;
      public int lv;
      public int num;
      public int tempcamptowerIndex;
      public ChipObjectStr() {

      }
      public ChipObjectStr(ChipObject _chipObject) {
         this.chipid = _chipObject.mChipdata.Id;
         
         this.towerRoomId = _chipObject.mTower == null ? 0 : _chipObject.mTower.RoomId;
         this.towerIndex = _chipObject.mTower == null ? 0 : MapManagerProp.Inst.GetRoom(towerRoomId) is TowerRoom ? ((MapManagerProp.Inst.GetRoom(towerRoomId) as TowerRoom).GetAITowerIndex(_chipObject.mTower)) : 0;

         this.lv = _chipObject.lv;
         this.num = _chipObject.Num;
         this.tempcamptowerIndex = _chipObject.tempcampTowerIndex;
      }
   }

   /// <summary>
   /// Root object for JsonUtility, which cannot serialize a bare list, so the list is wrapped in
   /// this class.
   /// </summary>
   [Serializable]
   public class ChipObjectStrs {
      public List<ChipObjectStr> chipObjectStrs;

      public ChipObjectStrs() {

      }
   }
   #endregion
}
