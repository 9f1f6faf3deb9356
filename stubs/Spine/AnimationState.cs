// Stand-in for the Spine runtime (namespace Spine): AnimationState, its TrackEntry and Animation, a small
// working replacement of the members this game calls. Nothing is drawn: each track plays its animation for
// the animation's duration. The owning component advances it every frame (Update(delta)). A non-looping
// entry raises Complete when its time reaches the duration and End when it leaves its track (done with
// nothing queued, replaced, or cleared); a looping entry raises Complete at the end of every loop. An entry
// queued with AddAnimation starts `delay` seconds after the previous entry started, or, for a delay <= 0,
// at the previous entry's end plus the delay.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string Name { get; private set; }
        public float duration;

        public Animation(string name, float duration)
        {
            Name = name;
            this.duration = duration;
        }
    }

    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop;
        // Seconds played; negative while an entry added to an empty track waits out its delay.
        public float TrackTime;
        // For a queued entry: seconds after the previous entry's start at which this one starts.
        public float Delay;

        internal int completions;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryDelegate Complete;
        public event TrackEntryDelegate End;

        private readonly SkeletonData data;
        // Per track: the current entry first, then the queued ones.
        private readonly List<List<TrackEntry>> tracks = new List<List<TrackEntry>>();

        public AnimationState(SkeletonData data)
        {
            this.data = data;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            ClearTrack(trackIndex);
            TrackEntry entry = NewEntry(trackIndex, animationName, loop);
            tracks[trackIndex].Add(entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            List<TrackEntry> track = GetTrack(trackIndex);
            TrackEntry entry = NewEntry(trackIndex, animationName, loop);
            if (track.Count == 0)
            {
                entry.TrackTime = -Math.Max(0f, delay);
            }
            else
            {
                TrackEntry last = track[track.Count - 1];
                entry.Delay = delay > 0f ? delay : Math.Max(0f, last.Animation.duration + delay);
            }
            track.Add(entry);
            return entry;
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                ClearTrack(i);
            }
        }

        public void ClearTrack(int trackIndex)
        {
            List<TrackEntry> track = GetTrack(trackIndex);
            if (track.Count == 0)
            {
                return;
            }
            TrackEntry current = track[0];
            track.Clear();
            End?.Invoke(current);
        }

        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                List<TrackEntry> track = tracks[i];
                if (track.Count == 0)
                {
                    continue;
                }
                TrackEntry current = track[0];
                Advance(current, delta);
                while (track.Count > 0 && track[0] == current)
                {
                    if (track.Count > 1 && current.TrackTime >= track[1].Delay)
                    {
                        TrackEntry next = track[1];
                        float over = current.TrackTime - next.Delay;
                        track.RemoveAt(0);
                        End?.Invoke(current);
                        if (track.Count == 0 || track[0] != next)
                        {
                            break;
                        }
                        current = next;
                        Advance(current, over);
                    }
                    else
                    {
                        if (!current.Loop && current.TrackTime >= current.Animation.duration && track.Count == 1)
                        {
                            track.RemoveAt(0);
                            End?.Invoke(current);
                        }
                        break;
                    }
                }
            }
        }

        private void Advance(TrackEntry entry, float delta)
        {
            entry.TrackTime += delta;
            float duration = entry.Animation.duration;
            int done = entry.TrackTime < duration ? 0 : (entry.Loop && duration > 0f ? (int)(entry.TrackTime / duration) : 1);
            if (done > entry.completions)
            {
                entry.completions = done;
                Complete?.Invoke(entry);
            }
        }

        private TrackEntry NewEntry(int trackIndex, string animationName, bool loop)
        {
            Animation animation = data != null ? data.FindAnimation(animationName) : SkeletonData.Blank.FindAnimation(animationName);
            if (animation == null)
            {
                throw new ArgumentException("Animation not found: " + animationName, "animationName");
            }
            return new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop };
        }

        private List<TrackEntry> GetTrack(int trackIndex)
        {
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(new List<TrackEntry>());
            }
            return tracks[trackIndex];
        }
    }
}
