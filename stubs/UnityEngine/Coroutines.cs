// Engine stand-in: the coroutine scheduler, stepped once a frame after Update.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	internal static class Coroutines
	{
		static readonly List<Coroutine> running = new List<Coroutine>();
		static readonly object started = new object();

		public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine, waitingFor = started };
			running.Add(co);
			Advance(co);
			return co;
		}

		public static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in running.Where(c => c.owner == (object)owner && c.routine == routine))
				co.finished = true;
		}

		public static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in running.Where(c => ReferenceEquals(c.owner, owner)))
				co.finished = true;
		}

		public static void Step()
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (!co.finished)
					Advance(co);
			}
			running.RemoveAll(c => c.finished);
		}

		static bool IsDone(Coroutine co)
		{
			object w = co.waitingFor;
			if (w == started)
				return true;
			if (w is WaitForSeconds)
				return Time.timeAsDouble + 1e-6 >= co.resumeAt;
			if (w is CustomYieldInstruction custom)
				return !custom.keepWaiting;
			if (w is Coroutine nested)
				return nested.finished;
			if (w is AsyncOperation op)
				return op.isDone;
			return Time.frameCount > co.yieldFrame;
		}

		static void Advance(Coroutine co)
		{
			while (!co.finished)
			{
				if (co.owner.destroyed)
				{
					co.finished = true;
					return;
				}
				bool done;
				try
				{
					done = IsDone(co);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					co.finished = true;
					return;
				}
				if (!done)
					return;
				try
				{
					if (!co.routine.MoveNext())
					{
						co.finished = true;
						return;
					}
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					co.finished = true;
					return;
				}
				object current = co.routine.Current;
				if (current is IEnumerator nested && !(current is CustomYieldInstruction))
					current = Start(co.owner, nested);
				co.waitingFor = current;
				co.yieldFrame = Time.frameCount;
				if (current is WaitForSeconds wait)
					co.resumeAt = Time.timeAsDouble + wait.seconds;
				if (!(current is CustomYieldInstruction) && !(current is Coroutine))
					return;
			}
		}
	}
}
