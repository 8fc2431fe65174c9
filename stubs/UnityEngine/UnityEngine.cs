// Stand-in for the Unity engine (UnityEngine): only what BREAK PRO's scripts, the start and the tests call,
// and the host's part in Engine: Awake and Start once, Update on active objects, coroutines, Time.time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public String name = "";
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public T GetComponent<T>() where T : Component
		{
			return(gameObject.GetComponent<T>());
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool bAwake = false;
		internal bool bStarted = false;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Step(routine);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class GameObject : Object
	{
		List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; } = true;

		public GameObject(String sName)
		{
			name = sName;
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			if(component is MonoBehaviour script)
			{
				Engine.scripts.Add(script);
			}
			return(component);
		}

		public T AddComponent<T>() where T : Component
		{
			return((T)AddComponent(typeof(T)));
		}

		public T GetComponent<T>() where T : Component
		{
			return(components.OfType<T>().FirstOrDefault());
		}

		public void SetActive(bool bValue)
		{
			bool bWasActive = activeSelf;
			activeSelf = bValue;
			// Unity also runs OnEnable when an object is activated; this stub calls only
			// OnDisable, on deactivation.
			if(bWasActive && !bValue)
			{
				foreach(MonoBehaviour script in components.OfType<MonoBehaviour>())
				{
					Engine.Call(script, "OnDisable");
				}
			}
		}
	}

	// The host's frame step, as Unity's player loop runs the scene.
	public static class Engine
	{
		internal static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		static Dictionary<IEnumerator, float> routines = new Dictionary<IEnumerator, float>();

		public static void Load(Assembly assembly)
		{
			foreach(MethodInfo method in assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
			{
				if(method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false))
				{
					method.Invoke(null, null);
				}
			}
		}

		public static void Reset()
		{
			scripts.Clear();
			routines.Clear();
		}

		public static void Frame(float fStep)
		{
			Time.time += fStep;
			IEnumerator[] due = routines.Where(r => r.Value <= Time.time).Select(r => r.Key).ToArray();
			// Unity calls Awake during AddComponent on an active object, even when the script is
			// disabled; here Awake waits for the next frame and needs the script enabled.
			foreach(MonoBehaviour script in Active().Where(s => !s.bAwake))
			{
				script.bAwake = true;
				Call(script, "Awake");
			}
			foreach(MonoBehaviour script in Active().Where(s => !s.bStarted))
			{
				script.bStarted = true;
				Call(script, "Start");
			}
			foreach(MonoBehaviour script in Active())
			{
				Call(script, "Update");
			}
			foreach(IEnumerator routine in due)
			{
				Step(routine);
			}
		}

		public static void Wait(float fSeconds)
		{
			for(; fSeconds > 0; fSeconds -= 1)
			{
				Frame(Math.Min(1, fSeconds));
			}
		}

		static MonoBehaviour[] Active()
		{
			return(scripts.Where(s => s.enabled && s.gameObject.activeSelf).ToArray());
		}

		internal static void Step(IEnumerator routine)
		{
			routines.Remove(routine);
			if(routine.MoveNext())
			{
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				routines[routine] = Time.time + (null == wait ? 0 : wait.fSeconds);
			}
		}

		internal static void Call(MonoBehaviour script, String sMethod)
		{
			MethodInfo method = script.GetType().GetMethod(sMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(null != method)
			{
				method.Invoke(script, null);
			}
		}
	}

	public static class Time
	{
		/// <summary>
		/// This is a writable field here, moved only by Engine.Frame; Unity's Time.time is
		/// read-only.
		/// </summary>
		public static float time = 0;
	}

	public class WaitForSeconds
	{
		internal float fSeconds;

		public WaitForSeconds(float fValue)
		{
			fSeconds = fValue;
		}
	}

	public class AsyncOperation
	{
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class RuntimeInitializeOnLoadMethodAttribute : Attribute
	{
	}

	public static class Application
	{
		public static event Func<bool> wantsToQuit;
		public static bool quitting = false;
		public static String dataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");

		public static void Quit()
		{
			// Unity ends the player unless a wantsToQuit handler returns false, and its quitting
			// is an event; here Quit only sets this flag.
			quitting = null == wantsToQuit || wantsToQuit.GetInvocationList().All(f => ((Func<bool>)f)());
		}

		public static void OpenURL(String sUrl)
		{
			// Unity opens the URL in the browser; this stub only prints it.
			Console.WriteLine("OpenURL " + sUrl);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public class Sprite : Object
	{
	}

	public class TextAsset : Object
	{
		public String text = "";
	}

	// Reads Resources/<path>.txt beside the running program.
	public static class Resources
	{
		public static Object Load(String sPath)
		{
			String sFile = Path.Combine(Application.dataPath, sPath + ".txt");
			return(File.Exists(sFile) ? new TextAsset { name = sPath, text = File.ReadAllText(sFile) } : null);
		}
	}

	// Kept in memory only.
	public static class PlayerPrefs
	{
		static Dictionary<String, object> values = new Dictionary<String, object>();

		public static void SetInt(String sKey, int iValue)
		{
			values[sKey] = iValue;
		}

		public static int GetInt(String sKey)
		{
			return(values.TryGetValue(sKey, out object value) ? (int)value : 0);
		}

		public static void SetString(String sKey, String sValue)
		{
			values[sKey] = sValue;
		}

		public static String GetString(String sKey)
		{
			return(values.TryGetValue(sKey, out object value) ? (String)value : "");
		}

		public static void Save()
		{
		}
	}

	public class WWW
	{
		public static String EscapeURL(String sText)
		{
			return(Uri.EscapeDataString(sText));
		}
	}
}
