/*
 * Tracks a bunker's shelter capacity and runs the failed-defence ending. OnGetEfficacy adds
 * efficacy 44 to fortressSoace. EndResinTide hands that capacity to AIManager, which returns the
 * sheltered humans and fills the evicted list, then sets isEndResin and calls ChangeState. While
 * the flag is set, OnUpdate ticks the sheltered humans. Once more than 3 seconds have passed since
 * stateTime, it passes both lists to BunkerAppear, clears them, resets the flag, saves the map and
 * may start guide 29. EndResinTide must run first, or OnUpdate does nothing.
 */
using System.Collections.Generic;

public class BunkerRoom : BaseRoom
{
    protected float fortressSoace;

    private bool isEndResin;
    private List<AIHuman> blessList = new List<AIHuman>();//本次庇佑列表  - 做进场动画
    private List<AIHuman> carList = new List<AIHuman>();//本次驱逐列表




    /// <summary>
    /// Values under key 44 are added, never assigned, so repeated calls stack: 2 then 3 gives 5.
    /// </summary>
    protected override void OnGetEfficacy(Dictionary<int, float> _dic)
    {
        base.OnGetEfficacy(_dic);
        foreach (var effect in _dic)
        {
            if (effect.Key == 44)
            {
                fortressSoace += effect.Value;
            }
        }
    }
    public bool IsEndResin
    {
        get
        {
            return isEndResin;
        }
    }


    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Only sheltered humans get Update calls here, so they keep animating during the delay.
        if (isEndResin)
        {
            foreach (AIHuman human in blessList)
            {
                human.Update();
            }
           // This block clears isEndResin, so it runs once per ending until EndResinTide sets the
           // flag again.
           if(TimeManager.TimeTime - stateTime > 3.0f)
            {
                MapManagerProp.Inst.SetDateDooHP(false);
                TimeManager.Inst.EndResinTide();
                DebugGame.Log("执行地堡出人逻辑  离场" + AIManager.Inst.HumanList.Count);
                // It receives the same list objects that are cleared just below, so the clearing
                // must come after this call.
                AIManager.Inst.BunkerAppear(blessList, carList);

                UIManager.Hide<UIMask>();
                blessList.Clear();
                carList.Clear();
                isEndResin = false;
                MapManagerProp.Inst.WriteMapDateJson();
                GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(RefreshResTypeProp.buildRefreshResEvent));
                //刷新日志条
                DailyPaperManager.Inst.NumberDaysRefresh_FailureDefend();

                //防御失败后进行引导
                if (GuideProp.Inst.Check_Timeline(29) == false)
                {
                    DoTweenManager.Inst.DelayFunction(1f, delegate
                    {
                        GuideManager.Inst.EnterGuideOnce(29);

                    });

                }
            }
        }
    }

   

    public void EndResinTide()
    {
        SoundManager.Inst.ShopMianSoundS();
        SoundManager.Inst.playNGClip(SoundEffect.FailureDefend, false);
        isEndResin = true;
        DebugGame.LogError("地堡庇佑人数" + fortressSoace);
        // The float capacity is truncated, so 4.7 shelters 4. carList is filled through ref, and
        // blessList is replaced by the returned list.
        blessList = AIManager.Inst.EndResinTide((int)fortressSoace, ref carList);
        ChangeState();
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(RefreshResTypeProp.attrRefreshResEvent));
    }

    public bool GetIsEndResin()
    {
        return isEndResin;
    }



  

}
