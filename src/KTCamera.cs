using UnityEngine;

/// <summary>
/// On the main camera: swaps the back and the top view once the start move is done.
/// </summary>
public class KTCamera : MonoBehaviour {

	public float backDistance = 10.0f;
	public float backHeight = 5.0f;
	public float topDistance = 2.0f;
	public float topHeight = 40.0f;
	private Constants.CameraState state = Constants.CameraState.kCameraBack;

	public void SwitchCamera(){
		if(!GetComponent<CameraMove>().IsAnimDone)
			return;
		SmoothFollow follow = GetComponent<SmoothFollow>();
		if(state == Constants.CameraState.kCameraBack){
			state = Constants.CameraState.kCameraTop;
			follow.distance = topDistance;
			follow.height = topHeight;
		}
		else{
			state = Constants.CameraState.kCameraBack;
			follow.distance = backDistance;
			follow.height = backHeight;
		}
	}
}
