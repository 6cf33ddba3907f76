// Stand-in for Spine's runtime (namespace Spine) in the old 3.x form the game uses: AnimationState keeps
// each track's current animation and queue, and raises Complete (the old delegate: state, track, loop
// count) when a non-looping animation ends and at each loop of a looping one. There is no skeleton data,
// so every animation lasts Animation.DefaultDuration of game time; skeletons make slots as asked.
using System;
using System.Collections.Generic;

namespace Spine
{
	public class Animation
	{
		public static float DefaultDuration = 1f;

		public readonly string Name;
		public float Duration = DefaultDuration;

		public Animation (string name) { Name = name; }
	}

	public class TrackEntry
	{
		public Animation Animation;
		public bool Loop;
		public float Time, Delay, TimeScale = 1;
		internal TrackEntry next;
		internal int loops;
		internal bool completed;

		public override string ToString () { return Animation.Name; }
	}

	public class AnimationState
	{
		public delegate void CompleteDelegate (AnimationState state, int trackIndex, int loopCount);

		public event CompleteDelegate Complete;

		public float TimeScale = 1;

		readonly List<TrackEntry> tracks = new List<TrackEntry> ();

		public TrackEntry GetCurrent (int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks [trackIndex] : null;
		}

		public TrackEntry SetAnimation (int trackIndex, string animationName, bool loop)
		{
			var entry = new TrackEntry { Animation = new Animation (animationName), Loop = loop };
			SetCurrent (trackIndex, entry);
			return entry;
		}

		// Queued after the track's last entry; a delay <= 0 counts from that entry's end.
		public TrackEntry AddAnimation (int trackIndex, string animationName, bool loop, float delay)
		{
			var entry = new TrackEntry { Animation = new Animation (animationName), Loop = loop };
			TrackEntry last = GetCurrent (trackIndex);
			if (last == null) {
				SetCurrent (trackIndex, entry);
				return entry;
			}
			while (last.next != null)
				last = last.next;
			entry.Delay = delay <= 0 ? Math.Max (0, delay + last.Animation.Duration) : delay;
			last.next = entry;
			return entry;
		}

		public void ClearTrack (int trackIndex)
		{
			if (GetCurrent (trackIndex) != null)
				tracks [trackIndex] = null;
		}

		void SetCurrent (int trackIndex, TrackEntry entry)
		{
			while (tracks.Count <= trackIndex)
				tracks.Add (null);
			tracks [trackIndex] = entry;
		}

		// Moves every track on by delta seconds of game time.
		public void Update (float delta)
		{
			for (int i = 0; i < tracks.Count; i++) {
				TrackEntry e = tracks [i];
				if (e == null)
					continue;
				e.Time += delta * TimeScale * e.TimeScale;
				float length = e.Animation.Duration;
				if (e.Loop && length > 0) {
					while (e.loops < (int)(e.Time / length) && tracks [i] == e) {
						e.loops++;
						if (Complete != null)
							Complete (this, i, e.loops);
					}
				} else if (!e.Loop && !e.completed && e.Time >= length) {
					e.completed = true;
					if (Complete != null)
						Complete (this, i, 1);
				}
				if (tracks [i] == e && e.next != null && e.Time >= e.next.Delay) {
					e.next.Time = e.Time - e.next.Delay;
					SetCurrent (i, e.next);
				}
			}
		}
	}

	public class Attachment
	{
		public readonly string Name;

		public Attachment (string name) { Name = name; }
	}

	public class Slot
	{
		public readonly string Name;
		public Attachment Attachment;

		public Slot (string name) { Name = name; }
	}

	public class Skeleton
	{
		readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot> ();

		public Slot FindSlot (string slotName)
		{
			if (slotName == null)
				throw new ArgumentNullException ("slotName", "slotName cannot be null.");
			Slot slot;
			if (!slots.TryGetValue (slotName, out slot))
				slots [slotName] = slot = new Slot (slotName);
			return slot;
		}
	}
}
