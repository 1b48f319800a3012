// Stand-ins for Unity's standard assets: SmoothFollow keeps the camera behind and above its target;
// FPSInputController is the player's input component, which the game turns on and off.
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;

	void Update(){
		if(target != null)
			transform.position = target.position + new Vector3(0.0f, height, -distance);
	}
}

public class FPSInputController : MonoBehaviour {
}
