/*
 * Timeline track for Click_Asset clips. Before building the mixer, it loads the Guide for each
 * clip into its asset, using the clip's display name as the guide ID.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[TrackClipType(typeof(Click_Asset))]
public class Click_Track : TrackAsset
{
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
        foreach (TimelineClip clip in GetClips())
        {
            Click_Asset asset = clip.asset as Click_Asset;
            // A display name such as "2204" parses to 2204; a name that is not an integer makes
            // int.Parse throw.
            asset.mGuide = GuideProp.Inst.GetGuide(int.Parse(clip.displayName));
        }
        return base.CreateTrackMixer(graph, go, inputCount);
    }


}
