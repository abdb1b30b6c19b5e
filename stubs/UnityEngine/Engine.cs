// Stands in for the engine's player loop: the host-driven frame (Engine), Time, Application, coroutines and level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Not part of the engine: the host's handle on the stand-in. It runs frames, builds the scenes
	/// the host registered and keeps the log.
	/// </summary>
	public static class Engine
	{
		/// <summary>
		/// Every log line: Debug output ("Warning: ", "Error: "), exceptions, audio, URLs, level loads.
		/// </summary>
		public static readonly List<string> Log = new List<string>();

		/// <summary>
		/// When set, gets each line as it is logged.
		/// </summary>
		public static Action<string> LogWriter;

		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static int s_frame;

		private static readonly IReadOnlyList<GameObject> s_objectsView = s_objects.AsReadOnly();
		private static readonly List<MonoBehaviour> s_starts = new List<MonoBehaviour>();
		private static readonly List<Object> s_destroyQueue = new List<Object>();
		private static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		private static readonly List<(string name, AsyncOperation operation, bool replace)> s_loads = new List<(string, AsyncOperation, bool)>();
		private static readonly List<GameObject> s_level = new List<GameObject>();
		private static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>
		/// The live GameObjects in creation order.
		/// </summary>
		public static IReadOnlyList<GameObject> Objects
		{
			get { return s_objectsView; }
		}

		/// <summary>
		/// One frame: pending Starts, trigger enters, Updates, coroutines, then the levels asked for
		/// this frame are built, destroyed objects removed and the frame's input cleared. Levels
		/// asked for between frames are built as the next frame begins.
		/// </summary>
		public static void Frame(float seconds)
		{
			BuildScenes();
			s_frame++;
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.s_time += Time.deltaTime;
			Time.s_unscaledTime += seconds;

			while (s_starts.Count > 0)
			{
				MonoBehaviour[] starting = s_starts.ToArray();
				s_starts.Clear();
				foreach (MonoBehaviour behaviour in starting)
				{
					if (behaviour.m_Live && !behaviour.m_Started)
					{
						behaviour.m_Started = true;
						Call(behaviour, "Start");
					}
				}
			}
			Physics.SendTriggerEnters();
			foreach (MonoBehaviour behaviour in s_behaviours.ToArray())
			{
				if (behaviour.m_Live && behaviour.m_Started)
				{
					Call(behaviour, "Update");
				}
			}
			Coroutine.ResumeAll();
			BuildScenes();
			while (s_destroyQueue.Count > 0)
			{
				Object[] doomed = s_destroyQueue.ToArray();
				s_destroyQueue.Clear();
				Array.ForEach(doomed, DestroyNow);
			}
			Input.Clear();
		}

		public static void RegisterScene(string name, Action build)
		{
			s_scenes[name] = build;
		}

		/// <summary>
		/// For tests: destroys every object (OnDisable and OnDestroy run, failures only logged) and
		/// clears scenes, pending loads, time, input, PlayerPrefs and the log. dataPath is kept.
		/// </summary>
		public static void Reset()
		{
			for (int pass = 0; pass < 10 && s_objects.Count > 0; pass++)
			{
				foreach (GameObject go in s_objects.ToArray())
				{
					if (go.transform.m_Parent == null)
					{
						DestroyNow(go);
					}
				}
			}
			s_objects.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_starts.Clear();
			s_destroyQueue.Clear();
			s_scenes.Clear();
			s_loads.Clear();
			s_level.Clear();
			s_frame = 0;
			Time.s_time = 0;
			Time.s_unscaledTime = 0;
			Time.deltaTime = 0f;
			Time.unscaledDeltaTime = 0f;
			Time.timeScale = 1f;
			Input.Clear();
			Input.mousePosition = new Vector3(0f, 0f, 0f);
			Physics.s_overlaps.Clear();
			PlayerPrefs.s_values.Clear();
			Unibiller.s_counts.Clear();
			Application.loadedLevelName = string.Empty;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			RenderSettings.skybox = null;
			Log.Clear();
		}

		/// <summary>
		/// Calls OnApplicationFocus on every active and enabled behaviour.
		/// </summary>
		public static void SendFocus(bool focus)
		{
			Broadcast("OnApplicationFocus", focus);
		}

		/// <summary>
		/// Calls OnApplicationPause on every active and enabled behaviour.
		/// </summary>
		public static void SendPause(bool pause)
		{
			Broadcast("OnApplicationPause", pause);
		}

		private static void Broadcast(string message, bool value)
		{
			foreach (MonoBehaviour behaviour in s_behaviours.ToArray())
			{
				if (behaviour.m_Live)
				{
					Call(behaviour, message, value);
				}
			}
		}

		internal static void Write(string line)
		{
			Log.Add(line);
			if (LogWriter != null)
			{
				LogWriter(line);
			}
		}

		internal static void LogException(Exception exception)
		{
			Write("Error: " + exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);
		}

		/// <summary>
		/// The method of that name and parameter count, of any visibility, declared on the type or a
		/// base type; cached.
		/// </summary>
		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			(Type, string, int) key = (type, name, parameterCount);
			MethodInfo found;
			if (!s_methods.TryGetValue(key, out found))
			{
				for (Type t = type; found == null && t != null; t = t.BaseType)
				{
					foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (method.Name == name && method.GetParameters().Length == parameterCount)
						{
							found = method;
							break;
						}
					}
				}
				s_methods[key] = found;
			}
			return found;
		}

		internal static void Call(MonoBehaviour behaviour, string message, params object[] arguments)
		{
			MethodInfo method = FindMethod(behaviour.GetType(), message, arguments.Length);
			if (method != null)
			{
				Invoke(behaviour, method, arguments);
			}
		}

		/// <summary>
		/// Invokes a script method; an exception is logged and the frame goes on.
		/// </summary>
		internal static void Invoke(object target, MethodInfo method, object[] arguments)
		{
			try
			{
				method.Invoke(target, arguments);
			}
			catch (Exception exception)
			{
				LogException(exception is TargetInvocationException && exception.InnerException != null ? exception.InnerException : exception);
			}
		}

		/// <summary>
		/// Brings a behaviour's lifecycle in line with its object's state: Awake once the object is
		/// active in the hierarchy, OnEnable/OnDisable as it goes live or not, coroutines stopped when
		/// the object is inactive.
		/// </summary>
		internal static void Refresh(MonoBehaviour behaviour)
		{
			if (behaviour.m_Destroyed)
			{
				return;
			}
			GameObject go = behaviour.m_GameObject;
			if (!behaviour.m_Awoken && go.activeInHierarchy)
			{
				behaviour.m_Awoken = true;
				Call(behaviour, "Awake");
			}
			bool live = !behaviour.m_Destroyed && go.activeInHierarchy && behaviour.enabled;
			if (live && !behaviour.m_Live)
			{
				behaviour.m_Live = true;
				if (!behaviour.m_Started)
				{
					s_starts.Add(behaviour);
				}
				Call(behaviour, "OnEnable");
			}
			else if (!live && behaviour.m_Live)
			{
				behaviour.m_Live = false;
				Call(behaviour, "OnDisable");
			}
			if (!go.activeInHierarchy)
			{
				behaviour.StopAllCoroutines();
			}
		}

		internal static void RefreshTree(GameObject root)
		{
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			Collect(root.transform, behaviours);
			behaviours.ForEach(Refresh);
		}

		private static void Collect(Transform t, List<MonoBehaviour> behaviours)
		{
			foreach (Component component in t.m_GameObject.m_Components)
			{
				if (component is MonoBehaviour behaviour)
				{
					behaviours.Add(behaviour);
				}
			}
			foreach (Transform child in t.m_Children)
			{
				Collect(child, behaviours);
			}
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!s_destroyQueue.Contains(obj))
			{
				s_destroyQueue.Add(obj);
			}
		}

		private static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
			{
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			}
			else if (obj is GameObject go)
			{
				Transform t = go.transform;
				foreach (Transform child in t.m_Children.ToArray())
				{
					DestroyNow(child.m_GameObject);
				}
				foreach (Component component in go.m_Components.ToArray())
				{
					if (!(component is Transform))
					{
						DestroyNow(component);
					}
				}
				if (t.m_Parent != null)
				{
					t.m_Parent.m_Children.Remove(t);
				}
				t.m_Destroyed = true;
				go.m_Destroyed = true;
				s_objects.Remove(go);
			}
			else if (obj is Component component)
			{
				if (component is MonoBehaviour behaviour)
				{
					if (behaviour.m_Live)
					{
						behaviour.m_Live = false;
						Call(behaviour, "OnDisable");
					}
					behaviour.StopAllCoroutines();
					if (behaviour.m_Awoken)
					{
						Call(behaviour, "OnDestroy");
					}
					s_behaviours.Remove(behaviour);
				}
				component.m_Destroyed = true;
				component.m_GameObject.m_Components.Remove(component);
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		internal static void QueueLoad(string name, AsyncOperation operation, bool replace)
		{
			s_loads.Add((name, operation, replace));
		}

		/// <summary>
		/// Builds the requested levels in request order, including those asked for while building. A
		/// replacing load first destroys what the last replacing load built.
		/// </summary>
		private static void BuildScenes()
		{
			while (s_loads.Count > 0)
			{
				(string name, AsyncOperation operation, bool replace) load = s_loads[0];
				s_loads.RemoveAt(0);
				Action build;
				if (s_scenes.TryGetValue(load.name, out build))
				{
					Write("Loading level: " + load.name);
					List<GameObject> before = new List<GameObject>(s_objects);
					if (load.replace)
					{
						s_level.ForEach(DestroyNow);
					}
					try
					{
						build();
					}
					catch (Exception exception)
					{
						LogException(exception);
					}
					if (load.replace)
					{
						s_level.Clear();
						s_level.AddRange(s_objects.Except(before));
					}
					Application.loadedLevelName = load.name;
				}
				else
				{
					Debug.LogError("Level '" + load.name + "' couldn't be loaded because no scene is registered under that name.");
				}
				if (load.operation != null)
				{
					load.operation.isDone = true;
				}
			}
		}
	}

	public static class Time
	{
		internal static double s_time;
		internal static double s_unscaledTime;

		/// <summary>
		/// Scaled seconds since the start.
		/// </summary>
		public static float time
		{
			get { return (float)s_time; }
		}

		public static float deltaTime { get; internal set; }

		public static float unscaledDeltaTime { get; internal set; }

		public static float timeScale { get; set; } = 1f;
	}

	public static class Application
	{
		/// <summary>
		/// Set by the host: the folder searched for Resources folders.
		/// </summary>
		public static string dataPath { get; set; } = Directory.GetCurrentDirectory();

		/// <summary>
		/// Set by the host.
		/// </summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static string loadedLevelName { get; internal set; } = string.Empty;

		/// <summary>
		/// Queues the level, which replaces the level the last LoadLevel built.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Engine.QueueLoad(name, null, true);
		}

		public static void LoadLevelAdditive(string name)
		{
			Engine.QueueLoad(name, null, false);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			AsyncOperation operation = new AsyncOperation();
			Engine.QueueLoad(name, operation, false);
			return operation;
		}

		public static void OpenURL(string url)
		{
			Engine.Write("OpenURL: " + url);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	/// <summary>
	/// A running routine: a stack of enumerators (a yielded IEnumerator runs nested) and what it
	/// waits for.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly string m_MethodName;
		private readonly MonoBehaviour m_Owner;
		private readonly Stack<IEnumerator> m_Routines = new Stack<IEnumerator>();
		private object m_Waiting;
		private double m_ResumeAt;
		private int m_Frame;
		private Coroutine m_Waiter;
		private bool m_Done;

		private Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_Owner = owner;
			m_MethodName = methodName;
			m_Routines.Push(routine);
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				Debug.LogError("Coroutine couldn't be started: the routine is null.");
				return null;
			}
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(owner, routine, methodName);
			owner.m_Coroutines.Add(coroutine);
			Engine.s_coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		internal static void ResumeAll()
		{
			foreach (Coroutine coroutine in Engine.s_coroutines.ToArray())
			{
				if (!coroutine.m_Done && coroutine.IsReady())
				{
					coroutine.Step();
				}
			}
		}

		internal void Stop()
		{
			if (!m_Done)
			{
				m_Done = true;
				m_Owner.m_Coroutines.Remove(this);
				Engine.s_coroutines.Remove(this);
			}
		}

		private bool IsReady()
		{
			Coroutine other = m_Waiting as Coroutine;
			if (other != null)
			{
				return other.m_Done;
			}
			if (Engine.s_frame <= m_Frame)
			{
				return false;
			}
			if (m_Waiting is WaitForSeconds)
			{
				return Time.s_time >= m_ResumeAt - 1e-6;
			}
			AsyncOperation operation = m_Waiting as AsyncOperation;
			return operation == null || operation.isDone;
		}

		/// <summary>
		/// Runs until the next yield that has to wait, or to the end.
		/// </summary>
		private void Step()
		{
			while (!m_Done)
			{
				IEnumerator routine = m_Routines.Peek();
				bool more;
				try
				{
					more = routine.MoveNext();
				}
				catch (Exception exception)
				{
					Engine.LogException(exception);
					Stop();
					return;
				}
				if (!more)
				{
					m_Routines.Pop();
					if (m_Routines.Count == 0)
					{
						Finish();
					}
					continue;
				}
				object current = routine.Current;
				if (current is IEnumerator nested)
				{
					m_Routines.Push(nested);
					continue;
				}
				m_Waiting = current;
				m_Frame = Engine.s_frame;
				if (current is WaitForSeconds wait)
				{
					m_ResumeAt = Time.s_time + wait.m_Seconds;
				}
				else if (current is Coroutine other)
				{
					if (other.m_Done)
					{
						continue;
					}
					other.m_Waiter = this;
				}
				else if (current is AsyncOperation operation && operation.isDone)
				{
					continue;
				}
				return;
			}
		}

		/// <summary>
		/// Ends the routine and resumes the coroutine waiting for it, if any.
		/// </summary>
		private void Finish()
		{
			Stop();
			Coroutine waiter = m_Waiter;
			m_Waiter = null;
			if (waiter != null && !waiter.m_Done && ReferenceEquals(waiter.m_Waiting, this))
			{
				waiter.Step();
			}
		}
	}
}
