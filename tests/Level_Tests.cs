/*
 * Checks the level's scripts from outside: each test builds a scene with Example, feeds it
 * commands, then asks which objects are active, what was printed and what the prefs hold. Play
 * resets every pref, sends the console to a new writer and starts the scene; Run adds commands to
 * the scene already running. On and Text see only objects active in the hierarchy, Said counts the
 * lines printed since the last Play, and every wait is a whole number of 0.02 s frames.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The level's jobs, each through the example's scene and the stand-in's player loop. The scene and
/// prefs are static, so the tests run one at a time in this one class.
/// </summary>
public class Level_Tests {

	StringWriter output = new StringWriter ();

	static Gameplay_Script_Handler gsh { get { return Example.gsh; } }

	void Play (string args, params string[] commands)
	{
		// Prefs outlive Host.Reset, so without this the prefs one test saved would reach the next.
		PlayerPrefs.DeleteAll ();
		Console.SetOut (output = new StringWriter ());
		Example.Start (args.Split (' '));
		Run (commands);
	}

	static void Run (params string[] commands)
	{
		foreach (string c in commands)
			Example.Command (c);
	}

	static bool On (string name)
	{
		// Find skips objects hidden directly or through a parent, so a child of a hidden dialogue
		// counts as off, and so does a name no object has.
		return GameObject.Find (name) != null;
	}

	static string Text (string name)
	{
		return GameObject.Find (name).GetComponent<Text> ().text;
	}

	int Said (string line)
	{
		// Trimming the end lets lines that end in a carriage return match too.
		return output.ToString ().Split ('\n').Count (l => l.TrimEnd () == line);
	}

	[Fact]
	public void mission_Start_Dresses_Arms_Loads_Then_Controls_Or_Intro ()
	{
		Play ("mission Selected_level=3");
		// Selected_level=3 shows totalLevels[3] and the mobster clothes while the loading screen
		// is still up.
		Assert.True (On ("totalLevels[3]") && On ("inMobsterClothes[0]") && On ("loadingScreenObject"));
		Assert.False (On ("inCasual_Clothes[0]") || On ("gp_1"));
		Assert.Equal (new[] { true, true, true, false, false }, gsh.allWeapons.Select (w => w.haveWeapon));
		// After 105 frames the loading screen is gone and the controls gp_1 and gp_3 show.
		Run ("wait 2.1");
		Assert.True (On ("gp_1") && On ("gp_3"));
		Assert.False (On ("loadingScreenObject") || On ("changeCamera"));

		// Level 1 opens on its intro camera instead of the controls; level 8 goes straight to
		// them.
		Play ("mission Selected_level=1", "wait 2.1");
		Assert.True (On ("cutScene_Camera"));
		Assert.False (On ("gp_1"));

		Play ("mission Selected_level=8", "wait 2.1");
		Assert.True (On ("gp_1"));
		Assert.False (On ("loadingScreenObject"));
	}

	[Theory]
	[InlineData (4, 4, 0, false)]
	[InlineData (6, 4, 400, true)]
	[InlineData (7, 5, 500, true)]
	public void weapons_By_Mission (int mission, int weapons, int ammo, bool switchButtons)
	{
		Play ("mission Selected_level=" + mission);
		Assert.Equal (weapons, gsh.allWeapons.Count (w => w.haveWeapon));
		Assert.Equal (ammo, gsh.allWeapons [2].ammo);
		Assert.Equal (switchButtons, On ("changeWeapon"));
	}

	[Fact]
	public void training_Start_Casual_Countdown_Then_Timer ()
	{
		// From 2.5 s the countdown text reads 3, 2, 1, a second apart; the timer shows only after
		// it, and the camera switch is logged once.
		Play ("training Selected_level_Training=1", "wait 2.5");
		Assert.True (On ("inCasual_Clothes[1]") && On ("Faded_Image"));
		Assert.False (On ("inMobsterClothes[1]"));
		Assert.Equal ("3", Text ("readySet_Text"));
		Run ("wait 1");
		Assert.Equal ("2", Text ("readySet_Text"));
		Run ("wait 1");
		Assert.Equal ("1", Text ("readySet_Text"));
		Assert.False (On ("timerScript"));
		Run ("wait 1");
		Assert.False (On ("readySet_Text") || On ("Faded_Image"));
		Assert.True (On ("timerScript"));
		Assert.Equal (1, Said ("input: camera switched"));
	}

	[Fact]
	public void stealth_Training_Layouts_3_And_7 ()
	{
		// Training 3 and 7 pick the two stealth layouts and move the player to Load's start
		// positions (12, 0, 30) and (-40, 2, 8).
		Play ("stealth Selected_level_Training=3", "wait 6");
		Assert.True (On ("stealthLevel1"));
		Assert.False (On ("stealthLevel2") || On ("timerScript") || On ("totalLevels[3]"));
		Assert.Equal (gsh.stealthLevel1_startingPos.transform.position, gsh.ic.transform.position);

		Play ("stealth Selected_level_Training=7", "wait 6");
		Assert.True (On ("stealthLevel2") && On ("fps_Buttons") && On ("shooting_Controls") && gsh.allWeapons [0].haveWeapon);
		Assert.Equal (300, gsh.allWeapons [0].ammo);
		Assert.Equal (gsh.stealthLevel2_startingPos.transform.position, gsh.ic.transform.position);
		Assert.Equal (0, Said ("input: camera switched"));
	}

	[Fact]
	public void intro_To_Objective_Then_Ok_Shows_Controls ()
	{
		// The objective dialogue is still closed at 11.9 s and open by 12.1 s; on level 2 the same
		// happens between 24.9 s and 25.1 s.
		Play ("mission Selected_level=1", "wait 11.9");
		Assert.False (On ("objective_dailoug"));
		Run ("wait 0.2");
		Assert.Equal ("Your partner has been killed in action pursue the killers", Text ("objective_text"));
		Assert.False (On ("cutScene_Camera") || On ("boss_man") || On ("gp_1"));
		Assert.All (gsh.ltsh.otherKill_ableEnemy, e => Assert.True (e.huntPlayer && e.factionNum == 2));
		Assert.Equal (2, gsh.ltsh.civil_Male.factionNum);
		Run ("call Ok_dailoug_pressed");
		Assert.False (On ("objective_dailoug"));
		Assert.True (On ("gp_1") && On ("gp_2") && On ("gp_3"));
		// Level 1's intro, shown without a skip button, saves no skip flag; level 2's intro saves
		// it.
		Assert.Equal (0, PlayerPrefs.GetInt ("enableSkip_Button"));

		Play ("mission Selected_level=2", "wait 24.9");
		Assert.False (On ("objective_dailoug"));
		Run ("wait 0.2");
		Assert.Equal ("Eliminate the gangsters!", Text ("objective_text"));
		Assert.False (On ("cutScene_Camera") || On ("boss_man"));
		Assert.Equal (1, PlayerPrefs.GetInt ("enableSkip_Button"));
	}

	[Fact]
	public void skip_Button_Skips_The_Intro ()
	{
		// With unlockLevel=5 the skip button shows at 3 s beside the intro camera; skipping hides
		// the intro at once, and the objective follows within 2.1 s.
		Play ("mission Selected_level=1 unlockLevel=5", "wait 3");
		Assert.True (On ("skipButton") && On ("cutScene_Camera"));
		Run ("call skipButtonCall");
		Assert.False (On ("skipButton") || On ("cutScene_Camera") || On ("objective_dailoug"));
		Run ("wait 2.1");
		Assert.True (On ("objective_dailoug"));
		Assert.False (On ("boss_man"));
		// Ten more seconds show that a skipped intro never reopens the objective and saves no
		// flag.
		Run ("call Ok_dailoug_pressed", "wait 10");
		Assert.False (On ("objective_dailoug"));
		Assert.Equal (0, PlayerPrefs.GetInt ("enableSkip_Button"));
	}

	[Theory]
	[InlineData ("mission Selected_level=1", false)]
	[InlineData ("mission Selected_level=1 unlockLevel=3", true)]
	[InlineData ("mission Selected_level=1 enableSkip_Button=1", true)]
	public void skip_Button_Only_On_A_Beaten_Level_Or_Once_Saved (string args, bool offered)
	{
		// In these rows the button shows after five frames when unlockLevel=3 or the flag is
		// saved, and not with neither.
		Play (args, "wait 0.1");
		Assert.Equal (offered, On ("skipButton"));
	}

	[Fact]
	public void skip_Flag_Saved_After_Level_1_Intro_With_Button_Shown ()
	{
		Play ("mission Selected_level=1 unlockLevel=3", "wait 12.2");
		Assert.Equal (1, PlayerPrefs.GetInt ("enableSkip_Button"));
		Assert.False (On ("skipButton"));
	}

	[Fact]
	public void pause_And_Resume ()
	{
		// Escape after 3 s pauses: game time all but stops, the controls hide and an interstitial
		// with placement 3 is logged once.
		Play ("mission Selected_level=3", "wait 3", "key Escape");
		Assert.True (On ("pause_dailoug"));
		Assert.False (On ("gp_1"));
		Assert.True (Time.timeScale < 0.001f);
		Assert.Equal (1, Said ("ads: interstitial 3"));
		Run ("call resume_game_play");
		Assert.Equal (1, Time.timeScale);
		Assert.False (On ("pause_dailoug"));
		Assert.True (On ("gp_1"));

		// Once the level has failed, Escape opens no pause dialogue and logs no further ad.
		Run ("call level_fail_dailoug", "key Escape");
		Assert.False (On ("pause_dailoug"));
		Assert.Equal (1, Said ("ads: interstitial 3"));
	}

	[Fact]
	public void restart_Reloads_And_Home_Goes_To_Menu ()
	{
		// The restart request makes Command rebuild the scene, so the loading screen is back;
		// Host.Reset and Load's own lines leave Time.timeScale alone, so the 1 comes from the
		// level's scripts.
		Play ("mission Selected_level=3", "wait 3", "key Escape", "call restart_game_play");
		Assert.Equal (1, Said ("load scene: Gameplay"));
		Assert.Equal (1, Time.timeScale);
		Assert.True (On ("loadingScreenObject"));
		Assert.False (On ("pause_dailoug"));
		Run ("call home");
		Assert.Equal (1, Said ("load scene: Main_Menu"));
		Assert.True (Example.atMenu);
	}

	[Fact]
	public void win_Then_Fail_Shows_Only_The_Win_And_Unlocks_The_Next ()
	{
		// Whichever result comes first stays: the later call shows nothing and logs no second ad.
		Play ("mission Selected_level=3 unlockLevel=7", "wait 3", "call level_complete_dailoug", "call level_fail_dailoug");
		Assert.True (On ("level_complete"));
		Assert.False (On ("level_fail") || On ("rate_us_dialoug") || On ("gp_1"));
		Assert.Equal (8, PlayerPrefs.GetInt ("unlockLevel"));
		Assert.Equal (1, Said ("ads: interstitial 2"));
		Assert.True (Time.timeScale < 0.001f);
	}

	[Fact]
	public void fail_Then_Win_Shows_Only_The_Fail ()
	{
		Play ("mission Selected_level=3 unlockLevel=7", "wait 3", "call level_fail_dailoug", "call level_complete_dailoug");
		Assert.True (On ("level_fail"));
		Assert.False (On ("level_complete"));
		Assert.Equal (7, PlayerPrefs.GetInt ("unlockLevel"));
		Assert.Equal (1, Said ("ads: interstitial 2"));
		Assert.Equal (1, Said ("vibrate"));
	}

	[Theory]
	[InlineData ("training Selected_level_Training=3 unlockLevel=5", 6)]
	[InlineData ("shooting Selected_level_Training=8 unlockLevel=13", 14)]
	[InlineData ("mission Selected_level=1 unlockLevel=4", 4)]
	public void win_Unlocks_By_The_Shared_Sequence_Only_At_The_Current_Count (string args, int unlocked)
	{
		Play (args, "call level_complete_dailoug");
		Assert.Equal (unlocked, PlayerPrefs.GetInt ("unlockLevel"));
	}

	[Fact]
	public void rate_Us_Once_Then_Not_Now_And_Rate_Button ()
	{
		// The first win here shows the rate dialogue in place of the result and saves
		// rateDialoug_show=1; restart keeps prefs, so the next win skips it.
		Play ("shooting Selected_level_Training=2", "call level_complete_dailoug");
		Assert.True (On ("rate_us_dialoug"));
		Assert.False (On ("level_complete"));
		Assert.Equal (1, PlayerPrefs.GetInt ("rateDialoug_show"));
		Run ("call rateUSButton");
		Assert.Equal (1, Said ("open url: https://store.example/rate-us"));
		Run ("call not_now_rate");
		Assert.False (On ("rate_us_dialoug"));
		Assert.True (On ("level_complete"));

		Run ("call restart_game_play", "call level_complete_dailoug");
		Assert.False (On ("rate_us_dialoug"));
		Assert.True (On ("level_complete"));
	}

	[Theory]
	[InlineData ("mission", "Selected_level", 2)]
	[InlineData ("training Selected_level_Training=3", "Selected_level_Training", 4)]
	public void next_Moves_The_Scenes_Track_On_And_Goes_To_Menu (string args, string key, int selected)
	{
		// Next saves 4 after training 3, and 2 after a mission with no Selected_level saved, then
		// loads the menu.
		Play (args, "wait 3", "call level_complete_dailoug", "call next_button_pressed");
		Assert.Equal (selected, PlayerPrefs.GetInt (key));
		Assert.Equal (selected, gsh.selectedLevel_Prefs);
		Assert.True (Example.atMenu);
	}

	[Fact]
	public void kill_Count_Wins_3_Seconds_After_The_Last_Enemy ()
	{
		// Load sets two enemies: one kill does nothing in 4 s, and after the second the win is not
		// yet there at 2.9 s but is by 3.1 s.
		Play ("mission Selected_level=3", "call get_AllEnemy_areDead", "wait 4");
		Assert.False (On ("level_complete"));
		Run ("call get_AllEnemy_areDead", "wait 2.9");
		Assert.False (On ("level_complete"));
		Run ("wait 0.2");
		Assert.True (On ("level_complete"));
	}

	[Fact]
	public void enemy_Alert_On_Missions_4_5_6 ()
	{
		// Npcs hold Load's order Police Man, Mafia Man, Gangster: mission 4 alerts all three
		// within 0.2 s, mission 5 alerts only the mafia member, between 5.9 s and 6.1 s, and
		// mission 6 spawns the last two on gsh.wpg.
		Play ("mission Selected_level=4", "call npcAlert_AttackNow", "wait 0.2");
		Assert.All (gsh.npc_Reg.Npcs, n => Assert.True (n.huntPlayer && n.factionNum == 1));

		Play ("mission Selected_level=5", "call npcAlert_AttackNow", "wait 5.9");
		Assert.DoesNotContain (gsh.npc_Reg.Npcs, n => n.huntPlayer);
		Run ("wait 0.2");
		Assert.Equal (new[] { false, true, false }, gsh.npc_Reg.Npcs.Select (n => n.huntPlayer && n.factionNum == 2));

		Play ("mission Selected_level=6", "call npcAlert_AttackNow", "wait 0.2");
		Assert.Equal (new[] { false, true, true }, gsh.npc_Reg.Npcs.Select (n => n.spawned && n.factionNum == 2 && n.waypointGroup == gsh.wpg && n.agent.baseOffset == -0.23f));
	}

	[Fact]
	public void ammo_Notice_While_A_Pickup_Of_The_Mission_Is_Left ()
	{
		Play ("mission Selected_level=4");
		// Destroy takes effect at once here, so the check already sees the pickup gone: with
		// ammo_gameobjects[3] left the notice shows, and with [2] and [3] gone it stays hidden, as
		// it does on mission 3 and training 4.
		UnityEngine.Object.Destroy (gsh.ammo_gameobjects [2]);
		Run ("call ammoAvail_Check_Call");
		Assert.True (On ("ammoAval_text"));

		Play ("mission Selected_level=4");
		UnityEngine.Object.Destroy (gsh.ammo_gameobjects [2]);
		UnityEngine.Object.Destroy (gsh.ammo_gameobjects [3]);
		Run ("call ammoAvail_Check_Call");
		Assert.False (On ("ammoAval_text"));

		Play ("mission Selected_level=3", "call ammoAvail_Check_Call");
		Assert.False (On ("ammoAval_text"));

		Play ("training Selected_level_Training=4", "call ammoAvail_Check_Call");
		Assert.False (On ("ammoAval_text"));
	}

	[Fact]
	public void silencer_Breaks_Once ()
	{
		// The second call makes no second clone; the clone is active though broken_Silencer is in
		// off, since Instantiate gives a new active object.
		Play ("mission Selected_level=5", "call initializeBreak_Silencer", "call initializeBreak_Silencer");
		Assert.Single (Host.objects, o => o.name == "broken_Silencer(Clone)");
		Assert.True (On ("broken_Silencer(Clone)"));
		Assert.False (On ("silencer_Sniper"));
		Assert.Same (gsh.lp_mechs.defaultSniper_sound, gsh.allWeapons [3].fireSnd);
	}

	[Fact]
	public void sniper_Level_Locks_Movement_And_Target_Picture ()
	{
		Play ("mission Selected_level=5", "call disableMovement_Controls_Handler_SniperLevel", "call displayTarget_Image_Display");
		Assert.False (On ("disableMovement_Controls[0]") || On ("disableMovement_Controls[1]"));
		// The picture is target_image[1] because Load sets targetNumber to 1; target_picture is
		// found only while its hidden parent is shown.
		Assert.Same (gsh.target_image [1], GameObject.Find ("target_picture").GetComponent<Image> ().sprite);
		Run ("call displayTarget_Image_Display_Close");
		Assert.False (On ("targetDisplayer_Parent_image"));
	}

	[Fact]
	public void shooting_Training_Shows_Controls_And_Completion_Triggers ()
	{
		Play ("shooting Selected_level_Training=2", "wait 2.1");
		Assert.True (On ("gp_1"));
		Assert.False (On ("readySet_Text"));
		// Command turns '2' into the method's int argument; only completion trigger 2 shows.
		Run ("call shooting_LevelCompleting_Triggers 2");
		Assert.True (On ("shootingLeveComplete_Training[2]"));
		Assert.False (On ("shootingLeveComplete_Training[1]"));
	}

	[Fact]
	public void control_Sets_Fps_Tps_Ladder ()
	{
		Play ("mission Selected_level=3", "call calling_FPS_Buttons_handler true", "call calling_TPS_Buttons_handler true", "call ladderClimb_ButtonEnabled true");
		Assert.True (On ("fps_Buttons") && On ("shooting_Controls") && On ("joystick_ThirdPerson") && On ("climb_ladder"));
		Run ("call calling_FPS_Buttons_handler false", "call calling_TPS_Buttons_handler false", "call ladderClimb_ButtonEnabled false");
		Assert.False (On ("fps_Buttons") || On ("shooting_Controls") || On ("joystick_ThirdPerson") || On ("climb_ladder"));
	}

	[Fact]
	public void car_Colour_Picker_Until_A_Colour_Is_Chosen ()
	{
		Play ("mission Selected_level=3", "call onceColorSetterEnabler", "call noWithColoring", "call changeColors_MaterialNumber 3");
		Assert.True (On ("colorPickerEnabler") && On ("orbitCamera") && On ("individual_ColoringEffects"));
		Assert.False (On ("colorPickerDone_Dialoug") || On ("rccMain_Camera"));
		Assert.Equal (3, gsh.rColor_Chasis.selectMaterial);
		Run ("call restColoringMechs", "call done_ColorSelector");
		Assert.Equal (0, gsh.rColor_Chasis.selectMaterial);
		Assert.True (On ("colorPickerDone_Dialoug"));
		Run ("call Yes_ColorDialoug");
		Assert.Equal (1, PlayerPrefs.GetInt ("colorSelected"));
		Assert.False (On ("colorPickerEnabler") || On ("colorPickerDone_Dialoug") || On ("orbitCamera"));
		Assert.True (On ("rccMain_Camera"));

		// With colorSelected=1 saved, the picker never opens and the main car camera stays on.
		Play ("mission Selected_level=3 colorSelected=1", "call onceColorSetterEnabler");
		Assert.False (On ("colorPickerEnabler") || On ("orbitCamera"));
		Assert.True (On ("rccMain_Camera"));
	}

	[Theory]
	[InlineData ("training Selected_level_Training=1", 8, "level_complete")]
	[InlineData ("training Selected_level_Training=1", 40, "level_fail")]
	[InlineData ("shooting Selected_level_Training=1", 60, "level_complete")]
	[InlineData ("stealth Selected_level_Training=3", 60, "level_complete")]
	public void finish_Trigger_Wins_Or_Fails (string args, int seconds, string screen)
	{
		Play (args, "wait " + seconds, "enter finish");
		Assert.True (On (screen));
		Assert.False (On ("finish") || On (screen == "level_fail" ? "level_complete" : "level_fail"));
		Assert.Equal (1, Said ("input: all states released"));
	}

	[Fact]
	public void finish_Trigger_Stops_The_Clock_And_Ignores_Other_Colliders ()
	{
		Play ("training Selected_level_Training=1", "wait 8", "enter finish grenade");
		Assert.True (On ("finish"));
		Assert.False (On ("level_complete") || On ("level_fail"));
		TimeScript ts = GameObject.Find ("timerScript").GetComponent<TimeScript> ();
		// Resuming puts game time back to full speed, so the unchanged timeLeft over the next
		// second comes from the stop, not from a paused clock.
		Run ("enter finish", "call resume_game_play");
		float left = ts.timeLeft;
		Run ("wait 1");
		Assert.True (ts.checkTimerStatus_Event ());
		Assert.Equal (left, ts.timeLeft);
	}

	[Fact]
	public void grenade_Detector_Completes_On_A_Grenade_Only ()
	{
		// The player's collider does not complete it; the grenade collider, whose object carries
		// an ExplosiveObject, does.
		Play ("training Selected_level_Training=2", "enter grenade_detector");
		Assert.False (On ("leveComplete_On") || On ("levelcomplete_textDisplay"));
		Run ("enter grenade_detector grenade");
		Assert.True (On ("leveComplete_On") && On ("levelcomplete_textDisplay"));
	}

	[Fact]
	public void hints_Change_Every_2_Seconds_Never_The_Same_Twice ()
	{
		Play ("mission Selected_level=3 hints");
		string last = Text ("hint_text");
		int frames = 0;
		// 1000 frames are 20 s; each change has to come 100 to 125 frames, that is 2 to 2.5 s,
		// after the one before.
		for (int i = 0; i < 1000; i++)
		{
			Host.Frame ();
			frames++;
			if (Text ("hint_text") != last)
			{
				// A hint shown twice running would hold it for 4 s.
				Assert.InRange (frames, 100, 125);
				Assert.StartsWith ("Hint: ", Text ("hint_text"));
				last = Text ("hint_text");
				frames = 0;
			}
		}
		Assert.InRange (frames, 0, 125);

		// Without the hints argument the hint text stays unset.
		Play ("mission Selected_level=3", "wait 3");
		Assert.Null (Text ("hint_text"));
	}

	[Fact]
	public void objective_Trigger_Shows_The_Next_Objective_On_The_Player_Only ()
	{
		// The grenade's entry leaves the trigger and next_objective as they were; the player's
		// entry shows next_objective and hides the trigger.
		Play ("mission Selected_level=3", "enter objective_trigger grenade");
		Assert.True (On ("objective_trigger"));
		Assert.False (On ("next_objective"));
		Run ("enter objective_trigger");
		Assert.True (On ("next_objective"));
		Assert.False (On ("objective_trigger"));
	}
}
