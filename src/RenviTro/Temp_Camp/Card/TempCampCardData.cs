/*
 * Keeps a map from placement coordinate index to card id for the temporary camp and stores it as
 * one string on the camp map data. SaveCardActive flattens the map into that string and asks
 * TempCampProp to write the map JSON, and Awake calls InitCardActive to rebuild the map from the
 * string. GetActiveCardId looks up the card at a coordinate, and ISCardPitch checks whether a card
 * id is placed anywhere.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TempCampCardProp
{
    public static readonly TempCampCardProp Inst = Singleton<TempCampCardProp>.Inst;
    /// <summary>
    /// 卡牌英雄放置共享属性   1：卡牌数据   2：放置位置
    /// </summary>
    public Dictionary<int,int> CardHeroActiveinforDic { get => cardPlaceInfo; }
    /// <summary>
    /// Backing store for CardHeroActiveinforDic; GetActiveCardId reads its keys as coordinate
    /// indices and its values as card ids.
    /// </summary>
    private Dictionary<int, int> cardPlaceInfo = new Dictionary<int, int>();
    /// <summary>
    /// 临时矿场卡牌数据
    /// </summary>
    TempcampMap MapData { get { return TempCampProp.Inst.MapData; } }
    string cardPot { get { return MapData.cardPot; } set {MapData.cardPot = value; } }


    /// <summary>
    /// Writes "key,value" pairs joined by "/"; for example {3:12, 5:7} becomes "3,12/5,7", and an
    /// empty map saves "".
    /// </summary>
    public void SaveCardActive()
    {
        if (CardHeroActiveinforDic == null) return;
        string data = "";
        int num = 0;
        foreach (var item in cardPlaceInfo)
        {
            if(num > 0)
            {
                data += ("/");
            }
            data = data + item.Key + "," + item.Value;
            num++;
        }
        cardPot = data;
        TempCampProp.Inst.WriteMapDataJson();
    }

    /// <summary>
    /// Clears before adding so repeated calls don't hit duplicate keys; a malformed or non-numeric
    /// pair makes int.Parse or the index throw.
    /// </summary>
    public void InitCardActive()
    {
        if (!string.IsNullOrEmpty(cardPot))
        {
            var tempStr = cardPot.Split('/');
            cardPlaceInfo.Clear();
            foreach (var item in tempStr)
            {
                var tempStr2 = item.Split(',');
                cardPlaceInfo.Add(int.Parse(tempStr2[0]), int.Parse(tempStr2[1]));
            }
        }
        else
        {
            cardPlaceInfo.Clear();
        }
    }
    #region 原始基础属性
    float basicFx = 0;
    public void Awake()
    {
        InitCardActive();
    }
    public void Start()
    {
        // Computed once from table row 1; a zero AtkBasic would give infinity here.
        if (basicFx == 0) basicFx = 1f / TCardReader.Lookup(1).AtkBasic;
    }
    public float GetCardAtk(int _id)
    {
        return 0;
    }
    public float GetCardHP(int _id)
    {
        return 0;
    }
    #endregion
    public void Update()
    {

    }
    public void Exit()
    {
    }
    public int GetActiveCardId(int _coordinateIndex)
    {
        if (CardHeroActiveinforDic.ContainsKey(_coordinateIndex))
        {
            return CardHeroActiveinforDic[_coordinateIndex];
        }
        // 0 means no card is placed at that coordinate.
        return 0;
    }
    public bool ISCardPitch(int _id)
    {
        var dicV = cardPlaceInfo.Values;
        foreach (var item in dicV)
        {
            if (item == _id)
            {
                return true;
            }
        }
        return false;
    }
}
