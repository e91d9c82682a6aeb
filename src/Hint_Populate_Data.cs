/*
 * When the static enableHints flag is set, shows a random hint from hint_data in this object's
 * Text every 2 seconds, never repeating the previous one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Hint_Populate_Data : MonoBehaviour {

	public string[] hint_data;

	public int display_hintNumber;
	public int previousHint;

	public static bool enableHints;

	// Use this for initialization
	void Start () {
		if(enableHints == true)
		{
			previousHint = -1;

			StartCoroutine (showHint ());
		}
	}
	
	/// <summary>
	/// A repeated pick retries on the next frame; each pass starts a fresh coroutine instead of
	/// looping.
	/// </summary>
	IEnumerator showHint()
	{
		display_hintNumber = Random.Range (0, hint_data.Length);

		if(display_hintNumber != previousHint)
		{	
			GetComponent <Text>().text = "Hint: " + hint_data [display_hintNumber];
			previousHint = display_hintNumber;

			yield return new WaitForSeconds(2);

			StartCoroutine (showHint());
		}
		else
		{
			yield return null;

			StartCoroutine (showHint());
		}
	}
}
