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
			// The same random draws each run, so that every test plays alike.
			f.Key.SetValue(null, v is System.Random ? new System.Random(7) : fresh ? Activator.CreateInstance(v.GetType()) : v);
		}
	}

	protected Play()
	{
		File.Delete(prefs);
		Relaunch();
	}

	/// <summary>Starts the app again on the same saved values.</summary>
	protected void Relaunch()
	{
		ResetStatics();
		PlayerPrefs.FilePath = prefs;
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
		if (Game == null) Do("click mainmenu");
		Do("click ChangeControls", "click " + mode, "click Btn_ContinueAfterTutorial");
	}

	/// <summary>Runs frames until the condition holds, for at most the given seconds of play.</summary>
	protected static bool WaitFor(Func<bool> condition, float seconds = 20)
	{
		for (int i = 0; i < seconds * 10 && !condition(); i++) Host.Wait(0.1f);
		return condition();
	}

	/// <summary>No obstacles or power-ups come, for tests that wait through rows.</summary>
	protected static void Calm()
	{
		Game.GetComponent<ObstacleManager>().enabled = false;
		Game.GetComponent<PowerUpsManager>().enabled = false;
	}

	/// <summary>What the game prints while the commands run.</summary>
	protected static string Printed(params string[] commands)
	{
		TextWriter was = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { Do(commands); }
		finally { Console.SetOut(was); }
		return output.ToString();
	}

	protected static bool Shown(GameObject panel) { return panel.activeInHierarchy; }

	protected static T[] All<T>() { return Engine.SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray(); }

	protected static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }

	/// <summary>Taps where a tile or obstacle is: the ship moves under it and fires.</summary>
	protected static void TapAt(GameObject target) { Do("tap " + (int)target.transform.position.x + " 300"); }

	/// <summary>Shoots the letter whose going leaves the row's first formation.</summary>
	protected static string ShootAFormation(GridManager row)
	{
		string form = row.possibleForm[0];
		int i = Enumerable.Range(0, row.WordOnGrid.Length).First(k => row.WordOnGrid.Remove(k, 1) == form);
		TapAt(row.transform.GetChild(i).gameObject);
		Do("wait 1");
		return form;
	}

	protected static GridManager FallingRow()
	{
		WaitFor(() => All<GridManager>().Any(g => g.transform.position.y < 1700 && g.transform.GetChild(0).CompareTag("Button")));
		return All<GridManager>().First(g => g.transform.GetChild(0).CompareTag("Button"));
	}

}
