// Stand-ins for the shooter kit: the gun handler and the radar, which the game turns on.
using UnityEngine;

public class GunHanddle : MonoBehaviour {
	public int currentGun = -1;
	public bool isZooming;

	public void SwitchGun(int index){
		currentGun = index;
	}

	public void StopZooming(){
		isZooming = false;
	}
}

public class RadarSystem : MonoBehaviour {
}
