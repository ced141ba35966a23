using System.Collections.Generic;
using UnityEngine.Playables;
using Com.LuisPC.ProCamera2D;

/// <summary>
/// Once the timeline's time passes a clip's start, adds that clip's camera target to the ProCamera2D
/// camera or removes it, as the clip's action says. Each clip acts once.
/// </summary>
public class PC2DAddOrRemoveCameraTargetMixerBehaviour : PlayableBehaviour
{
    readonly HashSet<PC2DAddOrRemoveCameraTargetBehaviour> done = new HashSet<PC2DAddOrRemoveCameraTargetBehaviour>();

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        for (int i = 0; i < playable.GetInputCount(); i++)
        {
            var clip = ((ScriptPlayable<PC2DAddOrRemoveCameraTargetBehaviour>)playable.GetInput(i)).GetBehaviour();
            if (playable.GetTime() < clip.ClipStartTime || !done.Add(clip))
            {
                continue;
            }
            if (clip.action == PC2DAddOrRemoveCameraTarget.AddCameraTarget)
            {
                ProCamera2D.Instance.AddCameraTarget(clip.cameraTarget);
            }
            else
            {
                ProCamera2D.Instance.RemoveCameraTarget(clip.cameraTarget);
            }
        }
    }
}
