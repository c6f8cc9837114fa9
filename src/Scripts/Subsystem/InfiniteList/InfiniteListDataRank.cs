using UnityEngine;
using UnityEngine.UI;
using InfiniteList;

public class InfiniteListDataRank : InfiniteList.InfiniteList.InfiniteListData
{
    public int rank;
    public string name;
    public int level;//等级
    public int head;//头像
}

public class InfiniteListElementRank : InfiniteList.InfiniteList.InfiniteListElement
{
    public Text nameT;
    public Text rankT;
    public Text lvT;
    public Image Head;

    private InfiniteList.InfiniteList.InfiniteListScrollRect _scrollRect;
    private InfiniteListDataRank _data;

    public override void OnUpdateData(InfiniteList.InfiniteList.InfiniteListScrollRect scrollRect, InfiniteList.InfiniteList.InfiniteListData data)
    {
        base.OnUpdateData(scrollRect, data);
        _scrollRect = scrollRect;
        _data = data as InfiniteListDataRank;

        bool isMe = _data.rank == TempCampProp.Inst.myRankMessage.rank;
        //名字
        nameT.text = isMe ? TempCampProp.Inst.myRankMessage.name : _data.name;
        //等级
        lvT.text = _data.level.ToString();
        //排名
        rankT.text = _data.rank.ToString();
        //头像
        Head.sprite = HeadProp.Inst.headSpriteDic[_data.head];

        //情况排名物体
        string spriteName = "icon_barracks_phbhzsd_01";
        Transform tranImg = transform.Find("TempRankItem/player/Icon");
        string spriteName2 = "icon_barracks_phbhz_01";

        switch (_data.rank) {
            case 2:
                spriteName = "icon_barracks_phbhzsd_02";
                spriteName2 = "icon_barracks_phbhz_02";
                break;
            case 3:
                spriteName = "icon_barracks_phbhzsd_03";
                spriteName2 = "icon_barracks_phbhz_03";
                break;
            case 1:
                //缺省值都写在外面了，这里由于是对比3项，所以单独写
                break;
            default:
                spriteName = isMe ? "icon_barracks_phbhzsd_05" : "icon_barracks_phbhzsd_04";
                break;
        }
        transform.Find("TempRankItem").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_temppropobjicon, spriteName);

        bool show = _data.rank <= 3;
        tranImg.gameObject.SetActive(show);
        Color color = new Color(241f / 255, 241f / 255, 241f / 255, 1);
        Color colorA = new Color(86f / 255, 54f / 255, 54f / 255,1);
        
        if (show)
        {
            tranImg.GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_temppropobjicon,spriteName2);
        }
        lvT.color = isMe ? colorA : color;

        // 奖励
        TempCampProp.Inst.ChangeRankItem( transform.Find("TempRankItem/award"), _data.rank);
    }

    public override void OnClearData()
    {
        base.OnClearData();
    }
}
