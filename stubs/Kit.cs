// Stand-in for the shooter kit and the colour kit that the level's scripts were written against: the
// called members only, as public fields a scene wires.
using System.Collections.Generic;
using UnityEngine;

public class FPSPlayer : MonoBehaviour {

	public bool canBackstab;
}

public class WeaponBehavior : MonoBehaviour {

	public bool haveWeapon;
	public int ammo;
	public AudioClip fireSnd;
}

public class AI : MonoBehaviour {

	public int factionNum;
	public bool huntPlayer;
	public NavMeshAgent agent;
	public bool spawned;
	public WaypointGroup waypointGroup;
	public int firstWaypoint;
	public bool walkOnPatrol;
	public bool standWatch;
	public bool isMafiaMember;

	public void SpawnNPC ()
	{
		gameObject.SetActive (true);
	}
}

public class NPCRegistry : MonoBehaviour {

	public List<AI> Npcs = new List<AI> ();
}

public class WaypointGroup : MonoBehaviour {
}

public class ExplosiveObject : MonoBehaviour {
}

public class InputControl : MonoBehaviour {

	public void cameraSwitch ()
	{
		print ("input: camera switched");
	}

	public void allStates_Released ()
	{
		print ("input: all states released");
	}
}

public class RenderColor : MonoBehaviour {

	public int selectMaterial;
}
