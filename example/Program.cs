// The start: a console host that does Unity's part for BREAK PRO's scripts and no more. It builds the scene from
// the scripts, runs its frames and reads typed commands in place of clicks (README lists them).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
	/// <summary>
	/// Holds one instance per concrete MonoBehaviour type, filled by Build; Run finds objects here
	/// by GameObject name, which is the type name.
	/// </summary>
	public static List<MonoBehaviour> scripts = new List<MonoBehaviour>();

	public static T Get<T>() where T : MonoBehaviour
	{
		// First throws when no script of type T exists, so Build's two calls need both named
		// scripts among the scanned types.
		return(scripts.OfType<T>().First());
	}

	// one GameObject a script, each public field filled as the scene would
	public static void Build()
	{
		// Reset comes first so that Engine's own list, which each AddComponent below extends, does
		// not keep scripts from an earlier build.
		Engine.Reset();
		scripts.Clear();
		IEnumerable<Type> types = typeof(globals).Assembly.GetTypes().Concat(typeof(EasyFeedback.FeedbackBoard).Assembly.GetTypes().Where(t => "EasyFeedback" == t.Namespace));
		foreach(Type type in types.Where(t => t.IsSubclassOf(typeof(MonoBehaviour)) && !t.IsAbstract))
		{
			scripts.Add((MonoBehaviour)new GameObject(type.Name).AddComponent(type));
		}
		// These two objects get a Toggle and an Image beside their script, so State reports them
		// and the Toggle word in Run can reach the first.
		Get<buttonTextChanger>().gameObject.AddComponent<Toggle>();
		Get<toggleHider>().gameObject.AddComponent<Image>();
		foreach(MonoBehaviour script in scripts)
		{
			foreach(FieldInfo field in Fields(script))
			{
				// Fields of other types, such as int or String, keep the values the script gives
				// them.
				Type type = field.FieldType;
				// A script reference takes the scene's one script of exactly that type, so a field
				// typed as a base class matches none and First throws. This branch must come
				// before the Component one, since every MonoBehaviour is a Component.
				if(type.IsSubclassOf(typeof(MonoBehaviour)))
				{
					field.SetValue(script, scripts.First(s => s.GetType() == type));
				}
				else if(type.IsSubclassOf(typeof(Component)))
				{
					// Every other component gets a fresh GameObject named after the field, so no
					// two fields share one.
					field.SetValue(script, new GameObject(field.Name).AddComponent(type));
				}
				else if(type == typeof(GameObject))
				{
					field.SetValue(script, new GameObject(field.Name));
				}
				else if(type == typeof(Sprite))
				{
					field.SetValue(script, new Sprite { name = field.Name });
				}
			}
		}
	}

	// the public fields of the script itself, not of MonoBehaviour
	static IEnumerable<FieldInfo> Fields(MonoBehaviour script)
	{
		// GetFields returns public static and instance fields; the declaring-type test drops
		// enabled, gameObject and name, which Behaviour, Component and Object declare.
		return(script.GetType().GetFields().Where(f => f.DeclaringType.IsSubclassOf(typeof(MonoBehaviour))));
	}

	// what the scene shows: texts, toggles, sprites, shown objects, the scripts' public fields and globals
	public static Dictionary<String, String> State()
	{
		Dictionary<String, String> state = new Dictionary<String, String>();
		foreach(FieldInfo field in typeof(globals).GetFields())
		{
			Describe(state, "globals." + field.Name, field.GetValue(null));
		}
		foreach(MonoBehaviour script in scripts)
		{
			Describe(state, script.name, script.gameObject);
			Describe(state, script.name + ".Toggle", script.GetComponent<Toggle>());
			Describe(state, script.name + ".Image", script.GetComponent<Image>());
			// References to other scripts are skipped, since each script already has its own
			// entries.
			foreach(FieldInfo field in Fields(script).Where(f => !f.FieldType.IsSubclassOf(typeof(MonoBehaviour))))
			{
				Describe(state, script.name + "." + field.Name, field.GetValue(script));
			}
		}
		return(state);
	}

	static void Describe(Dictionary<String, String> state, String sName, object value)
	{
		// The UI types are tested before GameObject and Object because they are Objects too and
		// would otherwise show only their name. A null value adds no key, so a field that becomes
		// null simply stops appearing.
		if(value is Text txt)
		{
			state[sName] = txt.text;
			if(0 != txt.color.a)	// a colour that a script has set
			{
				state[sName + ".color"] = txt.color.r + "," + txt.color.g + "," + txt.color.b;
			}
		}
		else if(value is Image img)
		{
			state[sName + ".sprite"] = img.sprite?.name;
			state[sName + ".enabled"] = img.enabled.ToString();
		}
		else if(value is InputField input)
		{
			state[sName] = input.text;
		}
		else if(value is Toggle tgl)
		{
			state[sName] = tgl.isOn ? "on" : "off";
		}
		else if(value is GameObject go)
		{
			state[sName] = go.activeSelf ? "shown" : "hidden";
		}
		else if(value is UnityEngine.Object obj)
		{
			state[sName] = obj.name;
		}
		else if(value is Array array)
		{
			// Array elements are joined, e.g. an int array holding 1 and 2 gives "1, 2".
			state[sName] = String.Join(", ", array.Cast<object>());
		}
		else if(null != value)
		{
			state[sName] = value.ToString();
		}
	}
}

public static class Program
{
	public static void Main()
	{
		// Starts empty so the first pass prints every entry.
		Dictionary<String, String> statePrev = new Dictionary<String, String>();
		// The empty first line runs no command but still a frame, which brings Awake, Start and
		// the first Update.
		String sLine = "";

		Engine.Load(typeof(globals).Assembly);
		Scene.Build();
		while(null != sLine)
		{
			try
			{
				// Each command is followed by exactly one 0.02 s frame; a command that throws
				// skips that frame.
				Run(sLine);
				Engine.Frame(0.02f);
			}
			catch(Exception e)
			{
				// Reflection wraps a script's exception in an inner one, so the inner message is
				// the one shown.
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
			Dictionary<String, String> state = Scene.State();
			// Only new or changed entries print; an entry that disappears is not reported.
			foreach(KeyValuePair<String, String> item in state.Where(s => !statePrev.ContainsKey(s.Key) || statePrev[s.Key] != s.Value))
			{
				Console.WriteLine(item.Key + ": " + item.Value?.Replace("\n", " "));
			}
			statePrev = state;
			// The loop ends at end of input, or once a command has made Application.quitting true.
			sLine = Application.quitting ? null : Console.ReadLine();
		}
	}

	// <object> <method> [text], <object> <field> <text>, <object> <field or Toggle> on|off, wait <seconds>, set <field> <n>
	static void Run(String sLine)
	{
		// Splitting into at most three parts lets the text keep its spaces: "a b c d" gives the
		// text "c d".
		String[] words = sLine.Trim().Split(new[] { ' ' }, 3);
		String sText = words.Length > 2 ? words[2] : null;
		if("" == words[0])
		{
			return;
		}
		if("wait" == words[0])
		{
			// Invariant culture makes "2.5" parse the same in every locale.
			Engine.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
			return;
		}
		if("set" == words[0])
		{
			FieldInfo field = typeof(globals).GetField(words.Length > 1 ? words[1] : "");
			if(null == field || typeof(int) != field.FieldType)
			{
				throw new ArgumentException("globals has no int field " + sLine.Substring(3));
			}
			// A missing number reaches int.Parse as null and throws, which Main reports.
			field.SetValue(null, int.Parse(sText));
			return;
		}
		MonoBehaviour script = Scene.scripts.FirstOrDefault(s => s.name == words[0]);
		if(null == script || 1 == words.Length)
		{
			throw new ArgumentException("no object " + words[0] + " or no method or field given");
		}
		// The word Toggle names the object's own Toggle component; any other word reads the public
		// field of that name, or null when there is none.
		object target = "Toggle" == words[1] ? script.GetComponent<Toggle>() : script.GetType().GetField(words[1])?.GetValue(script);
		if(target is InputField input)
		{
			input.text = sText ?? "";
			return;
		}
		if(target is Toggle tgl)
		{
			// Only the exact word "on" checks it; anything else, or no word at all, clears it.
			tgl.isOn = "on" == sText;
			return;
		}
		// GetMethod throws when the name is overloaded.
		MethodInfo method = script.GetType().GetMethod(words[1]);
		if(null == method)
		{
			throw new ArgumentException(words[0] + " has no method, InputField or Toggle " + words[1]);
		}
		// A one-parameter method gets the text as a string, so a method taking an int, such as
		// NextViewSet, fails inside Invoke; a method with no parameters gets none.
		object result = method.Invoke(script, 1 == method.GetParameters().Length ? new object[] { sText ?? "" } : null);
		if(typeof(void) != method.ReturnType)
		{
			Console.WriteLine(words[1] + " returned: " + result);
		}
	}
}
