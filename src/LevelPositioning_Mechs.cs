/*
 * Holds a silencer object and a sniper sound for level scripts.
 */
using UnityEngine;

public class LevelPositioning_Mechs : MonoBehaviour {

	public GameObject silencer_Sniper;
	public AudioClip defaultSniper_sound;
}
