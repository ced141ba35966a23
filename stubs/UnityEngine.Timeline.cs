// Stand-in for Unity's Playables and Timeline (UnityEngine.Playables, UnityEngine.Timeline), which no
// package registry serves: the members that the game's timeline clips call.
using System;
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine
{
    /// <summary>Resolves the exposed references of a timeline against a scene.</summary>
    public interface IExposedPropertyTable
    {
        Object GetReferenceValue(string id, out bool idValid);
    }

    /// <summary>A reference from an asset to a scene object, bound by name in the graph's resolver.</summary>
    public struct ExposedReference<T> where T : Object
    {
        public string exposedName;
        public Object defaultValue;

        public T Resolve(IExposedPropertyTable resolver)
        {
            var value = resolver?.GetReferenceValue(exposedName, out _);
            return (value ?? defaultValue) as T;
        }
    }
}

namespace UnityEngine.Playables
{
    public class PlayableBehaviour : ICloneable
    {
        public virtual void OnGraphStart(Playable playable) { }

        public object Clone() => MemberwiseClone();
    }

    internal class PlayableNode
    {
        internal PlayableBehaviour behaviour;
    }

    public struct Playable
    {
        internal PlayableNode node;
    }

    public struct PlayableGraph
    {
        internal IExposedPropertyTable resolver;

        public IExposedPropertyTable GetResolver() => resolver;
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        internal PlayableNode node;

        /// <summary>The behaviour is a copy of the template's fields.</summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template) => new ScriptPlayable<T> { node = new PlayableNode { behaviour = (T)(template ?? new T()).Clone() } };

        public T GetBehaviour() => (T)node.behaviour;

        public static implicit operator Playable(ScriptPlayable<T> playable) => new Playable { node = playable.node };
    }

    public abstract class PlayableAsset : Object
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }
}

namespace UnityEngine.Timeline
{
    [Flags]
    public enum ClipCaps { None = 0 }

    public interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }

    public class TimelineClip
    {
        public double start;
        public string displayName;
    }
}
