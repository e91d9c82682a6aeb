/*
 * Plays the scripted openings of missions 1 and 2, started by Gameplay_Script_Handler after its
 * loading wait, and offers a skip path. Both paths end by turning off the cutscene camera, hiding
 * the boss and showing the objective dialog. In mission 1 they also turn the listed enemies
 * hostile and hunting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelCutScene_Handler : MonoBehaviour {

	public GameObject cutScene_Camera;

	public AI civil_Male;
	public GameObject boss_man;

	public AI [] otherKill_ableEnemy;

	public bool skipButton_Pressed;

	public int levelNumber_gsh;

	public Gameplay_Script_Handler gsh;

	// Use this for initialization
	void Start () {
		// Skip is offered for a level already passed or once enableSkip_Button has been stored.
		if(gsh.selectedLevel_Prefs < gsh.unlockedLevel_Prefs)
		{
			gsh.skipButton.SetActive (true);
		}

		if(PlayerPrefs.GetInt ("enableSkip_Button",0) == 1)
		{
			gsh.skipButton.SetActive (true);
		}

	}

	public IEnumerator intialize_CutScene_level(int levelNumber)
	{
		levelNumber_gsh = levelNumber;

		if(levelNumber == 1) // first level
		{
			cutScene_Camera.SetActive (true);
			yield return new WaitForSeconds (7);

			if(civil_Male != null)
			{
				civil_Male.factionNum = 2;
			}

			yield return new WaitForSeconds (3);
			// Checked after the waits so that a skip which already ran the ending is not repeated.
			if(!skipButton_Pressed)
			{
				gsh.display_objective_dailoug ();
				cutScene_Camera.SetActive (false);
				boss_man.SetActive (false);

				for(int i=0;i<otherKill_ableEnemy.Length;i++)
				{
					otherKill_ableEnemy [i].factionNum = 2;
					otherKill_ableEnemy [i].huntPlayer = true;
				}

				// Mission 1 stores enableSkip_Button when the skip button is visible; mission 2
				// stores it when it is hidden.
				if(gsh.skipButton.activeSelf)
					PlayerPrefs.SetInt("enableSkip_Button", 1);
				
				gsh.skipButton.SetActive (false);
			}
		}
		if(levelNumber == 2) // second level
		{
			cutScene_Camera.SetActive (true);
			yield return new WaitForSeconds (20);


			civil_Male.factionNum = 2;

			yield return new WaitForSeconds (3);
			if(!skipButton_Pressed)
			{
				gsh.display_objective_dailoug ();
				cutScene_Camera.SetActive (false);
				boss_man.SetActive (false);

				if(!gsh.skipButton.activeSelf)
					PlayerPrefs.SetInt("enableSkip_Button", 1);
				
				gsh.skipButton.SetActive (false);
			}
		}

		yield return null;
	}

	public void skipButton_handler(int levelNumber)
	{
		StartCoroutine( skipLevel_CutScene (levelNumber));
	}

	/// <summary>
	/// Branches on gsh.selectedLevel_Prefs; the 2 s wait is in scaled time.
	/// </summary>
	public IEnumerator skipLevel_CutScene(int levelNumber)
	{
		gsh.skipButton.SetActive (false);

		if(gsh.selectedLevel_Prefs == 1)
		{
			civil_Male.factionNum = 2;

			cutScene_Camera.SetActive (false);
			yield return new WaitForSeconds (2);

			gsh.display_objective_dailoug ();
			boss_man.SetActive (false);

			for(int i=0;i<otherKill_ableEnemy.Length;i++)
			{
				otherKill_ableEnemy [i].factionNum = 2;
				otherKill_ableEnemy [i].huntPlayer = true;
			}

		}
		if(gsh.selectedLevel_Prefs == 2)
		{
			cutScene_Camera.SetActive (false);
			yield return new WaitForSeconds (2);

			gsh.display_objective_dailoug ();
			boss_man.SetActive (false);
		}
	}

}
