// Stand-in for the Unity engine (not the real one): Unity's part of the life cycle. Awake runs on
// AddComponent, Start before a behaviour's first Update, Update each frame, coroutines are stepped
// each frame, OnApplicationQuit on quit. The host calls RunFrame and Quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		private class Routine
		{
			public IEnumerator it;
			public int frame;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		private static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static List<MonoBehaviour> notStarted = new List<MonoBehaviour>();
		private static List<Routine> routines = new List<Routine>();
		private static int frameCount;

		internal static void Add(MonoBehaviour b)
		{
			behaviours.Add(b);
			notStarted.Add(b);
			Call(b, "Awake");
		}

		internal static void StartCoroutine(IEnumerator it)
		{
			Routine r = new Routine();
			r.it = it;
			routines.Add(r);
			Step(r);
		}

		/// <summary>
		/// One frame: Start of new behaviours, Update of all, then the coroutines that wait for
		/// the next frame, then those that wait for the end of the frame.
		/// </summary>
		public static void RunFrame()
		{
			frameCount++;
			MonoBehaviour[] starting = notStarted.ToArray();
			notStarted.Clear();
			foreach (MonoBehaviour b in starting)
			{
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				Call(b, "Update");
			}
			foreach (Routine r in routines.ToArray())
			{
				object wait = r.it.Current;
				if (r.frame < frameCount && !(wait is WaitForEndOfFrame) && !(wait is WWW && !((WWW)wait).isDone))
				{
					Step(r);
				}
			}
			foreach (Routine r in routines.ToArray())
			{
				if (r.it.Current is WaitForEndOfFrame)
				{
					Step(r);
				}
			}
		}

		/// <summary>
		/// Quits the application: OnApplicationQuit on every behaviour, then the scene is emptied.
		/// </summary>
		public static void Quit()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				Call(b, "OnApplicationQuit");
			}
			behaviours.Clear();
			notStarted.Clear();
			routines.Clear();
			objects.Clear();
		}

		private static void Step(Routine r)
		{
			r.frame = frameCount;
			try
			{
				if (r.it.MoveNext())
				{
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
			routines.Remove(r);
		}

		private static void Call(MonoBehaviour b, string name)
		{
			MethodInfo m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (m == null)
			{
				return;
			}
			try
			{
				m.Invoke(b, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}
	}
}
