// Stand-in for the Spine runtime (spine-csharp, a licensed library that isn't here, nor the skeleton data): track
// entries, animation state and skeleton record what is asked; every animation lasts one second unless the host gives
// a skeleton's state the length of one of its animations (Durations).
using System;
using System.Collections.Generic;

namespace Spine
{
	public delegate void TrackEntryDelegate(TrackEntry trackEntry);

	public class Animation
	{
		public Animation(string name, float duration) { Name = name; Duration = duration; }
		public string Name { get; private set; }
		public float Duration { get; set; }
	}

	public class EventData
	{
		public EventData(string name) { Name = name; }
		public string Name { get; private set; }
	}

	public class Event
	{
		public Event(float time, EventData data) { Time = time; Data = data; }
		public EventData Data { get; private set; }
		public float Time { get; private set; }
	}

	public class TrackEntry
	{
		internal TrackEntry next;
		internal float startAt; // the previous entry's TrackTime at which this queued entry starts

		public TrackEntry(int trackIndex, string animationName, bool loop)
		{
			TrackIndex = trackIndex; Animation = new Animation(animationName, AnimationState.AnimationDuration); Loop = loop;
		}
		public int TrackIndex { get; private set; }
		public Animation Animation { get; private set; }
		public bool Loop { get; set; }
		public float TrackTime { get; set; }
		public float AnimationEnd { get { return Animation.Duration; } }
		public TrackEntry Next { get { return next; } }
		// A looped entry repeats; a non-looped one stays on its last frame.
		public float AnimationTime
		{
			get
			{
				float d = Animation.Duration;
				if (Loop) return d == 0f ? 0f : TrackTime % d;
				return IsComplete ? d : TrackTime;
			}
		}
		public bool IsComplete { get { return TrackTime >= AnimationEnd - AnimationState.Epsilon; } }
		public override string ToString() { return Animation.Name; }
	}

	public class AnimationState
	{
		public const float AnimationDuration = 1f; // no skeleton data: every animation lasts this long
		internal const float Epsilon = 1e-4f;      // so that 60 frames of 1/60 s make one second despite float sums
		internal object owner;
		readonly List<TrackEntry> tracks = new List<TrackEntry>();
		public Dictionary<string, float> Durations; // stand-in only: the skeleton data's lengths that aren't one second

		public event TrackEntryDelegate Start;

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		// Replaces the track's current entry and its queue.
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = NewEntry(trackIndex, animationName, loop);
			SetCurrent(trackIndex, entry);
			return entry;
		}

		// Queued after the track's last entry: starts when that one completes (a looped one: at the end of its current
		// cycle), plus delay; at once when the track is empty. (Real Spine counts a positive delay from the previous
		// entry's start; the game passes 0 or a current AnimationTime.)
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry last = GetCurrent(trackIndex);
			TrackEntry entry = NewEntry(trackIndex, animationName, loop);
			if (last == null) { SetCurrent(trackIndex, entry); return entry; }
			while (last.next != null) last = last.next;
			float d = last.AnimationEnd;
			float end = last.Loop && d > 0f ? d * (1 + (int)(last.TrackTime / d)) : Math.Max(d, last.TrackTime);
			entry.startAt = end + delay;
			last.next = entry;
			return entry;
		}

		TrackEntry NewEntry(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = new TrackEntry(trackIndex, animationName, loop);
			if (Durations != null && Durations.TryGetValue(animationName, out float d)) entry.Animation.Duration = d;
			return entry;
		}

		public void ClearTrack(int trackIndex) { if (trackIndex >= 0 && trackIndex < tracks.Count) tracks[trackIndex] = null; }

		public void Update(float delta)
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry current = tracks[i];
				if (current == null) continue;
				current.TrackTime += delta;
				while (current.next != null && current.TrackTime >= current.next.startAt - Epsilon)
				{
					TrackEntry next = current.next;
					next.TrackTime = Math.Max(0f, current.TrackTime - next.startAt);
					SetCurrent(i, next);
					current = next;
				}
			}
		}

		void SetCurrent(int trackIndex, TrackEntry entry)
		{
			while (tracks.Count <= trackIndex) tracks.Add(null);
			tracks[trackIndex] = entry;
			if (Start != null) Start(entry);
		}

		// Instantiate copies fields; a clone gets its own state that starts the same animations afresh.
		internal static AnimationState Own(ref AnimationState s, object holder)
		{
			if (s == null) s = new AnimationState();
			else if (s.owner != null && !ReferenceEquals(s.owner, holder))
			{
				AnimationState copy = new AnimationState { Durations = s.Durations };
				foreach (TrackEntry e in s.tracks) if (e != null) copy.SetAnimation(e.TrackIndex, e.Animation.Name, e.Loop);
				s = copy;
			}
			s.owner = holder;
			return s;
		}
	}

	public class Skin
	{
		public Skin(string name) { Name = name; }
		public string Name { get; private set; }
	}

	public class Skeleton
	{
		internal object owner;
		public readonly Dictionary<string, string> Attachments = new Dictionary<string, string>(); // slot -> attachment
		public Skin Skin { get; private set; }
		public bool flipX;
		public bool FlipX { get { return flipX; } set { flipX = value; } }

		public void SetSkin(string skinName) { Skin = skinName == null ? null : new Skin(skinName); }

		public void SetAttachment(string slotName, string attachmentName)
		{
			if (attachmentName == null) Attachments.Remove(slotName);
			else Attachments[slotName] = attachmentName;
		}

		// Instantiate copies fields; a clone gets its own skeleton set up like the original.
		internal static Skeleton Own(ref Skeleton s, object holder)
		{
			if (s == null) s = new Skeleton();
			else if (s.owner != null && !ReferenceEquals(s.owner, holder))
			{
				Skeleton copy = new Skeleton { Skin = s.Skin, flipX = s.flipX };
				foreach (KeyValuePair<string, string> a in s.Attachments) copy.Attachments[a.Key] = a.Value;
				s = copy;
			}
			s.owner = holder;
			return s;
		}
	}
}
