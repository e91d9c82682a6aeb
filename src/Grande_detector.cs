/*
 * Turns on the completion object and its text when any collider carrying an ExplosiveObject
 * component enters this trigger.
 */
using UnityEngine;

public class Grande_detector : MonoBehaviour {

	public GameObject leveComplete_On;
	public GameObject levelcomplete_textDisplay;

	void OnTriggerEnter(Collider col)
	{
		
		if(col.transform.GetComponent <ExplosiveObject>() != null)
		{
			leveComplete_On.SetActive (true);
			levelcomplete_textDisplay.SetActive (true);
		}

	}

}
