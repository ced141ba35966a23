/*
 * Builds a timeline by hand with one ProCamera2D add/remove-target track, binds the clips' exposed
 * reference to a transform, and steps the engine to check that the camera's target list changes
 * only when each clip's start is passed. The helper creates a clip on the track with a start time
 * and an action, and points it at the exposed name "Target". A second test checks the lines
 * printed by the room transition example.
 */
using Com.LuisPC.ProCamera2D;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Xunit;

public class TimelineTests : GameTest
{
    static TimelineClip Clip(PC2DAddOrRemoveCameraTargetTrack track, double start, PC2DAddOrRemoveCameraTarget action)
    {
        var clip = track.CreateClip<PC2DAddOrRemoveCameraTargetClip>();
        clip.start = start;
        var asset = (PC2DAddOrRemoveCameraTargetClip)clip.asset;
        asset.template.action = action;
        // This name must match the key the test binds on the director with SetReferenceValue, or
        // the clip has no target to resolve.
        asset.cameraTarget.exposedName = "Target";
        return clip;
    }

    [Fact]
    public void ClipsNameThemselvesAndAddThenRemoveTheirTargetWhenTheTimelinePassesTheirStart()
    {
        Game.Start();
        var camera = new GameObject("Camera").AddComponent<ProCamera2D>();
        var target = new GameObject("Target").transform;
        var timeline = new TimelineAsset();
        var track = timeline.CreateTrack<PC2DAddOrRemoveCameraTargetTrack>();
        var add = Clip(track, 1, PC2DAddOrRemoveCameraTarget.AddCameraTarget);
        var remove = Clip(track, 2, PC2DAddOrRemoveCameraTarget.RemoveCameraTarget);
        var director = new GameObject("Director").AddComponent<PlayableDirector>();
        director.playableAsset = timeline;
        director.SetReferenceValue("Target", target);

        director.Play();
        // The display names are set by the time Play returns, one for each action.
        Assert.Equal("Add Camera Target", add.displayName);
        Assert.Equal("Remove Camera Target", remove.displayName);
        // The add clip starts at 1 s, so the list is empty at 0.98 s and holds the target at 1.02
        // s.
        Engine.Run(0.98f);
        Assert.Empty(camera.CameraTargets);
        Engine.Run(0.04f);
        Assert.Equal(new[] { target }, camera.CameraTargets);
        Engine.Run(0.98f);
        // At 2.00 s the target is still there once, not twice. Just past the 2 s start of the
        // remove clip it is gone, and it stays gone once both clips are behind.
        Assert.Single(camera.CameraTargets);
        Engine.Run(0.04f);
        Assert.Empty(camera.CameraTargets);
        Engine.Run(1f);
        Assert.Empty(camera.CameraTargets);
    }

    [Fact]
    public void RoomEventsPrintTheCurrentAndPreviousRoom()
    {
        var rooms = new GameObject("Rooms").AddComponent<RoomsEventsExample>();
        rooms.StartedRoomTransition(2, 1);
        rooms.FinishedRoomTransition(2, 1);
        // Carriage returns are removed so the check works whatever newline Console uses.
        Assert.Equal("Started Room Transition - Current Room:2 - Previous Room:1\nFinished Room Transition - Current Room:2 - Previous Room:1\n", Printed().Replace("\r", ""));
    }
}
