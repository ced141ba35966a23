 /*
  * Timeline clip asset that builds a playable around its own copy of the template behaviour. It
  * gives that copy the clip reference and the scene Transform the exposed reference resolves to in
  * the playing graph.
  */
 using UnityEngine;
 using UnityEngine.Playables;
 using UnityEngine.Timeline;

/// <summary>
/// Timeline Clip Asset
/// </summary>
[System.Serializable]
public class PC2DAddOrRemoveCameraTargetClip : PlayableAsset, ITimelineClipAsset
 {
     public ExposedReference<Transform> cameraTarget;
     public PC2DAddOrRemoveCameraTargetBehaviour template = new PC2DAddOrRemoveCameraTargetBehaviour();
     public TimelineClip ClipReference { get; set; }
     /// <summary>
     /// None means the clip claims no blending, looping or other optional Timeline features.
     /// </summary>
     public ClipCaps clipCaps => ClipCaps.None;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<PC2DAddOrRemoveCameraTargetBehaviour>.Create(graph, template);
        var clone = playable.GetBehaviour();
        clone.ClipReference = ClipReference;
        clone.cameraTarget = cameraTarget.Resolve(graph.GetResolver());
        return playable;
    }
}
