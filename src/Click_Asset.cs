/*
 * Timeline clip for a guide click step. CreatePlayable builds a Click_Behaviour and hands it this
 * asset, from which it reads the Guide that Click_Track assigns.
 */
using UnityEngine;
using UnityEngine.Playables;


[System.Serializable]
public class Click_Asset : PlayableAsset
{

    public string UIName;     //UI名字
    public string TargetPath; //目标触摸的物体路径
    public bool IsHand;       //是否显示手手
    public Vector2 handPos;   //手手的位置偏移
    public Guide mGuide;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject go)
    {
        var scriptPlayable = ScriptPlayable<Click_Behaviour>.Create(graph);
        DebugGame.Log("check clickasset " + name);
        var clickBehaviour = scriptPlayable.GetBehaviour();
        clickBehaviour.mAsset = this;
        return scriptPlayable;
    }
}
