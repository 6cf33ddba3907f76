// Stand-in for Spine's Unity runtime (namespace Spine.Unity): SkeletonAnimation and SkeletonGraphic are
// MonoBehaviours that hold an AnimationState (and SkeletonAnimation a skeleton and its starting animation, started on Awake)
// and move it on each Update; Initialize(true) makes a new state, as Spine does. Also SkeletonDataAsset
// and the inspector attributes SpineAnimation, SpineSlot and SpineAttachment.
using System;
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonDataAsset : ScriptableObject
	{
	}

	public class SkeletonRenderer : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;

		[NonSerialized] Skeleton _skeleton;

		public Skeleton skeleton { get { Initialize (false); return _skeleton; } }

		public virtual void Initialize (bool overwrite)
		{
			if (_skeleton == null || overwrite)
				_skeleton = new Skeleton ();
		}

		public virtual void Awake ()
		{
			Initialize (false);
		}
	}

	public class SkeletonAnimation : SkeletonRenderer
	{
		[SerializeField] string _animationName;
		public bool loop;

		[NonSerialized] Spine.AnimationState _state;

		public Spine.AnimationState state { get { Initialize (false); return _state; } }

		public string AnimationName {
			get {
				TrackEntry entry = state.GetCurrent (0);
				return entry == null ? null : entry.Animation.Name;
			}
			set {
				if (_animationName == value)
					return;
				_animationName = value;
				if (string.IsNullOrEmpty (value))
					state.ClearTrack (0);
				else
					state.SetAnimation (0, value, loop);
			}
		}

		public override void Initialize (bool overwrite)
		{
			if (_state != null && !overwrite)
				return;
			base.Initialize (overwrite);
			_state = new Spine.AnimationState ();
			if (!string.IsNullOrEmpty (_animationName))
				_state.SetAnimation (0, _animationName, loop);
		}

		/// <summary>
		/// Advances the state by Time.deltaTime and does nothing else, whereas Spine's
		/// SkeletonAnimation also scales the step by timeScale and applies the state to the
		/// skeleton.
		/// </summary>
		public virtual void Update ()
		{
			if (_state != null)
				_state.Update (Time.deltaTime);
		}
	}

	public class SkeletonGraphic : MonoBehaviour
	{
		[NonSerialized] Spine.AnimationState state;

		public Spine.AnimationState AnimationState { get { Initialize (false); return state; } }

		public void Initialize (bool overwrite)
		{
			if (state != null && !overwrite)
				return;
			state = new Spine.AnimationState ();
		}

		public virtual void Awake ()
		{
			Initialize (false);
		}

		public virtual void Update ()
		{
			if (state != null)
				state.Update (Time.deltaTime);
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SpineAnimation : Attribute
	{
		public SpineAnimation (string startsWith = "", string dataField = "") { }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SpineSlot : Attribute
	{
		public SpineSlot (string startsWith = "", string dataField = "", bool containsBoundingBoxes = false) { }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SpineAttachment : Attribute
	{
		public SpineAttachment (bool currentSkinOnly = true, bool returnAttachmentPath = false, bool placeholdersOnly = false, string slotField = "", string dataField = "") { }

		/// <summary>
		/// Any non-empty path gives a new blank Attachment and the asset is ignored, whereas Spine
		/// looks the path up in the asset's skeleton data.
		/// </summary>
		public static Attachment GetAttachment (string attachmentPath, SkeletonDataAsset skeletonDataAsset)
		{
			if (string.IsNullOrEmpty (attachmentPath))
				return null;
			return new Attachment ();
		}
	}
}
