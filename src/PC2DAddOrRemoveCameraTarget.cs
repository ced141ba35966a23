/// <summary>
/// What a PC2DAddOrRemoveCameraTargetClip does to its camera target when the timeline reaches it.
/// </summary>
public enum PC2DAddOrRemoveCameraTarget
{
    AddCameraTarget,
    RemoveCameraTarget
}
