/*
 * Builds the level scene in code and plays it from text commands. Start turns the arguments into
 * int prefs, a hints switch and a scene kind. Load makes the gameplay handler, gives the empty
 * object fields of it and its helpers named objects, and runs one frame. After each command line,
 * any scene load the scripts asked for is acted on: a reload rebuilds the scene with the same kind
 * and kept prefs, and the menu prints the prefs and ends the run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the host's part for the level scene: saves the menu's prefs, loads the scene `Gameplay`, runs
/// its frames and passes on keys, button calls and triggers, one command a line.
/// </summary>
public static class Example {

	/// <summary>
	/// Compared in Load with mission, training, stealth and shooting, and kept for every reload;
	/// any other word gives a training-next scene with none of the level flags set.
	/// </summary>
	public static string sceneKind;
	public static Gameplay_Script_Handler gsh;
	public static Collider player;
	public static bool atMenu;

	/// <summary>
	/// Padded with spaces so that every entry, the first and last too, is matched whole as ' name
	/// '; one entry such as totalLevels hides all of its array elements.
	/// </summary>
	const string off = " loadingScreenObject objective_dailoug pause_dailoug level_fail level_complete rate_us_dialoug"
		+ " skipButton cutScene_Camera timerScript readySet_Text Faded_Image ammoAval_text doneWith_Level_NowMove_ON"
		+ " targetDisplayer_Parent_image shootingLeveComplete_Training leveComplete_On levelcomplete_textDisplay"
		+ " fps_Buttons shooting_Controls joystick_ThirdPerson climb_ladder colorPickerEnabler colorPickerDone_Dialoug"
		+ " orbitCamera individual_ColoringEffects broken_Silencer totalLevels stealthLevel1 stealthLevel2 next_objective ";

	/// <summary>
	/// Fill takes the length of each array field from here; an array field whose name is missing
	/// here throws KeyNotFoundException.
	/// </summary>
	static readonly Dictionary<string, int> lengths = new Dictionary<string, int> {
		{ "totalLevels", 8 }, { "inCasual_Clothes", 2 }, { "inMobsterClothes", 2 }, { "shootingLeveComplete_Training", 3 },
		{ "allWeapons", 5 }, { "disableMovement_Controls", 2 }, { "target_image", 2 }, { "ammo_gameobjects", 8 },
		{ "otherKill_ableEnemy", 2 }
	};

	static void Main (string[] args)
	{
		Start (args);
		string line;
		while (!atMenu && (line = Console.ReadLine ()) != null)
			Command (line);
	}

	// SCENE [KEY=VALUE ...] [hints]
	public static void Start (string[] args)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Only words with exactly one '=' become prefs; a value that is not an int throws.
		foreach (string[] pref in args.Skip (1).Select (a => a.Split ('=')).Where (p => p.Length == 2))
			PlayerPrefs.SetInt (pref [0], int.Parse (pref [1]));
		Hint_Populate_Data.enableHints = args.Contains ("hints");
		sceneKind = args [0];
		atMenu = false;
		Load ();
	}

	// Builds the scene as its inspector wires it: each object named after the field that holds it.
	public static void Load ()
	{
		// Prefs are kept, which carries the KEY=VALUE arguments and the prefs a restarted scene
		// wrote into the rebuilt one.
		Host.Reset ();
		Application.loadedLevelName = "Gameplay";
		gsh = new GameObject ("gameplay").AddComponent<Gameplay_Script_Handler> ();
		gsh.openMission_levelNext = sceneKind == "mission";
		gsh.openTraining_LevelNext = !gsh.openMission_levelNext;
		gsh.training_Level = sceneKind == "training" || sceneKind == "stealth";
		gsh.shootingLevel_Training = sceneKind == "shooting";
		gsh.stealthTraining = sceneKind == "stealth";
		gsh.totalEnemies_InLevel = 2;
		gsh.targetNumber = 1;
		Fill (gsh, null);

		Child (Child (gsh.objective_dailoug, "objective_panel"), "objective_text").AddComponent<Text> ();
		Child (gsh.targetDisplayer_Parent_image, "target_picture").AddComponent<Image> ();
		gsh.readySet_Text.AddComponent<Text> ();
		TimeScript ts = gsh.timerScript.AddComponent<TimeScript> ();
		ts.timeLeft = 30;
		// The input-control object serves as the player: it is tagged Player and holds the
		// collider that enter sends by default.
		gsh.ic.gameObject.tag = "Player";
		player = gsh.ic.gameObject.AddComponent<Collider> ();
		gsh.ic.gameObject.AddComponent<FPSPlayer> ();
		gsh.stealthLevel1_startingPos.transform.position = new Vector3 (12, 0, 30);
		gsh.stealthLevel2_startingPos.transform.position = new Vector3 (-40, 2, 8);
		Fill (gsh.lp_mechs, null);
		// Only totalLevels[1] and totalLevels[2] get a cut-scene handler; its object fields are
		// made under that level object, so they are active only while it is.
		for (int i = 1; i <= 2; i++)
		{
			LevelCutScene_Handler cutScene = gsh.totalLevels [i].AddComponent<LevelCutScene_Handler> ();
			cutScene.gsh = gsh;
			Fill (cutScene, cutScene.transform);
		}
		// Registry order is Police Man, Mafia Man, Gangster, all faction 1; only the second is a
		// mafia member.
		foreach (string name in new[] { "Police Man", "Mafia Man", "Gangster" })
		{
			AI npc = new GameObject (name).AddComponent<AI> ();
			npc.factionNum = 1;
			npc.isMafiaMember = name == "Mafia Man";
			npc.agent = npc.gameObject.AddComponent<NavMeshAgent> ();
			gsh.npc_Reg.Npcs.Add (npc);
		}
		foreach (string name in new[] { "Button Sound", "Level Fail Sound", "Level Complete Sound" })
			new GameObject (name).AddComponent<AudioSource> ();
		new GameObject ("ads").AddComponent<ConsoliAds> ().rateUsURL = "https://store.example/rate-us";

		LevelCompleteEvent_Handler finish = new GameObject ("finish").AddComponent<LevelCompleteEvent_Handler> ();
		finish.gsh = gsh;
		finish.ts = ts;
		Fill (new GameObject ("grenade_detector").AddComponent<Grande_detector> (), null);
		new GameObject ("objective_trigger").AddComponent<LevelObjective_Shower> ().nextObjective = (GameObject) Make (typeof (GameObject), "next_objective", null);
		GameObject hint = new GameObject ("hint_text");
		hint.AddComponent<Text> ();
		hint.AddComponent<Hint_Populate_Data> ().hint_data = new[] { "Aim for the head", "Reload behind cover", "Pick up the ammo you find" };
		// This one frame gives each behaviour made above its Awake and then its Start, with all
		// wiring already done.
		Host.Frame ();
	}

	// Gives each empty field that holds objects a new one, or an array of them, named after the field.
	static void Fill (Component c, Transform parent)
	{
		foreach (FieldInfo f in c.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType.IsArray ? f.FieldType.GetElementType () : f.FieldType;
			if (f.GetValue (c) != null || !typeof (UnityEngine.Object).IsAssignableFrom (t) || t == typeof (LevelCutScene_Handler))
				continue;
			if (!f.FieldType.IsArray)
			{
				f.SetValue (c, Make (t, f.Name, parent));
				continue;
			}
			Array a = Array.CreateInstance (t, lengths [f.Name]);
			for (int i = 0; i < a.Length; i++)
				a.SetValue (Make (t, f.Name + "[" + i + "]", parent), i);
			f.SetValue (c, a);
		}
	}

	static UnityEngine.Object Make (Type t, string name, Transform parent)
	{
		if (t != typeof (GameObject) && !typeof (Component).IsAssignableFrom (t))
		{
			UnityEngine.Object asset = (UnityEngine.Object) Activator.CreateInstance (t);
			asset.name = name;
			return asset;
		}
		GameObject go = new GameObject (name);
		go.transform.SetParent (parent);
		// Hidden when the base name before any '[' is in off: totalLevels[3] starts hidden, gp_1
		// starts active.
		go.SetActive (!off.Contains (" " + name.Split ('[') [0] + " "));
		return t == typeof (GameObject) ? go : go.AddComponent (t);
	}

	static GameObject Child (GameObject parent, string name)
	{
		return (GameObject) Make (typeof (GameObject), name, parent.transform);
	}

	// wait SECONDS | key KEY | call METHOD [ARG] | enter OBJECT [grenade] | show
	public static void Command (string line)
	{
		string[] w = line.Split (' ');
		if (w [0] == "wait")
			Host.Run (float.Parse (w [1]));
		else if (w [0] == "key")
			Host.Press (Enum.Parse<KeyCode> (w [1]));
		else if (w [0] == "call")
		{
			MethodInfo m = typeof (Gameplay_Script_Handler).GetMethod (w [1]);
			// A third word is converted to the type of the method's first parameter, so 'true'
			// gives a bool and '3' an int.
			m.Invoke (gsh, w.Length > 2 ? new[] { Convert.ChangeType (w [2], m.GetParameters () [0].ParameterType) } : null);
		}
		else if (w [0] == "enter")
			GameObject.Find (w [1]).SendMessage ("OnTriggerEnter", w.Length > 2 ? Grenade () : player);
		else if (w [0] == "show")
			Show ();

		// Acted on only once the whole command is done, so frames left in a wait still run on the
		// old scene.
		if (Host.loadRequest == "Main_Menu")
		{
			Prefs ();
			atMenu = true;
		}
		else if (Host.loadRequest != null)
			Load ();
	}

	static Collider Grenade ()
	{
		GameObject grenade = new GameObject ("grenade");
		grenade.AddComponent<ExplosiveObject> ();
		return grenade.AddComponent<Collider> ();
	}

	static void Show ()
	{
		foreach (GameObject go in Host.objects.Where (o => o.activeInHierarchy))
		{
			string line = go.name;
			Vector3 p = go.transform.position;
			if (!p.Equals (default (Vector3)))
				line += " (" + p.x + ", " + p.y + ", " + p.z + ")";
			foreach (Component c in go.GetComponents<Component> ())
				foreach (FieldInfo f in c.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance))
				{
					object v = f.GetValue (c);
					// References print as their target's name; a null or destroyed one is skipped,
					// as is any value that is not a string, bool, int or float.
					if (v is UnityEngine.Object)
						v = (UnityEngine.Object) v ? ((UnityEngine.Object) v).name : null;
					if (v is string || v is bool || v is int || v is float)
						line += " " + f.Name + "=" + v;
				}
			Console.WriteLine (line);
		}
		Prefs ();
		Console.WriteLine ("timeScale=" + Time.timeScale);
	}

	static void Prefs ()
	{
		foreach (KeyValuePair<string, object> pref in Host.prefs)
			Console.WriteLine ("pref " + pref.Key + "=" + pref.Value);
	}
}
