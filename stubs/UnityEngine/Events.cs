// Engine stand-in: UnityEvent. Listeners wired by a scene stay through RemoveAllListeners, as
// Inspector wiring does; listeners added at run time do not.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] internal List<Delegate> m_PersistentCalls = new List<Delegate>();
		[NonSerialized] internal List<Delegate> m_Calls = new List<Delegate>();

		public void RemoveAllListeners()
		{
			m_Calls.Clear();
		}

		internal void AddPersistent(Delegate call)
		{
			m_PersistentCalls.Add(call);
		}

		protected void InvokeAll(params object[] args)
		{
			var calls = new List<Delegate>(m_PersistentCalls);
			calls.AddRange(m_Calls);
			foreach (Delegate call in calls)
			{
				try
				{
					call.DynamicInvoke(call.Method.GetParameters().Length == 0 ? null : args);
				}
				catch (System.Reflection.TargetInvocationException e)
				{
					Debug.LogException(e.InnerException ?? e);
				}
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { m_Calls.Add(call); }
		public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
		public void Invoke() { InvokeAll(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }
		public void Invoke(T0 arg0) { InvokeAll(arg0); }
	}
}
