// The host program: plays the engine's part, starts the game from Main and feeds it the player's commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;
using Common.Signal;
using Game;

namespace Host
{
	public static class Program
	{
		public const float FRAME = 0.02f;
		private static bool started;
		private static bool tester;

		/// <summary>
		/// The store's coupon service on 127.0.0.1 (a free port), where the title scene points
		/// RedeemButton; each reset starts a fresh one.
		/// </summary>
		public static Store.CouponService Coupons { get; private set; }

		public static int Main(string[] args)
		{
			Engine.LogWriter = Console.WriteLine;
			Reset(args.Contains("--chinese") ? LocalizationState.CHINA : LocalizationState.WORLD, args.Contains("--tester"));
			string line;
			while((line = Console.ReadLine()) != null)
			{
				if(line.Trim().Length == 0 || line.StartsWith("#"))
				{
					continue;
				}
				Console.WriteLine("> " + line);
				try
				{
					Run(line);
				}
				catch(Exception e)
				{
					Console.WriteLine("Command failed: " + e.Message);
				}
			}
			return 0;
		}

		/// <summary>
		/// A fresh engine with the scenes registered; the game starts at the first command that is
		/// not a saved preference: from Main, or with the tester from a test scene holding the LevelTester.
		/// </summary>
		public static void Reset(LocalizationState language, bool levelTester = false)
		{
			Engine.Reset();
			Application.dataPath = FindRoot();
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Scenes.Language = language;
			Scenes.Register();
			Coupons?.Stop();
			Coupons = new Store.CouponService();
			Coupons.Start();
			started = false;
			tester = levelTester;
		}

		public static void Start()
		{
			if(!started)
			{
				started = true;
				if(tester)
				{
					Scenes.Tester();
				}
				else
				{
					Scenes.Boot();
				}
				Engine.Frame(FRAME);
			}
		}

		/// <summary>
		/// Runs frames at once, or paced by the clock (for answers from the network).
		/// </summary>
		public static void Wait(float seconds, bool realTime = false)
		{
			for(float t = 0; t < seconds - 0.0001f; t += FRAME)
			{
				System.Threading.Thread.Sleep(realTime ? 20 : 0);
				Engine.Frame(FRAME);
			}
		}

		public static void Run(string line)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			string[] rest = words.Skip(1).ToArray();
			if(words[0] == "pref")
			{
				int number;
				if(int.TryParse(rest[1], out number))
				{
					PlayerPrefs.SetInt(rest[0], number);
				}
				else
				{
					PlayerPrefs.SetString(rest[0], string.Join(" ", rest.Skip(1)));
				}
				return;
			}
			Start();
			switch(words[0])
			{
			case "wait":
				Wait(Number(rest[0]));
				return;
			case "sleep":
				Wait(Number(rest[0]), true);
				return;
			case "key":
				Input.SetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), rest[0], true));
				break;
			case "lane":
				Input.SetKeyDown(Scenes.LaneKeys[int.Parse(rest[0])]);
				break;
			case "touch":
				Touch(new Vector3(Number(rest[0]), Number(rest[1]), 0));
				return;
			case "click":
				Vector3 point = new Vector3(Number(rest[0]), Number(rest[1]), 0);
				Input.SetMouse(point, true, true, false);
				Engine.Frame(FRAME);
				Input.SetMouse(point, false, false, true);
				break;
			case "button":
				Find(rest[0]).GetComponent<tk2dUIItem>().SimulateClick();
				break;
			case "signal":
				Dispatch(rest[0], rest.Skip(1).ToArray());
				break;
			case "focus":
				Engine.SendFocus(bool.Parse(rest[0]));
				break;
			case "pause":
				Engine.SendPause(bool.Parse(rest[0]));
				break;
			case "net":
				Application.internetReachability = rest[0] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
				return;
			case "worldscale":
				((TimeReferenceManager)UnityEngine.Object.FindObjectOfType(typeof(TimeReferenceManager))).SetWorldTimeScale(Number(rest[0]));
				return;
			case "login":
				FB.IsLoggedIn = FB_PSN.Instance.FBChecker = true;
				return;
			case "call":
				Call(rest[0], rest[1], rest.Skip(2).ToArray());
				break;
			case "trigger":
				Find(rest[0]).GetComponent<VisBaseTrigger>().OnTriggered(1, 0, 1, 1);
				break;
			case "drag":
				Drag(new Vector3(Number(rest[0]), Number(rest[1]), 0), new Vector3(Number(rest[2]), Number(rest[3]), 0));
				return;
			case "inspect":
				Console.Write(Inspect(Find(rest[0])));
				return;
			case "show":
				Console.Write(Show());
				return;
			default:
				throw new ArgumentException("unknown command " + words[0]);
			}
			Engine.Frame(FRAME);
		}

		/// <summary>
		/// Presses mouse button 0 at one point, holds it at the other for a frame and releases it there.
		/// </summary>
		public static void Drag(Vector3 from, Vector3 to)
		{
			Input.SetMouse(from, true, true, false);
			Engine.Frame(FRAME);
			Input.SetMouse(to, false, true, false);
			Engine.Frame(FRAME);
			Input.SetMouse(to, false, false, true);
			Engine.Frame(FRAME);
		}

		public static void Touch(Vector3 point)
		{
			Input.SetTouches(new Touch { fingerId = 0, position = point, phase = TouchPhase.Began, tapCount = 1 });
			Engine.Frame(FRAME);
			Input.SetTouches(new Touch { fingerId = 0, position = point, phase = TouchPhase.Ended, tapCount = 1 });
			Engine.Frame(FRAME);
		}

		/// <summary>
		/// Sends the signal a button sends, by its name, with optional name=value parameters.
		/// </summary>
		public static void Dispatch(string name, params string[] parameters)
		{
			Signal signal = typeof(GameSignals).GetFields(BindingFlags.Public | BindingFlags.Static)
				.Select(field => field.GetValue(null)).OfType<Signal>().First(s => s.Name == name);
			signal.ClearParameters();
			foreach(string parameter in parameters)
			{
				string[] pair = parameter.Split('=');
				int number;
				signal.AddParameter(pair[0], int.TryParse(pair[1], out number) ? number : (object)pair[1]);
			}
			signal.Dispatch();
		}

		/// <summary>
		/// Calls a public method of a component, found by its class, as a UI event set in the scene
		/// does (an inactive object's too); each word is read as its parameter's type, an object by name.
		/// </summary>
		public static void Call(string component, string method, params string[] words)
		{
			Type type = typeof(Main).Assembly.GetTypes().First(t => t.Name == component);
			MethodInfo getComponent = typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(type);
			object target = Engine.Objects.Select(o => getComponent.Invoke(o, null)).First(c => c != null);
			MethodInfo call = type.GetMethod(method);
			object[] arguments = call.GetParameters().Select((p, i) => i >= words.Length ? (p.ParameterType == typeof(string) ? "" : null)
				: p.ParameterType == typeof(GameObject) ? Engine.Objects.First(o => o.name == words[i])
				: Convert.ChangeType(words[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
			object result = call.Invoke(target, arguments);
			if(call.ReturnType != typeof(void))
			{
				Console.WriteLine(component + "." + method + " = " + result);
			}
		}

		/// <summary>
		/// An active object by name.
		/// </summary>
		public static GameObject Find(string name)
		{
			GameObject go = Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
			if(go == null)
			{
				throw new ArgumentException("no active object " + name);
			}
			return go;
		}

		/// <summary>
		/// The screen: every active object, indented under its parent, with its text; then the skybox.
		/// </summary>
		public static string Show()
		{
			StringBuilder screen = new StringBuilder();
			foreach(GameObject go in Engine.Objects.Where(o => o.transform.parent == null && o.activeSelf))
			{
				Show(go, 0, screen);
			}
			return screen.Append(RenderSettings.skybox != null ? "Skybox: " + RenderSettings.skybox.name + "\n" : "").ToString();
		}

		/// <summary>
		/// What an object holds that the screen doesn't show: its place, its glow colour, drag,
		/// pause flag and animator flags.
		/// </summary>
		public static string Inspect(GameObject go)
		{
			StringBuilder text = new StringBuilder(go.name + " at " + go.transform.position + "\n");
			GlowColorAnimation glow = go.GetComponent<GlowColorAnimation>();
			if(glow != null)
			{
				text.AppendLine("glow colour " + glow.glowMaterial.GetColor("_GlowColorMult"));
			}
			TouchDrag drag = go.GetComponent<TouchDrag>();
			if(drag != null)
			{
				text.AppendLine("dragging " + drag.DragStarted + ", drag " + drag.GetDisplacementDueToDrag() + ", velocity step " + drag.GetDisplacementDueToVelocity());
			}
			ButtonDetection detection = go.GetComponent<ButtonDetection>();
			if(detection != null)
			{
				text.AppendLine("paused " + detection.paused);
			}
			Animator animator = go.GetComponent<Animator>();
			if(animator != null)
			{
				text.AppendLine("animator " + string.Join(", ", SceneKit.Get<Dictionary<string, bool>>(animator, "m_Bools")));
			}
			return text.ToString();
		}

		private static void Show(GameObject go, int depth, StringBuilder screen)
		{
			tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
			screen.Append(new string(' ', depth * 2)).Append(go.name).Append(text != null && text.text != "" ? ": \"" + text.text + "\"" : "").AppendLine();
			foreach(GameObject child in Engine.Objects.Where(o => o.transform.parent == go.transform && o.activeSelf))
			{
				Show(child, depth + 1, screen);
			}
		}

		private static float Number(string text)
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The repository's root, above this source file: the game's Resources folders are under it.
		/// </summary>
		private static string FindRoot([CallerFilePath] string path = "")
		{
			return Path.GetDirectoryName(Path.GetDirectoryName(path));
		}
	}
}
