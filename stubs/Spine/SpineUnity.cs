// Stand-in for spine-unity (Spine.Unity, a licensed library that isn't here): engine-side components that run a
// Spine.AnimationState on Time.deltaTime; nothing is drawn.
using System;
using System.Collections;
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonRenderer : MonoBehaviour
	{
		Spine.Skeleton m_Skeleton;
		public Spine.Skeleton skeleton { get { return Spine.Skeleton.Own(ref m_Skeleton, this); } }
	}

	public class SkeletonAnimation : SkeletonRenderer
	{
		Spine.AnimationState m_State;
		public Spine.AnimationState state { get { return Spine.AnimationState.Own(ref m_State, this); } }
		public bool loop;
		public float timeScale = 1f;

		// Track 0's current animation; setting another name starts it (with `loop`), null or "" clears the track.
		public string AnimationName
		{
			get { TrackEntry e = state.GetCurrent(0); return e == null ? null : e.Animation.Name; }
			set
			{
				if (value == AnimationName) return;
				if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
				else state.SetAnimation(0, value, loop);
			}
		}

		void Update() { state.Update(Time.deltaTime * timeScale); }
	}

	public class SkeletonGraphic : UnityEngine.UI.Graphic
	{
		Spine.Skeleton m_Skeleton;
		Spine.AnimationState m_State;
		public Spine.Skeleton Skeleton { get { return Spine.Skeleton.Own(ref m_Skeleton, this); } }
		public Spine.AnimationState AnimationState { get { return Spine.AnimationState.Own(ref m_State, this); } }

		void Update() { AnimationState.Update(Time.deltaTime); }
	}

	// Yielded from a coroutine: waits until the entry has completed once (at once for a null entry, as Spine does).
	// An entry replaced before it completes is never completed, so the wait goes on (as in Spine without mixing).
	public class WaitForSpineAnimationComplete : IEnumerator
	{
		readonly TrackEntry entry;
		public WaitForSpineAnimationComplete(TrackEntry trackEntry)
		{
			entry = trackEntry;
			if (entry == null) Debug.LogWarning("TrackEntry was null. Coroutine will continue immediately.");
		}
		public bool MoveNext() { return entry != null && !entry.IsComplete; }
		public object Current { get { return null; } }
		public void Reset() { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SpineAnimation : Attribute
	{
		public SpineAnimation(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false) { }
	}

	public class BoundingBoxFollower : MonoBehaviour { }
}
