// The host: it starts with the splash scene, runs the frame loop and takes the player's input as
// typed commands, one a line, printing what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// PlayerPrefs.FilePath is set before scenes are registered or loaded, so whatever the first
	/// scene reads from prefs comes from prefsFile. The closing Frame gives the splash scene its
	/// first frame before any command runs.
	/// </summary>
	public static void Start(string prefsFile)
	{
		PlayerPrefs.FilePath = prefsFile;
		Scenes.Register();
		Engine.LoadScene(0);
		Engine.Frame();
	}

	public static void Wait(float seconds)
	{
		// Runs whole frames: seconds divided by Engine.FrameTime, rounded to even on a midpoint.
		// With 1/50 s frames, wait 1 runs 50 frames and wait 0.005 runs none.
		for (int i = 0; i < Math.Round(seconds / Engine.FrameTime); i++) Engine.Frame();
	}

	/// <summary>Runs one command; false once the game has quit.</summary>
	public static bool Run(string line)
	{
		// Empty entries are dropped, so extra spaces are harmless; a blank line returns before the
		// frame step at the end.
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		// Invariant culture makes 0.5 parse the same under every locale. A missing or malformed
		// argument throws out of Run, since nothing here catches it.
		float Number(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
		// Null outside a round, so the null-conditional calls below make hold and release do
		// nothing there.
		ShipController ship = UnityEngine.Object.FindObjectOfType<ShipController>();
		switch (w[0])
		{
			case "click": Click(w[1], w.Length > 2 ? w[2] : null); break;
			case "buy": UnityEngine.Object.FindObjectOfType<IAPButton>()?.PurchaseProduct(); break;
			case "tap":
				Input.mouseDown = true;
				Input.mousePosition = new Vector3(Number(1), Number(2), 0);
				break;
			case "hold":
				if (w[1] == "left") ship?.LeftButtonDown();
				else ship?.RightButtonDown();
				break;
			case "release":
				ship?.LeftButtonUp();
				ship?.RightButtonUp();
				break;
			case "tilt": Input.acceleration = new Vector3(Number(1), 0, 0); break;
			case "key": Input.keyDown = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]); break;
			case "wait": Wait(Number(1)); break;
			case "opponent":
				// Only the first other player is changed: score takes the truncated number, leaves
				// empties the list, and any other word sets Dead to true.
				PhotonPlayer other = PhotonNetwork.otherPlayers.FirstOrDefault();
				if (other == null) Console.WriteLine("no opponent");
				else if (w[1] == "score") other.SetScore((int)Number(2));
				else if (w[1] == "leaves") PhotonNetwork.otherPlayers = new PhotonPlayer[0];
				else other.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { "Dead", "true" } });
				break;
			case "show": Console.Write(Show()); break;
			case "quit": return false;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
		// Every command except quit and a blank line advances one frame, unknown ones included, so
		// scripts react to it before the next command is read.
		Engine.Frame();
		return !Application.quitting;
	}

	/// <summary>Presses a button: the public method of an active behaviour, GameManager first. The store's
	/// purchase callback is no button. A script's exception is logged and play goes on, as in Unity.</summary>
	static void Click(string method, string arg)
	{
		if (method == "NoAdsCallBack")
		{
			Console.WriteLine("no button " + method);
			return;
		}
		// OrderBy is stable, so GameManager comes first and the rest keep scene order. Only the
		// first behaviour that has the method is called, and the return below ends the search even
		// when the call threw.
		foreach (MonoBehaviour b in Behaviours().OrderBy(b => b is GameManager ? 0 : 1))
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
			if (m == null) continue;
			ParameterInfo[] ps = m.GetParameters();
			try
			{
				// Each parameter is filled by its type: an int parses arg, a string gets arg as
				// typed, and any other type gets that component on the scene object named arg, or
				// null. For example, click Btn_VolumeContoller VolumeTxt hands over the component
				// found on VolumeTxt.
				object[] args = ps.Select(p => p.ParameterType == typeof(int) ? int.Parse(arg) : p.ParameterType == typeof(string) ? arg : (object)FindObject(arg)?.GetComponent(p.ParameterType)).ToArray();
				// Invoke wraps a script's exception, which is why the catch logs the inner one.
				m.Invoke(b, args);
			}
			catch (Exception ex) { Debug.LogError((ex.InnerException ?? ex).ToString()); }
			return;
		}
		// FindObject also matches inactive objects, so a hidden button with this name can still be
		// clicked.
		Button button = FindObject(method)?.GetComponent<Button>();
		if (button != null) button.onClick.Invoke();
		else Console.WriteLine("no button " + method);
	}

	static IEnumerable<MonoBehaviour> Behaviours()
	{
		return Engine.SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(b => b.enabled);
	}

	static GameObject FindObject(string name)
	{
		return name == null ? null : Engine.SceneObjects.FirstOrDefault(g => g.name == name);
	}

	/// <summary>What the screen shows: the active panels and texts, the falling rows and the found words.</summary>
	public static string Show()
	{
		var s = new System.Text.StringBuilder();
		var shown = Engine.SceneObjects.Where(g => g.activeInHierarchy).ToList();
		GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
		if (gm == null) return "splash screen\n";
		var panels = typeof(GameManager).GetFields().Where(f => f.FieldType == typeof(GameObject)).Select(f => f.GetValue(gm) as GameObject).Where(g => g != null && g.activeInHierarchy);
		s.AppendLine("panels: " + string.Join(" ", panels.Select(p => p.name)));
		if (gm.LevelProgress.gameObject.activeInHierarchy) s.AppendLine("level progress " + gm.LevelProgress.value + " of " + gm.LevelProgress.maxValue);
		s.AppendLine("score " + GameManager.totalScore + ", coins " + GameManager.totalCoins + ", saved coins " + PlayerPrefs.GetInt("CoinValue") + ", high score " + PlayerPrefs.GetInt("HighScore"));
		foreach (GameObject g in shown)
		{
			Text t = g.GetComponent<Text>();
			// Texts inside a grid are left out because their letters appear on the row lines;
			// newlines are flattened to keep one text per line.
			if (t != null && t.text.Length > 0 && g.GetComponentInParent<GridManager>() == null) s.AppendLine("  " + g.name + ": " + t.text.Replace("\n", " "));
		}
		foreach (GridManager grid in shown.Select(g => g.GetComponent<GridManager>()).Where(g => g != null))
		{
			// Positions are truncated to int, and child 1 of each active tile holds its letter, so
			// a row reads like row net at y 812: n@100 e(coin)@300.
			s.Append("row " + grid.Word + " at y " + (int)grid.transform.position.y + ":");
			foreach (Transform tile in grid.transform)
				if (tile.gameObject.activeSelf) s.Append(" " + tile.GetChild(1).GetComponent<Text>().text + (tile.CompareTag("LetterCoin") ? "(coin)" : "") + "@" + (int)tile.position.x);
			s.AppendLine();
		}
		foreach (GameObject g in shown.Where(g => g.CompareTag("Obstacle") || g.tag.StartsWith("Pow") || g.CompareTag("Coin")))
			s.AppendLine(g.tag + " at " + (int)g.transform.position.x + ", " + (int)g.transform.position.y);
		if (shown.Any(g => g.CompareTag("Ship"))) s.AppendLine("ship at " + (int)ShipController.instance.transform.position.x);
		s.AppendLine("words found: " + string.Join(" ", gm.WordsFound));
		return s.ToString();
	}
}
