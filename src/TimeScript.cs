using UnityEngine;

/// <summary>
/// The timed training level's clock: while on and not stopped, counts its seconds down in game time.
/// </summary>
public class TimeScript : MonoBehaviour {

	public float timeLeft;
	public bool Stop;

	void Update () {
		if(!Stop && timeLeft > 0)
		{
			timeLeft -= Time.deltaTime;
		}
	}

	public bool checkTimerStatus_Event()
	{
		return timeLeft > 0;
	}
}
