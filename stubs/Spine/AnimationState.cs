// Stand-in for Spine's runtime (namespace Spine) in the old 3.x form the game uses: AnimationState keeps
// each track's current animation, and raises Complete (the old delegate: state, track, loop
// count) when a non-looping animation ends and at each loop of a looping one. There is no skeleton data,
// so every animation lasts one second of game time; skeletons make slots as asked.
using System;
using System.Collections.Generic;

namespace Spine
{
	public class Animation
	{
		public readonly string Name;
		public float Duration = 1f;

		public Animation (string name) { Name = name; }
	}

	public class TrackEntry
	{
		public Animation Animation;
		public bool Loop;
		public float Time;
		internal int loops;
		internal bool completed;
	}

	public class AnimationState
	{
		public delegate void CompleteDelegate (AnimationState state, int trackIndex, int loopCount);

		public event CompleteDelegate Complete;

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
				e.Time += delta;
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
			}
		}
	}

	public class Attachment
	{
	}

	public class Slot
	{
		public Attachment Attachment;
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
				slots [slotName] = slot = new Slot ();
			return slot;
		}
	}
}
