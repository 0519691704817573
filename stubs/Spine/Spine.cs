// Stand-in for the Spine runtime and Spine's Unity runtime: AnimationState, TrackEntry, Event, SkeletonAnimation, SpineAnimation, SkeletonRagdoll2D. There is no skeleton data, so events fire only through RaiseEvent.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    /// <summary>An animation known only by its name.</summary>
    public class Animation
    {
        public Animation(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>An animation set on a track.</summary>
    public class TrackEntry
    {
        internal TrackEntry(Animation animation)
        {
            Animation = animation;
        }

        public Animation Animation { get; }
    }

    /// <summary>The data of an event as keyed in the skeleton's animations.</summary>
    public class EventData
    {
        public EventData(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>One firing of an animation event.</summary>
    public class Event
    {
        public Event(EventData data)
        {
            Data = data;
        }

        public EventData Data { get; }
    }

    /// <summary>The animations on each track, their time scale, and the animation event.</summary>
    public class AnimationState
    {
        private readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public float TimeScale { get; set; } = 1f;

        public event Action<TrackEntry, Event> Event;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry(new Animation(animationName));
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out TrackEntry entry) ? entry : null;

        /// <summary>Fires the event of that name from the entry on track 0, as the skeleton data would.</summary>
        public void RaiseEvent(string name)
        {
            Event?.Invoke(GetCurrent(0), new Event(new EventData(name)));
        }
    }
}

namespace Spine.Unity
{
    /// <summary>Marks a string field as the name of one of the skeleton's animations.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimationAttribute : Attribute
    {
        public SpineAnimationAttribute(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false)
        {
        }
    }

    /// <summary>A skeleton's animation component; each instance gets its own state when it wakes, as Spine's Initialize does.</summary>
    public class SkeletonAnimation : MonoBehaviour
    {
        public Spine.AnimationState state = new Spine.AnimationState();

        private void Awake()
        {
            state = new Spine.AnimationState();
        }
    }
}

namespace Spine.Unity.Modules
{
    /// <summary>Turns a skeleton into a ragdoll; the stand-in's ragdoll is one body on a child object.</summary>
    public class SkeletonRagdoll2D : MonoBehaviour
    {
        public Rigidbody2D RootRigidbody { get; private set; }

        public void Apply()
        {
            if (RootRigidbody != null)
            {
                return;
            }
            GameObject root = new GameObject("RagdollRoot");
            root.transform.SetParent(transform);
            root.transform.position = transform.position;
            RootRigidbody = root.AddComponent<Rigidbody2D>();
        }
    }
}
