/*
 * Data types for showing a list of rewards. PresentationRewards holds one reward's type, id,
 * rarity, level and count. UIPresentationRewardsMessage carries a list of them to a view, and
 * PresentationRewardsItem groups the UI parts that show one reward.
 */
using System.Collections.Generic;

public class PresentationRewardsItem
{
    public UnityEngine.GameObject itemObj;
    public UnityEngine.UI.Image bg;
    public UnityEngine.UI.Image icon;
    public UnityEngine.UI.Image lvBg;
    public MultiText lvText;
    public MultiText NumberText;

}

public class PresentationRewards
{
    public int type;

    public int id;

    public int rarity;

    public int lv;

    public int numebr;

    public PresentationRewards(int type, int id, int rarity, int lv, int numebr)
    {
        this.type = type;
        this.id = id;
        this.rarity = rarity;
        this.lv = lv;
        this.numebr = numebr;
    }
}

public class UIPresentationRewardsMessage
{
    public List<PresentationRewards> presentationRewards;

    public UIPresentationRewardsMessage(List<PresentationRewards> presentationRewards)
    {
        // The caller's list object is kept as is, so later changes to it show through this
        // message.
        this.presentationRewards = presentationRewards;
    }
}
