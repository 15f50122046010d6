// Stands in for the Unity engine's player loop. Not an engine type: the player and the tests drive
// frames through it. A frame runs Start of new behaviours, FixedUpdate, Update, coroutines,
// LateUpdate, end-of-frame coroutines and the destroys that are due.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerLoopStandIn
	{
		static readonly List<GameObject> s_Roots = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();

		// Set by Application.Quit: the player stops running frames.
		public static bool QuitRequested { get; internal set; }

		// Builds the scene of that index; Application.LoadLevel calls it once the old scene is gone.
		public static Action<int> SceneLoader;

		static int s_LevelToLoad = -1;

		internal static void QueueLevelLoad(int index) { s_LevelToLoad = index; }

		// The live root objects of the scene.
		public static List<GameObject> RootObjects
		{
			get
			{
				s_Roots.RemoveAll(g => g.m_Destroyed);
				return new List<GameObject>(s_Roots);
			}
		}

		internal static void AddRoot(GameObject go) { if (!s_Roots.Contains(go)) s_Roots.Add(go); }
		internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }
		internal static void Register(MonoBehaviour b) { s_Behaviours.Add(b); }
		internal static void Unregister(MonoBehaviour b) { s_Behaviours.Remove(b); }

		internal static void QueueDestroy(Object obj, float delay)
		{
			s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
		}

		// Destroys every object and forgets every coroutine and pending call, and starts the clock anew.
		public static void Reset()
		{
			foreach (GameObject go in s_Roots.ToArray()) Object.DestroyImmediate(go);
			s_Roots.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Destroys.Clear();
			s_LevelToLoad = -1;
			Time.ResetClock();
			QuitRequested = false;
		}

		public static void RunFrame(float deltaTime)
		{
			Time.Advance(deltaTime);

			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if (b.m_Started || b.m_Destroyed || !b.isActiveAndEnabled) continue;
				b.m_Started = true;
				Messages.Call(b, "Start");
			}

			Time.BeginFixedSteps();
			while (Time.NextFixedStep())
			{
				CallAll("FixedUpdate");
				Resume(Coroutine.Wait.FixedUpdate);
			}
			Time.EndFixedSteps();

			CallAll("Update");
			Resume(Coroutine.Wait.Frame);
			CallAll("LateUpdate");
			Resume(Coroutine.Wait.EndOfFrame);
			Input.keyDown = null;
			RunDestroys();
			if (s_LevelToLoad >= 0) LoadLevel();
		}

		static void LoadLevel()
		{
			int index = s_LevelToLoad;
			s_LevelToLoad = -1;
			foreach (GameObject go in s_Roots.ToArray()) Object.DestroyImmediate(go);
			Application.loadedLevel = index;
			if (SceneLoader != null) SceneLoader(index);
			else Debug.LogError("Level " + index + " can't be loaded: no scene loader is set.");
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled) Messages.Call(b, message);
		}

		static void RunDestroys()
		{
			float now = Time.time;
			List<KeyValuePair<Object, float>> due = s_Destroys.FindAll(d => d.Value <= now);
			s_Destroys.RemoveAll(d => d.Value <= now);
			foreach (KeyValuePair<Object, float> d in due) Object.DestroyImmediate(d.Key);
		}

		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine(owner, routine, methodName);
			s_Coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (c.done) return;
			if (!more)
			{
				Finish(c);
				// A coroutine that waits on this one goes on at once, as in the engine.
				foreach (Coroutine w in s_Coroutines.ToArray())
					if (ReferenceEquals(w.child, c) && !w.done && !w.owner.m_Destroyed) Step(w);
				return;
			}
			object y = c.routine.Current;
			c.frame = Time.frameCount;
			c.child = null;
			c.until = 0f;
			if (y is WaitForSeconds)
			{
				c.wait = Coroutine.Wait.Frame;
				c.until = Time.time + ((WaitForSeconds)y).m_Seconds;
			}
			else if (y is WaitForFixedUpdate) c.wait = Coroutine.Wait.FixedUpdate;
			else if (y is WaitForEndOfFrame) c.wait = Coroutine.Wait.EndOfFrame;
			else if (y is Coroutine)
			{
				c.wait = Coroutine.Wait.Frame;
				c.child = (Coroutine)y;
			}
			else if (y is IEnumerator)
			{
				c.wait = Coroutine.Wait.Frame;
				c.child = StartCoroutine(c.owner, (IEnumerator)y, null);
			}
			else
			{
				c.wait = Coroutine.Wait.Frame;
				c.pending = y as IYieldPending;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			s_Coroutines.Remove(c);
		}

		static void Resume(Coroutine.Wait phase)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.done || c.wait != phase) continue;
				if (c.owner.m_Destroyed)
				{
					Finish(c);
					continue;
				}
				if (c.child != null)
				{
					if (!c.child.done) continue;
				}
				else if (c.pending != null)
				{
					if (!c.pending.IsDone) continue;
				}
				else
				{
					if (phase == Coroutine.Wait.Frame && c.frame >= Time.frameCount) continue;
					if (c.until > Time.time) continue;
				}
				c.pending = null;
				Step(c);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (ReferenceEquals(c.owner, owner) && (methodName == null || c.methodName == methodName)) Finish(c);
		}

		internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine)
		{
			if (routine != null && ReferenceEquals(routine.owner, owner)) Finish(routine);
		}
	}

	// Something a coroutine can wait on until it is done (a download, an asynchronous load).
	internal interface IYieldPending
	{
		bool IsDone { get; }
	}
}
