// Stand-in for the ProCamera2D camera (Com.LuisPC.ProCamera2D), an asset that no package registry serves:
// the scene's one camera and its list of targets, which the timeline's clips add to and remove from.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPC.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour
    {
        public static ProCamera2D Instance { get; private set; }
        public readonly List<Transform> CameraTargets = new List<Transform>();

        void Awake() => Instance = this;

        public void AddCameraTarget(Transform target) => CameraTargets.Add(target);

        public void RemoveCameraTarget(Transform target) => CameraTargets.Remove(target);
    }
}
