// The tests' helper: a fresh game for each test (statics back to their start, a new PlayerPrefs
// file), driven through the host's commands as a player would.
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

public abstract class Play : IDisposable
{
	readonly string prefs = Path.GetTempFileName();
	static Dictionary<FieldInfo, object> start;

	/// <summary>Puts every static of the game and the stand-ins back to its first value; a collection or object is made anew.</summary>
	static void ResetStatics()
	{
		var fields = typeof(GameManager).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes())
			.Where(t => !t.ContainsGenericParameters)
			.SelectMany(t => { RuntimeHelpers.RunClassConstructor(t.TypeHandle); return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic); })
			.Where(f => !f.IsLiteral && !f.IsInitOnly);
		if (start == null) start = fields.ToDictionary(f => f, f => f.GetValue(null));
		foreach (var f in start)
		{
			object v = f.Value;
			bool fresh = v != null && !(v is string) && !(v is Delegate) && v.GetType().GetConstructor(Type.EmptyTypes) != null;
			f.Key.SetValue(null, fresh ? Activator.CreateInstance(v.GetType()) : v);
		}
	}

	protected Play(Action<string> beforeStart = null)
	{
		ResetStatics();
		File.Delete(prefs);
		PlayerPrefs.FilePath = prefs;
		beforeStart?.Invoke(prefs);
		Host.Start(prefs);
	}

	public void Dispose() { File.Delete(prefs); }

	protected static void Do(params string[] commands)
	{
		foreach (string c in commands) Host.Run(c);
	}

	protected static GameManager Game { get { return GameManager.instance; } }
	protected static string Screen { get { return Host.Show(); } }

	/// <summary>From the splash to a round: tutorial seen, touch controls, the first row falling.</summary>
	protected static void StartRound(string mode = "Btn_Play")
	{
		Do("click mainmenu", "click ChangeControls", "click " + mode, "click Btn_ContinueAfterTutorial");
	}

	protected static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }

	/// <summary>Taps where a tile or obstacle is: the ship moves under it and fires.</summary>
	protected static void TapAt(GameObject target) { Do("tap " + (int)target.transform.position.x + " 300"); }
}
