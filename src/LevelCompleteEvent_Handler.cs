/*
 * Ends the level when the player enters this trigger. Normal levels complete if the TimeScript
 * check passes and fail otherwise, stopping the timer, while shooting and stealth training always
 * complete. The trigger then deactivates itself and releases held input states.
 */
using UnityEngine;

public class LevelCompleteEvent_Handler : MonoBehaviour {

	public Gameplay_Script_Handler gsh;
	public TimeScript ts;

	void OnTriggerEnter(Collider col)
	{
		if(col.CompareTag ("Player"))
		{
			if(!gsh.stealthTraining && !gsh.stealth_Shooting && ts.checkTimerStatus_Event() && !gsh.shootingLevel_Training)
			{
				ts.Stop = true;
				gsh.level_complete_dailoug ();
				gameObject.SetActive (false);
			}
			else if(!gsh.shootingLevel_Training && !gsh.stealthTraining && !gsh.stealth_Shooting)
			{
				ts.Stop = true;
				gsh.level_fail_dailoug ();
				gameObject.SetActive (false);
			}
			else if(gsh.shootingLevel_Training)
			{
				gsh.level_complete_dailoug ();
				gameObject.SetActive (false);
			}
			else if(gsh.stealthTraining || gsh.stealth_Shooting)
			{
				gsh.level_complete_dailoug ();
				gameObject.SetActive (false);
			}
		
			gsh.ic.allStates_Released ();
		}
	}

}
