// Stand-in for the Spine runtime's core (namespace Spine): skeleton data as a list of named
// animations with their lengths, a Skeleton that keeps its tint, and an AnimationState whose tracks
// really play: each Update advances a track's time and raises Complete when a one-shot animation
// reaches its end, and at every loop end of a looping one. No bones, slots or meshes; nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace Spine
{
    /// <summary>A list whose backing array callers read directly; here the array is exactly as long as the list.</summary>
    public class ExposedList<T>
    {
        public T[] Items;

        public ExposedList(IEnumerable<T> items) { Items = items.ToArray(); }
    }

    public class Animation
    {
        public string name;
        public float duration;

        public Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }

        public string Name { get { return name; } }
        public float Duration { get { return duration; } }
    }

    public class SkeletonData
    {
        public ExposedList<Animation> animations;

        public SkeletonData(IEnumerable<Animation> animations) { this.animations = new ExposedList<Animation>(animations); }

        public ExposedList<Animation> Animations { get { return animations; } }

        /// <summary>The animation of that name, or null if the skeleton has none.</summary>
        public Animation FindAnimation(string animationName)
        {
            return animations.Items.FirstOrDefault(a => a.name == animationName);
        }
    }

    /// <summary>The posed skeleton of one SkeletonAnimation; only its tint is kept.</summary>
    public class Skeleton
    {
        public float R = 1f, G = 1f, B = 1f, A = 1f;
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; internal set; }
        /// <summary>Seconds this entry has played (already scaled by the component's timeScale).</summary>
        public float TrackTime { get; internal set; }
        /// <summary>A one-shot entry that reached its end; it stays on its track, holding the last frame.</summary>
        public bool IsComplete { get; internal set; }
    }

    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class AnimationState
    {
        private const float Tolerance = 1e-4f;
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public event TrackEntryDelegate Complete;

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        /// <summary>Replaces what the track plays with the animation, from its start.</summary>
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            var entry = new TrackEntry { Animation = animation, Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex < tracks.Count) tracks[trackIndex] = null;
        }

        /// <summary>Advances every track by delta seconds and raises Complete for a track whose animation end was passed.</summary>
        public void Update(float delta)
        {
            if (delta <= 0f) return;
            foreach (TrackEntry entry in tracks.ToArray())
            {
                if (entry == null) continue;
                // Ends are met within a small tolerance so that frame steps summed in floats
                // (50 x 0.02) finish a 1 s animation on the 50th frame.
                float before = entry.TrackTime + Tolerance;
                entry.TrackTime += delta;
                float after = entry.TrackTime + Tolerance;
                float duration = entry.Animation.Duration;
                bool completed;
                if (entry.Loop)
                {
                    completed = duration <= 0f || (int)(after / duration) > (int)(before / duration);
                }
                else
                {
                    completed = !entry.IsComplete && after >= duration;
                    if (completed) entry.IsComplete = true;
                }
                if (completed) Complete?.Invoke(entry);
            }
        }
    }
}
