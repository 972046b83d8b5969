// Stands in for the Spine runtime (namespace Spine): Animation, Event, EventData, Skeleton,
// AnimationState and TrackEntry. A plain stand-in written for this project: there are no bones
// or meshes; an animation is a name, a length and timed events, and AnimationState raises Event
// and Complete as its time passes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class EventData
    {
        public string Name { get; }
        public EventData(string name) { Name = name; }
    }

    public class Event
    {
        public EventData Data { get; }
        public float Time { get; }
        public Event(float time, EventData data) { Time = time; Data = data; }
    }

    /// <summary>Placeholder animation data: a name, a length in seconds and events at given times.</summary>
    public class Animation
    {
        public string name;
        public float Duration;
        public List<Event> Events = new List<Event>();

        public Animation(string name, float duration, params (string eventName, float time)[] events)
        {
            this.name = name;
            Duration = duration;
            foreach (var (eventName, time) in events) Events.Add(new Event(time, new EventData(eventName)));
            Events.Sort((a, b) => a.Time.CompareTo(b.Time));
        }
    }

    /// <summary>Skin, slot attachments and tint: nothing is drawn and nothing reads them back, so none is kept.</summary>
    public class Skeleton
    {
        public void SetSkin(string skinName) { }

        public void SetAttachment(string slotName, string attachmentName) { }

        public void SetToSetupPose() { }

        public void SetColor(Color color) { }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }
        internal bool done;                          // a non-looping entry that has completed
        internal float passTime;                     // time inside the current pass
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        internal List<Animation> animations;
        readonly SortedDictionary<int, TrackEntry> tracks = new SortedDictionary<int, TrackEntry>();
        public AnimationState(List<Animation> animations) { this.animations = animations ?? new List<Animation>(); }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var anim = animations.Find(a => a != null && a.name == animationName);
            if (anim == null) throw new ArgumentException("Animation not found: " + animationName);
            var entry = new TrackEntry { Animation = anim, TrackIndex = trackIndex, Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out var e) ? e : null;

        public void ClearTrack(int trackIndex) { tracks.Remove(trackIndex); }

        bool Current(TrackEntry e) => tracks.TryGetValue(e.TrackIndex, out var c) && ReferenceEquals(c, e);

        /// <summary>
        /// Moves every track on by delta seconds: each event whose time is reached is raised, and
        /// Complete at the end of each pass (a looping entry starts its next pass; a non-looping
        /// one completes once and holds its last frame). A handler that sets or clears the track
        /// ends the old entry's turn.
        /// </summary>
        public void Update(float delta)
        {
            if (delta <= 0f) return;
            var entries = new List<TrackEntry>(tracks.Values);
            foreach (var e in entries)
            {
                if (!Current(e) || e.done) continue;
                float d = e.Animation.Duration;
                float left = delta;
                int guard = 0;
                while (true)
                {
                    float from = e.passTime, to = from + left;
                    bool ends = to >= d;
                    foreach (var ev in e.Animation.Events)
                    {
                        if (ev.Time >= from && (ev.Time < to || (ends && ev.Time <= d)))
                        {
                            Event?.Invoke(e, ev);
                            if (!Current(e)) break;
                        }
                    }
                    if (!Current(e)) break;
                    if (!ends) { e.passTime = to; break; }
                    e.passTime = d;
                    left = to - d;
                    if (!e.Loop) e.done = true;
                    Complete?.Invoke(e);
                    if (!Current(e) || !e.Loop || d <= 0f || ++guard > 1000) break;
                    e.passTime = 0f;
                    if (left <= 0f) break;
                }
            }
        }
    }
}
