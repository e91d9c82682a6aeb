/*
 * When the player enters, reveals the next objective if one is set and disables this trigger so it
 * fires once.
 */
using UnityEngine;

public class LevelObjective_Shower : MonoBehaviour {

	public GameObject nextObjective;

	void OnTriggerEnter(Collider col)
	{
		if(col.transform.CompareTag("Player"))
		{
			if(nextObjective != null)
			{
				nextObjective.SetActive (true);
			}
			gameObject.SetActive (false);
		}
	}

}
