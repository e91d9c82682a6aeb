/*
 * Drives one gameplay scene. Awake reads the chosen training or mission number from PlayerPrefs,
 * dresses the player, grants weapons and activates the matching level object. It then starts a
 * loading-screen coroutine that hands off to a cutscene, the training countdown or the on-screen
 * controls. After that, public methods react to scene events and UI buttons: completion, failure,
 * enemy deaths, pause, resume, restart and leaving. The training flags and selectedLevel_Prefs
 * pick nearly every branch, and level_complete_or_fail_event makes completion and failure
 * single-shot and mutually exclusive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class Gameplay_Script_Handler : MonoBehaviour {

	/// <summary>
	/// Objective dialog; objective_text writes into the Text on its first child's first child.
	/// </summary>
	public GameObject objective_dailoug;
	public GameObject gp_1;
	public GameObject gp_2;
	public GameObject gp_3;

	public GameObject changeCamera;
	public GameObject changeWeapon;

	public GameObject loadingScreenObject;

	public GameObject pause_dailoug;
	public GameObject level_fail;
	public GameObject level_complete;

	/// <summary>
	/// Level root objects indexed directly by the selected level number; Awake activates an entry
	/// only when that number is below the array length.
	/// </summary>
	public GameObject[] totalLevels;
	public GameObject GP_sound;

	/// <summary>
	/// Set by whichever of level_fail_dailoug or level_complete_dailoug runs first; once true, both
	/// do nothing and Escape no longer pauses.
	/// </summary>
	public bool level_complete_or_fail_event;
	/// <summary>
	/// Makes showAds request its end-of-level ad at most once per scene.
	/// </summary>
	public bool displayAdsOnce;

	public bool level_complete_test;
	public bool level_fail_test;

	public bool training_Level;
	public bool shootingLevel_Training;
	public bool stealth_Shooting;

	public GameObject rate_us_dialoug;

	/// <summary>
	/// Number of the level being played, read in Awake from the training key or the mission key
	/// depending on the training flags; most level-specific branches here and in
	/// LevelCutScene_Handler key on it.
	/// </summary>
	public int selectedLevel_Prefs;
	/// <summary>
	/// Shared unlock counter on the scale produced by finalizeLevel_Returner; defaults to 1.
	/// </summary>
	public int unlockedLevel_Prefs;

	/// <summary>
	/// Must hold the enemy count before play; get_AllEnemy_areDead decrements it and completes the
	/// level when it reaches exactly zero.
	/// </summary>
	public int totalEnemies_InLevel;
	public int killCounter;

	public GameObject fps_Buttons;
	public GameObject joystick_ThirdPerson;
	public GameObject shooting_Controls;
	public GameObject climb_ladder;

	public InputControl ic;

	public GameObject[] inCasual_Clothes;
	public GameObject[] inMobsterClothes;

	public RenderColor rColor_Chasis;
	public GameObject colorPickerEnabler;
	public GameObject colorPickerDone_Dialoug;
	public GameObject orbitCamera;
	public GameObject individual_ColoringEffects;
	public GameObject rccMain_Camera;

	public GameObject Faded_Image;
	public GameObject readySet_Text;
	public GameObject timerScript;

	public GameObject [] shootingLeveComplete_Training;

	/// <summary>
	/// Weapon slots 0 to 4 used by selectedWeapons_Onlevel; initializeBreak_Silencer swaps slot 3's
	/// fire sound.
	/// </summary>
	public WeaponBehavior[] allWeapons;

	public GameObject skipButton;
	public GameObject targetDisplayer_Button;
	public GameObject targetDisplayer_Parent_image;

	public bool openTraining_LevelNext;
	public bool openMission_levelNext;
	/// <summary>
	/// Guards initializeBreak_Silencer so the broken silencer spawns only once.
	/// </summary>
	public bool spawnOnce;
	public bool stealthTraining;

	public LevelCutScene_Handler ltsh;

	public GameObject[]disableMovement_Controls;
	public Sprite[]target_image;

	/// <summary>
	/// Index into target_image, so it must be below that array's length.
	/// </summary>
	public int targetNumber;
	
	public NPCRegistry npc_Reg;

	public GameObject spawn_PointBreakSilencer;
	public GameObject broken_Silencer;

	public LevelPositioning_Mechs lp_mechs;

	public WaypointGroup wpg;
	public GameObject doneWith_Level_NowMove_ON;

	public GameObject ammoAval_text;
	/// <summary>
	/// Two pickups per mission: entries 0-1 for mission 2, 2-3 for 4, 4-5 for 6 and 6-7 for 8.
	/// </summary>
	public GameObject[] ammo_gameobjects;

	public GameObject stealthLevel1;
	public GameObject stealthLevel1_startingPos;

	public GameObject stealthLevel2;
	public GameObject stealthLevel2_startingPos;

	// Use this for initialization
	void Awake () {
		Profiler.maxNumberOfSamplesPerFrame= 800000;

		// Training and shooting-training scenes read a separate selection key from missions, so
		// each sequence keeps its own position; both default to 1.
		if(training_Level || shootingLevel_Training)
		{
			selectedLevel_Prefs = PlayerPrefs.GetInt ("Selected_level_Training",1);
		}
		else if(!training_Level && !shootingLevel_Training)
		{
			selectedLevel_Prefs = PlayerPrefs.GetInt ("Selected_level",1);
		}

		unlockedLevel_Prefs = PlayerPrefs.GetInt ("unlockLevel",1);

		// this is to maintain the time scale

		Time.timeScale = 1;

		// Chart boost part 1 meaning don't show adds
		PlayerPrefs.SetInt("ChartBoastPart",1);

		// Can Backstab is switched off here

		ic.gameObject.GetComponent<FPSPlayer>().canBackstab = false;

		ConsoliGSSUtills.hideBanner();

		if(training_Level || shootingLevel_Training)
		{
			ConsoliGSSUtills.logScreen("User started playing Training Level: " + selectedLevel_Prefs);
		}
		else if(!training_Level && !shootingLevel_Training)
		{
			ConsoliGSSUtills.logScreen("User started playing Mission Number: " + selectedLevel_Prefs);
		}


		// Training scenes use the casual outfit; missions use the mobster outfit and receive
		// weapons by mission number.
		if(training_Level || shootingLevel_Training)
		{
			playerIn_CasualClothes(true);
			playerIn_MobsterClothes(false);
		}
		else if(!training_Level && !shootingLevel_Training)
		{
			playerIn_CasualClothes(false);
			playerIn_MobsterClothes(true);
			selectedWeapons_Onlevel();
		}

		// Stealth training skips the normal level object and uses one of two dedicated setups
		// below, chosen only for selection 3 or 7; any other number under stealth training
		// activates neither.
		if(selectedLevel_Prefs < totalLevels.Length && !stealthTraining)
		{
			loadNextLevel(selectedLevel_Prefs);
		}
		
		if(selectedLevel_Prefs == 3 && stealthTraining)
		{
			stealthLevel1.SetActive(true);
			ic.transform.position = stealthLevel1_startingPos.transform.position;
			ic.transform.rotation = stealthLevel1_startingPos.transform.rotation;
		}
		else if(selectedLevel_Prefs == 7 && stealthTraining)
		{
			stealthLevel2.SetActive(true);

			// The second stealth setup is a shooting variant: stealth_Shooting changes how
			// LevelCompleteEvent_Handler and start_game_play treat it, and weapon 0 is granted
			// with 300 rounds and the FPS controls shown.
			stealth_Shooting = true;

			allWeapons[0].haveWeapon = true;
			allWeapons[0].ammo = 300;

			ic.transform.position = stealthLevel2_startingPos.transform.position;
			ic.transform.rotation = stealthLevel2_startingPos.transform.rotation;

			calling_FPS_Buttons_handler(true);
		}

		StartCoroutine(loadScreenDisplay());

	}//awake

	/// <summary>
	/// Shows the ammo text in missions 2, 4 and 6 (and for selection 8) while at least one of that
	/// mission's two pickups still exists; Unity's overloaded != treats destroyed objects as null,
	/// so once both are gone the text stays off.
	/// </summary>
	public void ammoAvail_Check_Call()
	{
		if(!training_Level && !shootingLevel_Training)
		{
			if(selectedLevel_Prefs == 2)
			{
				if(ammo_gameobjects[0] != null ||  ammo_gameobjects[1] != null)
				{
					ammoAval_text.SetActive(true);
				}
			}
			else if(selectedLevel_Prefs == 4)
			{
				if(ammo_gameobjects[2] != null ||  ammo_gameobjects[3] != null)
				{
					ammoAval_text.SetActive(true);
				}
			}
			else if(selectedLevel_Prefs == 6)
			{
				if(ammo_gameobjects[4] != null ||  ammo_gameobjects[5] != null)
				{
					ammoAval_text.SetActive(true);
				}
			}
			else if(selectedLevel_Prefs == 8)
			{
				if(ammo_gameobjects[6] != null ||  ammo_gameobjects[7] != null)
				{
					ammoAval_text.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Spawns broken_Silencer at the spawn point, hides the silenced sniper and gives weapon slot 3
	/// the default sniper sound; spawnOnce limits this to the first call.
	/// </summary>
	public void initializeBreak_Silencer()
	{
		if(!spawnOnce)
		{
			spawnOnce = true;
			Instantiate (broken_Silencer, spawn_PointBreakSilencer.transform.position, spawn_PointBreakSilencer.transform.rotation);
			lp_mechs.silencer_Sniper.SetActive(false);
			allWeapons[3].fireSnd = lp_mechs.defaultSniper_sound;
		}
	}

	public void disableMovement_Controls_Handler_SniperLevel()
	{
		for(int i=0;i<disableMovement_Controls.Length;i++)
		{
			disableMovement_Controls[i].SetActive(false);
		}
	}

	/// <summary>
	/// Grants weapons cumulatively: mission 1 gets slot 0, 2 adds slot 1, 3 adds slot 2, 4 to 6 add
	/// slot 3 and 7 adds slot 4; other numbers grant nothing. Only missions 6 and 7 override ammo.
	/// </summary>
	public void selectedWeapons_Onlevel()
	{
		if(selectedLevel_Prefs == 1)
		{
			allWeapons[0].haveWeapon = true;
		}
		else if(selectedLevel_Prefs == 2)
		{
			allWeapons[0].haveWeapon = true;
			allWeapons[1].haveWeapon = true;
		}
		else if(selectedLevel_Prefs == 3)
		{
			allWeapons[0].haveWeapon = true;
			allWeapons[1].haveWeapon = true;
			allWeapons[2].haveWeapon = true;
		}
		else if(selectedLevel_Prefs == 4 || selectedLevel_Prefs == 5 || selectedLevel_Prefs == 6)
		{
			allWeapons[0].haveWeapon = true;
			allWeapons[1].haveWeapon = true;
			allWeapons[2].haveWeapon = true;
			allWeapons[3].haveWeapon = true;

			if(selectedLevel_Prefs == 6){
				allWeapons[0].ammo = 180;
				allWeapons[1].ammo = 80;
				allWeapons[2].ammo = 400;
				allWeapons[3].ammo = 100;
			}

			// Missions 4 and 5 hide the camera-change and weapon-change buttons.
			if(selectedLevel_Prefs == 4 || selectedLevel_Prefs == 5){
				changeCamera.SetActive(false);
				changeWeapon.SetActive(false);
			}
		}
		else if(selectedLevel_Prefs == 7)
		{
			allWeapons[0].haveWeapon = true;
			allWeapons[1].haveWeapon = true;
			allWeapons[2].haveWeapon = true;
			allWeapons[3].haveWeapon = true;
			allWeapons[4].haveWeapon = true;

			if(selectedLevel_Prefs == 7){
				allWeapons[0].ammo = 300;
				allWeapons[1].ammo = 100;
				allWeapons[2].ammo = 500;
				allWeapons[3].ammo = 100;
				allWeapons[4].ammo = 10;
			}

		}
	}

	/// <summary>
	/// Missions 4 and 6 turn NPCs almost at once (0.1 s); every other mission waits 6 s first.
	/// </summary>
	public void npcAlert_AttackNow()
	{
		if(selectedLevel_Prefs == 6 || selectedLevel_Prefs == 4)
		{
			StartCoroutine (delayedAttackers (0.1f));
		}
		else
		{	
			StartCoroutine (delayedAttackers (6.0f));
		}
	}

	/// <summary>
	/// Waits in scaled time, so the near-zero pause time scale effectively halts it. Then, per
	/// registered NPC, mission 4 sets all to hunt, mission 5 makes only mafia members hostile
	/// (faction 2) and hunting, and mission 6 respawns every NPC whose name lacks "Police Man" on
	/// wpg from waypoint 1 with patrol and watch off. Other missions change nothing.
	/// </summary>
	IEnumerator delayedAttackers(float delayedTime)
	{
		print ("now run");
		yield return new WaitForSeconds (delayedTime);

		for(int i=0;i<npc_Reg.Npcs.Count;i++)
		{
			if(selectedLevel_Prefs == 4)
			{
				npc_Reg.Npcs [i].huntPlayer = true;
			}
			else if(selectedLevel_Prefs == 5 && npc_Reg.Npcs [i].isMafiaMember)
			{
				npc_Reg.Npcs [i].factionNum = 2;
				npc_Reg.Npcs [i].huntPlayer = true;
			}
			else if(selectedLevel_Prefs == 6 && !npc_Reg.Npcs[i].name.Contains("Police Man"))
			{
				npc_Reg.Npcs [i].factionNum = 2;
				npc_Reg.Npcs [i].agent.baseOffset = -0.23f;
				npc_Reg.Npcs [i].spawned = true;
				npc_Reg.Npcs [i].waypointGroup = wpg;
				npc_Reg.Npcs [i].firstWaypoint = 1;
				npc_Reg.Npcs [i].walkOnPatrol = false;
				npc_Reg.Npcs [i].standWatch = false;
				npc_Reg.Npcs [i].SpawnNPC ();
			}
		}
	}

	public void displayTarget_Image_Display()
	{ 
		targetDisplayer_Parent_image.SetActive(true);
		// Puts target_image[targetNumber] into the panel's first child Image.
		targetDisplayer_Parent_image.transform.GetChild (0).GetComponent <Image>().sprite = target_image [targetNumber];
	}

	public void displayTarget_Image_Display_Close()
	{
		targetDisplayer_Parent_image.SetActive(false);
	}

	public void shooting_LevelCompleting_Triggers(int levelCompletingTrigger_Number)
	{
		// Activates the completion trigger with the given index; the number must be a valid index.
		shootingLeveComplete_Training[levelCompletingTrigger_Number].SetActive(true);
	}

	public void calling_FPS_Buttons_handler(bool show)
	{
		shooting_Controls.SetActive (show);
		fps_Buttons.SetActive (show);
	}

	/// <summary>
	/// Picks the color-picker setup or the normal vehicle camera from the stored colorSelected
	/// flag. A missing key reads as 0, so the picker shows until Yes_ColorDialoug stores 1.
	/// </summary>
	public void onceColorSetterEnabler()
	{
		if (PlayerPrefs.GetInt ("colorSelected") == 1) {
			colorPickerEnabler.SetActive (false);
			colorPickerDone_Dialoug.SetActive (false);
			orbitCamera.SetActive (false);
			individual_ColoringEffects.SetActive(false);
			rccMain_Camera.SetActive (true);
		} else {
			colorPickerEnabler.SetActive (true);
			colorPickerDone_Dialoug.SetActive (true);
			orbitCamera.SetActive (true);
			individual_ColoringEffects.SetActive(true);
			rccMain_Camera.SetActive (false);
		}
	}

	public void done_ColorSelector()
	{
		colorPickerDone_Dialoug.SetActive (true);
	}

	/// <summary>
	/// Closes the picker, switches to the vehicle camera and stores colorSelected so later calls to
	/// onceColorSetterEnabler go straight to that camera.
	/// </summary>
	public void Yes_ColorDialoug()
	{
		colorPickerEnabler.SetActive (false);
		colorPickerDone_Dialoug.SetActive (false);
		orbitCamera.SetActive (false);
		individual_ColoringEffects.SetActive(false);
		rccMain_Camera.SetActive (true);
		PlayerPrefs.SetInt ("colorSelected", 1);
	}

	public void noWithColoring()
	{
		colorPickerDone_Dialoug.SetActive (false);
	}

	public void restColoringMechs()
	{
		// Material 0 is the reset choice for the chassis color.
		rColor_Chasis.selectMaterial = 0;
	}

	public void changeColors_MaterialNumber(int materialNumber)
	{
		rColor_Chasis.selectMaterial = materialNumber;
	}

	public void calling_TPS_Buttons_handler(bool show)
	{
		joystick_ThirdPerson.SetActive (show);
	}

	void playerIn_MobsterClothes(bool wear)
	{
		for(int i=0;i<inMobsterClothes.Length;i++)
		{
			inMobsterClothes [i].SetActive (wear);
		}
	}

	void playerIn_CasualClothes(bool wear)
	{
		for(int i=0;i<inCasual_Clothes.Length;i++)
		{
			inCasual_Clothes [i].SetActive (wear);
		}
	}

	public void ladderClimb_ButtonEnabled(bool show)
	{
		climb_ladder.SetActive (show);
	}

	/// <summary>
	/// Keeps the loading screen up and the gameplay buttons hidden for 2 s, caching the level's
	/// LevelCutScene_Handler in ltsh for missions that have one.
	/// </summary>
	IEnumerator loadScreenDisplay()
	{
		loadingScreenObject.SetActive (true);

		if(!training_Level && !shootingLevel_Training)
		{
			if (selectedLevel_Prefs < totalLevels.Length && totalLevels [selectedLevel_Prefs].GetComponent<LevelCutScene_Handler> ()) {
				
				ltsh = totalLevels [selectedLevel_Prefs].GetComponent<LevelCutScene_Handler> ();

			}
		}

		hide_all_game_play_buttons ();

		yield return new WaitForSeconds(2);


		// A mission with a cutscene handler starts the cutscene and leaves the buttons hidden
		// until start_game_play shows them; a mission without one shows them now.
		if(!training_Level && !shootingLevel_Training)
		{
			if (selectedLevel_Prefs < totalLevels.Length && totalLevels [selectedLevel_Prefs].GetComponent<LevelCutScene_Handler> ()) {
				initializeCutScene (selectedLevel_Prefs);
			} 
			else 
			{
				show_all_game_play_buttons ();
			}

		}


		// Shooting training shows the buttons directly, while plain training runs the countdown
		// coroutine.
		if(!training_Level && shootingLevel_Training)
		{
			show_all_game_play_buttons ();
		}
		else if (training_Level)
		{
			StartCoroutine (start_game_play());
		}

		// this is for activating change camera button only on the right time
		changeCamera.SetActive(false);

		// The loading screen is hidden only after the path above has been chosen.
		loadingScreenObject.SetActive(false);
	}

	/// <summary>
	/// Relies on ltsh, which loadScreenDisplay sets only for missions with a cutscene handler.
	/// Setting skipButton_Pressed stops the cutscene's timed path from repeating the objective and
	/// boss steps after its waits.
	/// </summary>
	public void skipButtonCall()
	{
		ltsh.skipButton_handler (selectedLevel_Prefs);
		ltsh.skipButton_Pressed = true;
	}

	// Update is called once per frame
	void Update () {
	
		// Escape pauses only while the level has neither completed nor failed.
		if(Input.GetKeyDown(KeyCode.Escape) && !level_complete_or_fail_event)
		{
			pause_game_play ();
		}
	}

	public void rateUSButton()
	{
		ConsoliAds.Instance.LogScreen("User Rated from Gameplay");
		Application.OpenURL(ConsoliAds.Instance.RateUsURL());
	}

	public void hide_all_game_play_buttons()
	{
		gp_1.SetActive (false);
		gp_2.SetActive (false);
		gp_3.SetActive (false);
	}

	/// <summary>
	/// Showing the buttons also hides changeCamera every time.
	/// </summary>
	public void show_all_game_play_buttons()
	{
		gp_1.SetActive (true);
		gp_2.SetActive (true);
		gp_3.SetActive (true);

		changeCamera.SetActive (false);
	}


	public void display_objective_dailoug()
	{
		objective_dailoug.SetActive (true);
		objective_text ();
	}

	/// <summary>
	/// Only missions 1 and 2 get text; any other level keeps whatever the dialog already holds.
	/// </summary>
	void objective_text()
	{
		if(!training_Level && !shootingLevel_Training)
		{
			if(selectedLevel_Prefs == 1)
			{
				objective_dailoug.transform.GetChild (0).GetChild (0).GetComponent <Text> ().text = "Your partner has been killed in action pursue the killers";
			}

			if(selectedLevel_Prefs == 2)
			{
				objective_dailoug.transform.GetChild (0).GetChild (0).GetComponent <Text> ().text = "Eliminate the gangsters!";
			}

		}
	}

	/// <summary>
	/// Example: with totalEnemies_InLevel at 3, the third call reaches 0 and schedules completion;
	/// a fourth call goes to -1 and schedules nothing.
	/// </summary>
	public void get_AllEnemy_areDead()
	{
		totalEnemies_InLevel--;
		if(totalEnemies_InLevel == 0)
		{
			StartCoroutine (delayed_levelComplete ());
		}
	}

	/// <summary>
	/// The 3 s wait uses scaled time, and level_complete_dailoug ignores the call if the level
	/// already ended.
	/// </summary>
	IEnumerator delayed_levelComplete()
	{
		yield return new WaitForSeconds (3);
		level_complete_dailoug ();
	}

	public void Ok_dailoug_pressed()
	{
		objective_dailoug.SetActive (false);
		StartCoroutine (start_game_play());
	}

	/// <summary>
	/// Always shows the gameplay buttons. Only in plain training that is not stealth_Shooting does
	/// it switch the camera, run a 3-2-1 countdown over the faded image and then start timerScript
	/// unless stealthTraining is set.
	/// </summary>
	IEnumerator start_game_play()
	{
		show_all_game_play_buttons ();
		if(shootingLevel_Training == false)
		{
			if(training_Level == true && stealth_Shooting == false)
			{
				ic.cameraSwitch();
				Faded_Image.SetActive(true);
				readySet_Text.SetActive (true);
				readySet_Text.GetComponent <Text> ().text = "3";
				yield return new WaitForSeconds(1);
				readySet_Text.GetComponent <Text> ().text = "2";
				yield return new WaitForSeconds(1);
				readySet_Text.GetComponent <Text> ().text = "1";
				yield return new WaitForSeconds(1);
				readySet_Text.SetActive (false);
				Faded_Image.SetActive(false);
				if(stealthTraining == false)
				{
					timerScript.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Uses a near-zero time scale instead of 0; resume_game_play restores the scale to 1, shows
	/// the buttons again and closes the dialog.
	/// </summary>
	public void pause_game_play()
	{
		GameObject.Find ("Button Sound").GetComponent<AudioSource> ().Play ();

		Debug.Log ("Interstitial Call Sent Now Show Ad = Pause Interstitial");
		ConsoliGSSUtills.showAd (3);

		hide_all_game_play_buttons ();

		Time.timeScale = 0.0000001f;

		pause_dailoug.SetActive (true);

	}

	public void resume_game_play()
	{
		GameObject.Find ("Button Sound").GetComponent<AudioSource> ().Play ();

		show_all_game_play_buttons ();

		Time.timeScale = 1;

		pause_dailoug.SetActive (false);
	}

	/// <summary>
	/// Resets the time scale before reloading the current scene so it does not start frozen.
	/// </summary>
	public void restart_game_play()
	{
		GameObject.Find ("Button Sound").GetComponent<AudioSource> ().Play ();

		Time.timeScale = 1;

		Application.LoadLevel (Application.loadedLevelName);

	}

	public void home()
	{
		GameObject.Find ("Button Sound").GetComponent<AudioSource> ().Play ();

		Time.timeScale = 1;

		Application.LoadLevel ("Main_Menu");
	}

	/// <summary>
	/// Called from the rate-us dialog; opens the complete dialog that level_complete_dailoug
	/// skipped when it showed rate-us.
	/// </summary>
	public void not_now_rate()
	{
		GameObject.Find ("Button Sound").GetComponent<AudioSource> ().Play ();
		rate_us_dialoug.SetActive (false);
		level_complete.SetActive (true);
	}

	/// <summary>
	/// Logs the failure, plays the fail sound, hides the buttons, vibrates, freezes time and shows
	/// the fail dialog, then requests the end-of-level ad.
	/// </summary>
	public void level_fail_dailoug()
	{

		if(!level_complete_or_fail_event)
		{
			if(training_Level || shootingLevel_Training)
			{
				ConsoliGSSUtills.logScreen("User Failed Training Level: " + selectedLevel_Prefs);
			}
			else if(!training_Level && !shootingLevel_Training)
			{
				ConsoliGSSUtills.logScreen("User Failed Mission Number: " + selectedLevel_Prefs);
			}
			level_complete_or_fail_event = true;

			GameObject.Find ("Level Fail Sound").GetComponent<AudioSource> ().Play ();

			hide_all_game_play_buttons ();

			Handheld.Vibrate();

			Time.timeScale = 0.0000001f;

			level_fail.SetActive (true);

			showAds();
		}

	}

	public void level_complete_dailoug()
	{
		if(!level_complete_or_fail_event)
		{

			level_complete_or_fail_event = true;

			if(training_Level || shootingLevel_Training)
			{
				ConsoliGSSUtills.logScreen("User Completed Training Level : " + selectedLevel_Prefs);
			}
			else if(!training_Level && !shootingLevel_Training)
			{
				ConsoliGSSUtills.logScreen("User Completed Mission Number : " + selectedLevel_Prefs);
			}


			// The counter advances only when the finished level is the highest unlocked one, so
			// replays unlock nothing. Example: mission 2 maps to 4; if unlockLevel is 4 it becomes
			// 5.
			if(finalizeLevel_Returner(selectedLevel_Prefs) == PlayerPrefs.GetInt ("unlockLevel",1))
			{
				PlayerPrefs.SetInt ("unlockLevel", PlayerPrefs.GetInt ("unlockLevel",1) + 1);
				unlockedLevel_Prefs = PlayerPrefs.GetInt ("unlockLevel",1);
			}

			// rate us dialoug implementing in 1st level Only
			if(PlayerPrefs.GetInt ("Selected_level_Training",1) == 2)
			{
				// When the stored training selection is 2, the first completion shows rate-us
				// once, recorded in rateDialoug_show, and leaves the time scale and buttons as
				// they are; later completions follow the normal path.
				if(PlayerPrefs.GetInt ("rateDialoug_show") != 1)
				{
					PlayerPrefs.SetInt ("rateDialoug_show",1);
					rate_us_dialoug.SetActive (true);
				}
				else
				{
					rate_us_dialoug.SetActive (false);
					level_complete.SetActive (true);

					Handheld.Vibrate();

					GameObject.Find ("Level Complete Sound").GetComponent<AudioSource> ().Play ();

					hide_all_game_play_buttons ();

					Time.timeScale = 0.0000001f;
				}
			}
			else
			{
				rate_us_dialoug.SetActive (false);
				level_complete.SetActive (true);

				Handheld.Vibrate();

				GameObject.Find ("Level Complete Sound").GetComponent<AudioSource> ().Play ();

				hide_all_game_play_buttons ();

				Time.timeScale = 0.0000001f;
			}
			// Both completion paths request the end-of-level ad.
			showAds();
		}
	}

	/// <summary>
	/// Maps training 1 to 8 to 1, 2, 5, 6, 9, 10, 12, 13 and missions 1 to 7 to 3, 4, 7, 8, 11, 14,
	/// 15, interleaving both onto one unlock scale. Any other number returns -1, which fails the
	/// unlock check while the stored counter is positive.
	/// </summary>
	int finalizeLevel_Returner(int levelNum)
	{
		if(training_Level || shootingLevel_Training)
		{
			if(levelNum == 1)
			{
				return 1;
			}
			else if(levelNum == 2)
			{
				return 2;
			}
			else if(levelNum == 3)
			{
				return 5;
			}
			else if(levelNum == 4)
			{
				return 6;
			}
			else if(levelNum == 5)
			{
				return 9;
			}
			else if(levelNum == 6)
			{
				return 10;
			}
			else if(levelNum == 7)
			{
				return 12;
			}
			else if(levelNum == 8)
			{
				return 13;
			}
		}
		else if(!training_Level && !shootingLevel_Training)
		{
			if(levelNum == 1)
			{
				return 3;
			}
			else if(levelNum == 2)
			{
				return 4;
			}
			else if(levelNum == 3)
			{
				return 7;
			}
			else if(levelNum == 4)
			{
				return 8;
			}
			else if(levelNum == 5)
			{
				return 11;
			}
			else if(levelNum == 6)
			{
				return 14;
			}
			else if(levelNum == 7)
			{
				return 15;
			}
		}

		return -1;
	}

	public void next_button_pressed()
	{
		// Advances whichever sequence the flags select; if both or neither flag is set, nothing
		// advances.
		if(openTraining_LevelNext && !openMission_levelNext)
		{
			PlayerPrefs.SetInt ("Selected_level_Training", PlayerPrefs.GetInt ("Selected_level_Training",1)+1);
			selectedLevel_Prefs = PlayerPrefs.GetInt ("Selected_level_Training",1);
		}
		else if(!openTraining_LevelNext && openMission_levelNext)
		{
			PlayerPrefs.SetInt ("Selected_level", PlayerPrefs.GetInt ("Selected_level",1)+1);
			selectedLevel_Prefs = PlayerPrefs.GetInt ("Selected_level");
		}

		// Marks the return for the menu through Coming_From_GP and sets ChartBoastPart back to 0
		// before loading Main_Menu.
		PlayerPrefs.SetString("Coming_From_GP","Yes");
		PlayerPrefs.SetInt("ChartBoastPart",0);
		SceneManager.LoadScene ("Main_Menu");
	}

	void loadNextLevel(int levelNumber)
	{
		totalLevels [levelNumber].SetActive (true);
	}

	void initializeCutScene(int levelNumber)
	{
		// The cutscene coroutine runs on this component, not on the level object.
		StartCoroutine( totalLevels [levelNumber].GetComponent <LevelCutScene_Handler> ().intialize_CutScene_level (levelNumber));
	}

	void showAds()
	{
		if(!displayAdsOnce)
		{
			displayAdsOnce = true;

			PlayerPrefs.SetInt("ChartBoastPart",1);

			Debug.Log ("Interstitial Call Sent Now Show Ad = Gameplay(Fail/Complete) Interstitial");
			ConsoliGSSUtills.showAd (2);
		}
	}
}
