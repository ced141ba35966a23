// Stand-in for Unity's Playables and Timeline (UnityEngine.Playables, UnityEngine.Timeline), which no
// package registry serves: the members that the game's timeline clips and track call, a timeline asset
// that holds tracks and their clips, and a director that builds the timeline's graph, resolves its exposed
// references, starts it and moves its time each frame.
using System;
using System.Collections.Generic;
using System.Linq;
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
    public struct FrameData { }

    public class PlayableBehaviour : ICloneable
    {
        public virtual void OnGraphStart(Playable playable) { }

        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }

        public object Clone() => MemberwiseClone();
    }

    internal class PlayableNode
    {
        internal PlayableBehaviour behaviour;
        internal readonly List<Playable> inputs = new List<Playable>();
        internal double time;

        internal IEnumerable<PlayableNode> All() => inputs.SelectMany(input => input.node.All()).Prepend(this);
    }

    public struct Playable
    {
        internal PlayableNode node;

        public int GetInputCount() => node.inputs.Count;

        public Playable GetInput(int inputIndex) => node.inputs[inputIndex];

        public double GetTime() => node.time;
    }

    public struct PlayableGraph
    {
        internal IExposedPropertyTable resolver;

        public IExposedPropertyTable GetResolver() => resolver;
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        internal PlayableNode node;

        /// <summary>A playable with a new behaviour; the director connects its inputs.</summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount) => Create(graph, new T());

        /// <summary>The behaviour is a copy of the template's fields.</summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template) => new ScriptPlayable<T> { node = new PlayableNode { behaviour = (T)(template ?? new T()).Clone() } };

        public T GetBehaviour() => (T)node.behaviour;

        public static implicit operator Playable(ScriptPlayable<T> playable) => new Playable { node = playable.node };

        public static explicit operator ScriptPlayable<T>(Playable playable) => new ScriptPlayable<T> { node = playable.node };
    }

    public abstract class PlayableAsset : Object
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    /// <summary>Plays its timeline from the start when Play is called, one frame's time a frame.</summary>
    public class PlayableDirector : Behaviour, IExposedPropertyTable
    {
        public PlayableAsset playableAsset;
        public double time;
        readonly Dictionary<string, Object> references = new Dictionary<string, Object>();
        PlayableNode root;

        public void SetReferenceValue(string id, Object value) => references[id] = value;

        public Object GetReferenceValue(string id, out bool idValid)
        {
            idValid = id != null && references.ContainsKey(id);
            return idValid ? references[id] : null;
        }

        public void Play()
        {
            time = 0;
            root = playableAsset.CreatePlayable(new PlayableGraph { resolver = this }, gameObject).node;
            foreach (var node in root.All()) node.behaviour?.OnGraphStart(new Playable { node = node });
            Evaluate();
        }

        void Update()
        {
            if (root == null) return;
            time += Time.deltaTime;
            Evaluate();
        }

        void Evaluate()
        {
            foreach (var node in root.All())
            {
                node.time = time;
                node.behaviour?.ProcessFrame(new Playable { node = node }, new FrameData(), null);
            }
        }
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
        public Object asset;
    }

    public abstract class TrackAsset : Object
    {
        readonly List<TimelineClip> clips = new List<TimelineClip>();

        public TimelineClip CreateClip<T>() where T : PlayableAsset, new()
        {
            var clip = new TimelineClip { asset = new T(), displayName = typeof(T).Name };
            clips.Add(clip);
            return clip;
        }

        public IEnumerable<TimelineClip> GetClips() => clips;

        public abstract Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount);
    }

    public class TimelineAsset : PlayableAsset
    {
        readonly List<TrackAsset> tracks = new List<TrackAsset>();

        public T CreateTrack<T>() where T : TrackAsset, new()
        {
            var track = new T();
            tracks.Add(track);
            return track;
        }

        /// <summary>The graph: under its root each track's mixer, and under that a playable for each of the track's clips.</summary>
        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            var root = new Playable { node = new PlayableNode() };
            foreach (var track in tracks)
            {
                var mixer = track.CreateTrackMixer(graph, owner, track.GetClips().Count());
                foreach (var clip in track.GetClips()) mixer.node.inputs.Add(((PlayableAsset)clip.asset).CreatePlayable(graph, owner));
                root.node.inputs.Add(mixer);
            }
            return root;
        }
    }
}
