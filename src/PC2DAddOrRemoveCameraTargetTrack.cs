using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

/// <summary>
/// Timeline track for PC2DAddOrRemoveCameraTargetClip: hands each clip its TimelineClip and creates the
/// mixer that carries out the clips' actions.
/// </summary>
public class PC2DAddOrRemoveCameraTargetTrack : TrackAsset
{
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
        foreach (var clip in GetClips())
        {
            ((PC2DAddOrRemoveCameraTargetClip)clip.asset).ClipReference = clip;
        }
        return ScriptPlayable<PC2DAddOrRemoveCameraTargetMixerBehaviour>.Create(graph, inputCount);
    }
}
