/*
 * Runtime part of a Timeline clip that holds a camera target and whether to add or remove it. At
 * graph start it renames its clip to match that choice, so ClipReference must already be set by
 * then.
 */
using UnityEngine;
 using UnityEngine.Playables;
 using UnityEngine.Timeline;

 /// <summary>
 /// Add or remove the behavior from Timeline
 /// </summary>
[System.Serializable]
public class PC2DAddOrRemoveCameraTargetBehaviour : PlayableBehaviour
 {
     public Transform cameraTarget;
     public PC2DAddOrRemoveCameraTarget action;
     
    public TimelineClip ClipReference { get; set; }
     public float ClipStartTime => (float) ClipReference.start;

    public override void OnGraphStart(Playable playable)
    {
        ClipReference.displayName = action == PC2DAddOrRemoveCameraTarget.AddCameraTarget ? "Add Camera Target" : "Remove Camera Target";
        base.OnGraphStart(playable);
    }
}
