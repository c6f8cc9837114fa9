/*
 * Binds one science hall entry to its row in a scrolling list and controls its upgrade marker and
 * a timed effect. Start must run before Update. It caches the scroll content three parents above
 * the row, the height of that content's parent, and the row's expected offset. Update hides the
 * effect once the row scrolls outside that window, and PlayerUescience replays it for two seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TechObjItem
{
    private SeqCallback _seq = new SeqCallback();
    public ScienceHall info;

    public Transform tran;
    public Image icon;
    public GameObject lvBg;
    public MultiText lv;
    public MultiText name;
    public GameObject selected;
    public GameObject lockobj;
    public GameObject Uescience2;
    public GameObject upObj;
    public int index;

    private RectTransform comTran;
    private RectTransform bag;
    private float h;
    private float thisy;

    public void Start()
    {
        comTran = tran.parent.parent.parent.GetComponent<RectTransform>();
        bag = comTran.parent.GetComponent<RectTransform>();
        h = bag.rect.height;
        // Row offset in content units: 225 plus 240 per index, so index 2 gives 705.
        thisy = 225 + index * 240;
    }


    public void PlayerUescience()
    {
        // Switching it off before on restarts the effect even when it is already active.
        Uescience2.SetActive(false);
        Uescience2.SetActive(true);
        _seq.GetSeq(2.0f, () =>
        {
            Uescience2.SetActive(false);
        });
    }

    public void Update()
    {
        if (Uescience2.activeSelf == true)
        {
            Vector3 tranPositon = comTran.anchoredPosition;
            // Hides the effect when the content has scrolled past the row or the gap exceeds the
            // viewport height. With thisy 705 and h 600, a content y of 800 or of 50 hides it.
            if (thisy - tranPositon.y < 0 || System.Math.Abs(thisy - tranPositon.y) > h)
            {
                Uescience2.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The marker shows only when the prerequisite type level is met and the entry can be upgraded
    /// or unlocked. For TypeID 3 and above, unlocking counts only if this ID is not in either of
    /// the two unlock slots.
    /// </summary>
    public void RefreshUpState()
    {
        bool scienceTypelv = info.Pre <= ScienceManage.Inst.GetScienceTypeLevel(info.TypeID);
        //判断小红点
        bool isup = false;
        if (info.TypeID < 3)
        {
            isup = ScienceManage.Inst.ScienceLvUpExpend((ScienceHallEffectEnum)info.ID);
        }
        else
        {
            isup = ScienceManage.Inst.ISUnlockST;
            for (int i = 0; i < 2; i++)
            {
                if ((int)ScienceManage.Inst.UnlockSTId(i) == info.ID)
                {
                    isup = false;
                    break;
                }
            }
        }
        upObj.SetActive(isup && scienceTypelv);
    }
}
