// Stand-in for the Spine runtime (namespace Spine): AnimationState, its TrackEntry and Animation, a small
// working replacement of the members this game calls. Nothing is drawn: each track plays its animation for
// the animation's duration. The owning component advances it every frame (Update(delta)). A non-looping
// entry leaves its track when its time reaches the duration with nothing queued; a looping one stays until
// it is replaced or cleared. An entry queued with AddAnimation starts `delay` seconds after the previous
// entry started, or, for a delay <= 0, at the previous entry's end plus the delay.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public float duration;

        public Animation(float duration)
        {
            this.duration = duration;
        }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop;
        // Seconds played; negative while an entry added to an empty track waits out its delay.
        public float TrackTime;
        // For a queued entry: seconds after the previous entry's start at which this one starts.
        public float Delay;
    }

    public class AnimationState
    {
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
            TrackEntry entry = NewEntry(animationName, loop);
            tracks[trackIndex].Add(entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            List<TrackEntry> track = GetTrack(trackIndex);
            TrackEntry entry = NewEntry(animationName, loop);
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
            GetTrack(trackIndex).Clear();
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
                current.TrackTime += delta;
                while (track.Count > 0 && track[0] == current)
                {
                    if (track.Count > 1 && current.TrackTime >= track[1].Delay)
                    {
                        TrackEntry next = track[1];
                        float over = current.TrackTime - next.Delay;
                        track.RemoveAt(0);
                        current = next;
                        current.TrackTime += over;
                    }
                    else
                    {
                        if (!current.Loop && current.TrackTime >= current.Animation.duration && track.Count == 1)
                        {
                            track.RemoveAt(0);
                        }
                        break;
                    }
                }
            }
        }

        private TrackEntry NewEntry(string animationName, bool loop)
        {
            return new TrackEntry { Animation = data.FindAnimation(animationName), Loop = loop };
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
