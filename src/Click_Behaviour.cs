/*
 * Runs a guide step when its clip starts. Guide10 steps dispatch by guide ID to timeline switches,
 * camera moves and UI changes without pausing. Other steps may be skipped when a tower's Menulevel
 * is already 3 or more; otherwise they may show UIGuide and then pause the director.
 */
using UnityEngine;
using UnityEngine.Playables;

public class Click_Behaviour : PlayableBehaviour
{
    public Click_Asset mAsset;
    /// <summary>
    /// Set only on the pausing path, so Guide10 steps and skipped steps run again on every play.
    /// </summary>
    bool IsPlayed = false;
    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        DebugGame.Log("check clickbehaviour cc "+mAsset.mGuide);
        if (!IsPlayed)
        {
            if (mAsset.mGuide.Type == (int)GuideType.Guide10)
            {
                Click_Trigger_Event(mAsset.mGuide.ID);
                return;
            }
            // Guides 2204–2206 check the tower with facility id 22 in room 3, and 2210–2212 the
            // tower with id 11 in room 2. At Menulevel 3 or more, UIGuideEvent(8) is sent and the
            // step returns without pausing.
            if (mAsset.mGuide.ID == 2204 || mAsset.mGuide.ID == 2205 || mAsset.mGuide.ID == 2206)
            {
                if ((MapManagerProp.Inst.GetRoom(3) as TowerRoom).GetAITower_WithFacId(22).Menulevel >= 3)
                {
                    GlobalNotifier.Notify(EventProp.UIGuideEvent.Name, new EventProp.UIGuideEvent(8));
                    return;
                }
            }
            else if (mAsset.mGuide.ID == 2210 || mAsset.mGuide.ID == 2211 || mAsset.mGuide.ID == 2212)
            {
                if ((MapManagerProp.Inst.GetRoom(2) as TowerRoom).GetAITower_WithFacId(11).Menulevel >= 3)
                {
                    GlobalNotifier.Notify(EventProp.UIGuideEvent.Name, new EventProp.UIGuideEvent(8));
                    return;
                }
            }

            GuideType guideType =(GuideType)mAsset.mGuide.Type;
            // Other types still pause the director but show no UIGuide.
            if (guideType==GuideType.Guide3||guideType==GuideType.Guide4||guideType==GuideType.Guide6 || guideType == GuideType.Guide7)
            {
                UIManager.Show<UIGuide>(mAsset.mGuide);
            }

            IsPlayed = true;
            DebugGame.Log("check dialog Pause ");
            // The director stays paused until something outside this behaviour resumes it.
            TimelineManager.Inst.MDirector.Pause();
        }
    }

    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
    }

    /// <summary>
    /// 触发事件类型的 故事线的切换
    /// </summary>
    void Click_Trigger_Event(int _guideId)
    {
        // IDs not listed here do nothing.
        switch (_guideId)
        {
            case 104:
                TimelineManager.Inst.Switch_SubTimeline(23, 2, 0);
                break;
            case 105:
                TimelineManager.Inst.Check_Guide101();
                break;
            // Cases 106 and 108 move the sub timeline and then also switch the main timeline.
            case 106:
                TimelineManager.Inst.Switch_SubTimeline(23, 4, 0);
                TimelineManager.Inst.Switch_Timeline(1, 8);
                break;
            case 107:
                TimelineManager.Inst.Check_Guide102();
                break;
            case 108:
                TimelineManager.Inst.Switch_SubTimeline(23, 6, 0);
                TimelineManager.Inst.Switch_Timeline(1, 9);
                break;
            case 109:
                TimelineManager.Inst.Check_Guide103();
                break;
            case 110:
                DoTweenManager.Inst.CameraMoveTween_Guide_110();
                break;
            case 111:
                // Ending the cutscene is delayed by one second.
                DoTweenManager.Inst.DelayFunction(1f, () => { TimelineManager.Inst.End_Cg(1); });
                break;
            case 204:
                TimelineManager.Inst.Switch_SubTimeline(24, 2, 0);
                break;
            case 205:
                TimelineManager.Inst.Check_Guide2_Over(0);
                break;
            case 206:
                TimelineManager.Inst.Switch_SubTimeline(24, 4, 0);
                TimelineManager.Inst.Switch_Timeline(2, 9.5f);
                break;
            case 207:
                TimelineManager.Inst.Check_Guide2_Over(1);
                break;
            case 208:
                DoTweenManager.Inst.DelayFunction(1f, () => { TimelineManager.Inst.End_Cg(2); });
                break;
            case 209:
                DoTweenManager.Inst.CameraMoveTween_Guide_110();
                break;
            // 904, 1005 and 1101 enter guide mode. 906, 1006 and 1103 leave it, and each passes
            // its own number, 1 to 3, to Callback_CloseOtherTimelinemanger.
            case 904:
                EnterGuide();
                break;
            case 1005:
                GuideManager.Inst.EnterGuideZombie2();
                EnterGuide();
                break;
            case 906:
                GuideManager.Inst.ExitGuideZombie1();
                ExitGuide();
               
                TimelineManager.Inst.Callback_CloseOtherTimelinemanger(1);
                break;
            case 1006:
                GuideManager.Inst.ExitGuideZombie2();
                ExitGuide();
                TimelineManager.Inst.Callback_CloseOtherTimelinemanger(2);
                break;
            case 1101:
                // The roadback switch is turned off here and turned back on only by case 1103,
                // after ExitGuide.
                GuideManager.Inst.ControlRoadbackSwitch(false);
                GuideManager.Inst.JeepRoadbackDestory();
                EnterGuide();
                break;
            case 1103:
                ExitGuide();
                GuideManager.Inst.ControlRoadbackSwitch(true);
                TimelineManager.Inst.Callback_CloseOtherTimelinemanger(3);
                break;
            case 2107:
                // The initial time and flag are set before notifying event 9, so listeners can
                // read them.
                GuideManager.Inst.Guide_initialTime = 3.2f;
                GuideManager.Inst.IsGuide2107 = true;
            
                GlobalNotifier.Notify(EventProp.UIGuideEvent.Name,new EventProp.UIGuideEvent(9,"",true));
                
                break;
            case 2114:
                GlobalNotifier.Notify(EventProp.UIGuideEvent.Name,new EventProp.UIGuideEvent(10,"",true));
                break;
            case 4102:
                DoTweenManager.Inst.DelayFunction(1f, () => { TimelineManager.Inst.End_Cg(3); });
                break;
        }
    }

    /// <summary>
    /// Turns off game-camera control for the guide and hides both main UIs; ExitGuide undoes this
    /// in reverse order.
    /// </summary>
    private void EnterGuide()
    {
        CameraManager.Inst.ControlGameCamera_GuideCg(false);
        UIManager.Hide<UIMain>();
        UIManager.Hide<UIMain2>();
    }

    private void ExitGuide()
    {
        UIManager.Show<UIMain>();
        UIManager.Show<UIMain2>();
        CameraManager.Inst.ControlGameCamera_GuideCg(true);
        GuideManager.Inst.ExitGuide();
    }
}
