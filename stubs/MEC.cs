// A small working replacement for MEC (More Effective Coroutines). A coroutine yields the local time
// at which it resumes; Update, called once a frame, advances that time and resumes those that are due.
using System.Collections.Generic;
using UnityEngine;

namespace MEC
{
	public struct CoroutineHandle
	{
		public int id;
	}

	public static class Timing
	{
		public static float LocalTime;
		private static int lastId;
		private static readonly Dictionary<int, IEnumerator<float>> coroutines = new Dictionary<int, IEnumerator<float>>();

		public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
		{
			CoroutineHandle handle = new CoroutineHandle { id = ++lastId };
			coroutines[handle.id] = coroutine;
			Step(handle.id, coroutine);
			return handle;
		}

		public static void KillCoroutines(CoroutineHandle handle)
		{
			coroutines.Remove(handle.id);
		}

		public static float WaitForSeconds(float seconds)
		{
			return LocalTime + seconds;
		}

		public static void Update()
		{
			LocalTime += Time.deltaTime;

			// A copy of the ids, so that coroutines may start or kill others while this runs.
			foreach (int id in new List<int>(coroutines.Keys))
			{
				if (coroutines.TryGetValue(id, out IEnumerator<float> coroutine) && coroutine.Current <= LocalTime)
				{
					Step(id, coroutine);
				}
			}
		}

		private static void Step(int id, IEnumerator<float> coroutine)
		{
			if (!coroutine.MoveNext())
			{
				coroutines.Remove(id);
			}
		}
	}
}
