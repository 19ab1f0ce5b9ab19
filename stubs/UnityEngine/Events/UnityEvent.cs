// Stand-in for Unity's UnityEngine.Events (part of the Unity engine, which can't run here): runtime listeners only.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		// The component holding this event. Instantiate copies a component's fields, but as in Unity the runtime
		// listeners stay with the original: a component that finds another's event in its field gets its own, empty one.
		internal object owner;

		public abstract void RemoveAllListeners();

		internal static T Own<T>(ref T e, object holder) where T : UnityEventBase, new()
		{
			if (e == null || (e.owner != null && !ReferenceEquals(e.owner, holder))) e = new T();
			e.owner = holder;
			return e;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.RemoveAll(c => c == call); }
		public override void RemoveAllListeners() { calls.Clear(); }

		// In order; listeners added or removed during the call take effect from the next Invoke. An exception propagates.
		public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.RemoveAll(c => c == call); }
		public override void RemoveAllListeners() { calls.Clear(); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg0); }
	}
}
