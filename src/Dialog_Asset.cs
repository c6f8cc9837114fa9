/*
 * Timeline clip for a dialog guide step. CreatePlayable creates a Dialog_Behaviour and gives it
 * this asset, through which it reaches mGuide.
 */
using UnityEngine;
using UnityEngine.Playables;


[System.Serializable]
public class Dialog_Asset:PlayableAsset
{
    public Guide mGuide;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject go)
    {
        var scriptPlayable = ScriptPlayable<Dialog_Behaviour>.Create(graph);
        var dialogBehaviour = scriptPlayable.GetBehaviour();
        dialogBehaviour.mAsset = this;
        return scriptPlayable;
    }
}
