/*
 * Shows end-of-level statistics from StatisticManager in tabbed panels: single values for time,
 * kills, roads and mines, plus one row per tower and per card with a name, total damage, and
 * damage divided by the level pass time. All values are read again in OnShow through
 * Refresh_OnShow. Rows are pooled: children are cloned from a hidden template only when the list
 * outgrows them, reused in order, and surplus rows are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIStatistic : UIBase
{
    Text LevelPassTime;
    Text ZombieKillNum;

    Text TowerDamage;
    Text CardDamage;

    Text MineNum;
    Text MineDamage;
    Text RoadDefence;
    Text RoadNum;

    /// <summary>
    /// Template row cloned for both the tower and card lists; it stays under the panel root.
    /// </summary>
    GameObject prefab_singleValue;

    Transform towerContent;

    Transform cardContent;

    public override UILayer Layer
    {
        get
        {
            return UILayer.Net;
        }
    }

    protected override void OnLoad()
    {
        prefab_singleValue = transform.Find("singleValue").gameObject;

        LevelPassTime = transform.Find("StatisticTab/2/data1/value").GetComponent<Text>();
        ZombieKillNum = transform.Find("StatisticTab/2/data2/value").GetComponent<Text>();

        towerContent = transform.Find("StatisticTab/3/data4/Viewport/Content");

        cardContent = transform.Find("StatisticTab/4/data4/Viewport/Content");

        MineNum = transform.Find("StatisticTab/5/data3/value").GetComponent<Text>();
        MineDamage = transform.Find("StatisticTab/5/data4/value").GetComponent<Text>();
        RoadDefence = transform.Find("StatisticTab/5/data2/value").GetComponent<Text>();
        RoadNum = transform.Find("StatisticTab/5/data1/value").GetComponent<Text>();

        transform.Find("closeBtn").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            UIManager.Hide<UIStatistic>();
        });
    }

    protected override void OnFixedUpdate()
    {

    }

    protected override void OnShow(params object[] paramObjects)
    {
        // Paired with OnClickButton(false) in OnHide.
        UIMainProp.Inst.OnClickButton(true);
        Refresh_OnShow();
    }

    protected override void OnHide()
    {
        UIMainProp.Inst.OnClickButton(false);
    }

    private void Refresh_OnShow()
    {
        LevelPassTime.text = StatisticManager.Inst.GetData(StatisticType.LevelPassTime).ToString();
        ZombieKillNum.text = StatisticManager.Inst.GetData(StatisticType.ZombieKillNum).ToString();

        RoadDefence.text = StatisticManager.Inst.GetData(StatisticType.RoadDefence).ToString();
        RoadNum.text = StatisticManager.Inst.GetData(StatisticType.RoadNum).ToString();
        MineNum.text = StatisticManager.Inst.GetData(StatisticType.MineNum).ToString();
        MineDamage.text = StatisticManager.Inst.GetData(StatisticType.MineDamage).ToString();

        int _towerCount = StatisticManager.Inst.levelTowersStatictic.Count;
        // The pool only grows: with 3 children and 5 towers, 2 clones are added; with 5 children
        // and 3 towers, none are added and rows 3 and 4 are hidden below.
        if (towerContent.childCount < _towerCount)
        {
            int differ = _towerCount - towerContent.childCount;
            for (int i = 0; i < differ; i++)
            {
                GameObject go = GameObject.Instantiate(prefab_singleValue);
                // Passing false keeps the template's local layout instead of preserving its world
                // position.
                go.transform.SetParent(towerContent, false);
                go.gameObject.SetActive(true);
            }
        }
        // Keys are copied to a list so that row i matches the i-th key of the dictionary's
        // enumeration.
        List<int> _towerKeys = new List<int>(StatisticManager.Inst.levelTowersStatictic.Keys);
        for (int i = 0; i < StatisticManager.Inst.levelTowersStatictic.Count; i++)
        {
            Transform singleObj = towerContent.GetChild(i);
            singleObj.gameObject.SetActive(true);
            // The tower's Menulevel is appended only when CheckpointAIManager finds a tower for
            // that id; otherwise only the unit name is shown.
            if (CheckpointAIManager.Inst.Get_TowerWithId(_towerKeys[i]) != null)
            {
                singleObj.Find("0/value").GetComponent<Text>().text = TRoomcontentReader.Lookup(_towerKeys[i]).Unitname + " " + TRoomcontentReader.Lookup(_towerKeys[i]).Menulevel;
            }
            else
            {
                singleObj.Find("0/value").GetComponent<Text>().text = TRoomcontentReader.Lookup(_towerKeys[i]).Unitname;
            }
            singleObj.Find("1/value").GetComponent<Text>().text = StatisticManager.Inst.GetData(StatisticType.TowerDamage, _towerKeys[i]).ToString();
            // The third column divides the tower's damage by the LevelPassTime value, so 600
            // damage over 60 gives 10.
            singleObj.Find("2/value").GetComponent<Text>().text = (StatisticManager.Inst.GetData(StatisticType.TowerDamage, _towerKeys[i]) / StatisticManager.Inst.GetData(StatisticType.LevelPassTime)).ToString();
        }

        // Rows left over from earlier shows are hidden instead of destroyed.
        for (int i = _towerCount; i < towerContent.childCount; i++)
            towerContent.GetChild(i).gameObject.SetActive(false);

        // Cards use the same grow, fill and hide steps as towers, over levelCardsStatictic.
        int _cardCount = StatisticManager.Inst.levelCardsStatictic.Count;
        if (cardContent.childCount < _cardCount)
        {
            int differ = _cardCount - cardContent.childCount;
            for (int i = 0; i < differ; i++)
            {
                GameObject go = GameObject.Instantiate(prefab_singleValue);
                go.transform.SetParent(cardContent, false);
                go.gameObject.SetActive(true);
            }
        }
        List<int> _cardKeys = new List<int>(StatisticManager.Inst.levelCardsStatictic.Keys);
        for (int i = 0; i < StatisticManager.Inst.levelCardsStatictic.Count; i++)
        {
            Transform singleObj = cardContent.GetChild(i);
            singleObj.gameObject.SetActive(true);
            AICardHero _aiheroCard = CardManage.Inst.GetAICardHero(_cardKeys[i]);
            // Card level and order are appended only when CardManage has an AICardHero for that
            // id.
            if (_aiheroCard != null)
            {
                singleObj.Find("0/value").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(TCardReader.Lookup(_cardKeys[i]).Name) + " " + _aiheroCard.Level + " " + _aiheroCard.Order;
            }
            else
            {
                singleObj.Find("0/value").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(TCardReader.Lookup(_cardKeys[i]).Name);
            }
            singleObj.Find("1/value").GetComponent<Text>().text = StatisticManager.Inst.GetData(StatisticType.CardDamage, _cardKeys[i]).ToString();
            singleObj.Find("2/value").GetComponent<Text>().text = (StatisticManager.Inst.GetData(StatisticType.CardDamage, _cardKeys[i]) / StatisticManager.Inst.GetData(StatisticType.LevelPassTime)).ToString();
        }
        for (int i = _cardCount; i < cardContent.childCount; i++)
            cardContent.GetChild(i).gameObject.SetActive(false);
    }
}
