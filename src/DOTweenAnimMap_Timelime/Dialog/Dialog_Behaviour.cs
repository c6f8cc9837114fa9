/*
 * Drives guide steps from a Unity Timeline track. When the track builds its mixer, it parses each
 * clip's display name as a guide ID and stores the matching guide record on the clip's asset. The
 * behaviour reads that record when its playable starts. Dialog guides show the guide UI, may play
 * a background animation, and pause the shared director, while switch guides choose the next
 * timeline. On pause, the behaviour clears the manager's dialog-over flag, but only if this
 * behaviour opened a dialog.
 */
#define JBDebug 

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Playables;
public class Dialog_Behaviour : PlayableBehaviour
{
    public Dialog_Asset mAsset;

    /// <summary>
    /// Set once a dialog has been shown and never reset here, so later plays of this behaviour
    /// instance skip all guide handling.
    /// </summary>
    private bool IsDialog = false;
    //Playable连接到父级时被调用
    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        if (IsDialog == false)
        { 
            DebugGame.Log("check guide Dialog_Behaviour " + mAsset.mGuide.ID + " : " + (GuideType)mAsset.mGuide.Type + " : " + mAsset.mGuide.Timeline);
            switch ((GuideType)mAsset.mGuide.Type)
            {
                case GuideType.Dialog:
                    // Returning here leaves IsDialog false, so a later play of the clip checks the
                    // guide again.
                    if (!GuideManager.Inst.Check_GuideLanguageOn(mAsset.mGuide.Dialog_StartId))
                    {
                        return;
                    }
                    UIManager.Show<UIGuide>(mAsset.mGuide);
                    if (mAsset.mGuide.Dialog_BackAni != "0")
                    {
                        TimelineManager.Inst.Play_BackAni(mAsset.mGuide.Dialog_BackAni);
                    }
                    IsDialog = true;
                    TimelineManager.Inst.Pause_mDirector();
                    // For these four IDs the director resumes right after the pause and
                    // dialog-over is set true, so the timeline keeps running while the dialog is
                    // open.
                    if (mAsset.mGuide.ID == 2801 || mAsset.mGuide.ID == 2804|| mAsset.mGuide.ID == 2811 || mAsset.mGuide.ID == 2814)//对话后只切换timeline
                    {
                        TimelineManager.Inst.SetDialog_Over(true);
                        TimelineManager.Inst.Play_mDirector();
                    }
                    break;
                case GuideType.Switch:
                    switch (mAsset.mGuide.Timeline)
                    {
                        case (int)TimeLineStore.Training_Start_0:
                        case (int)TimeLineStore.Training_Start_1:
                        case (int)TimeLineStore.Training_Start_2:
                        case (int)TimeLineStore.Training_Start_3:
                        case (int)TimeLineStore.Training_Hall_1:
                            TimelineManager.Inst.SP_ChooseBranch(mAsset.mGuide.Timeline);
                            break;
                        case (int)TimeLineStore.Recruitment:
                            // Recruitment goes to cast_0 when the first recruitment guide applies
                            // and to cast_1 otherwise; reaching cast_0 then moves on to cast_1.
                            if (GuideManager.Inst.IsGuideRecruitment1())
                            {
                                TimelineManager.Inst.Switch_Timeline((int)TimeLineStore.Recruitment_cast_0, 0.0f);
                            }
                            else
                            {
                                TimelineManager.Inst.Switch_Timeline((int)TimeLineStore.Recruitment_cast_1, 0.0f);
                            }
                            break;
                        case (int)TimeLineStore.Recruitment_cast_0:
                            TimelineManager.Inst.Switch_Timeline((int)TimeLineStore.Recruitment_cast_1, 0.0f);
                            break;
                    }
                    break;
            }
        }
    }
    //Playable断开连接时被调用
    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
        // Checking both flags means only a behaviour that opened a dialog resets the manager's
        // shared flag.
        if (IsDialog && TimelineManager.Inst.IsDialog_Over)
        {
            TimelineManager.Inst.SetDialog_Over(false);
        }
    }
}
//定义轨迹（添加轨迹菜单）
[UnityEngine.Timeline.TrackClipType(typeof(Dialog_Asset))]
public class Dialog_Track : UnityEngine.Timeline.TrackAsset
{
    //动态添加轨迹创建的Playable节点
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
        foreach (UnityEngine.Timeline.TimelineClip clip in GetClips())
        {
            Dialog_Asset d = clip.asset as Dialog_Asset;
            // Each clip's display name must be an integer guide ID, since int.Parse throws on
            // anything else.
            d.mGuide = GuideProp.Inst.GetGuide(int.Parse(clip.displayName));//根据timeline.clip名赋值 引导对象
        }
        return base.CreateTrackMixer(graph, go, inputCount);
    }
}
