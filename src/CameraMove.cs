/*
 * Tweens the camera over one second to a local target position and rotation, then enables
 * SmoothFollow; IsAnimDone turns true at that point.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour {

	public Vector3 targetPos;
	public Vector3 targetAngles;
	private bool isAnimDone;  

	void Start () {
		isAnimDone = false;
		iTween.MoveTo(gameObject,iTween.Hash("time",1.0f,"islocal",true,"x",targetPos.x,"y",targetPos.y,"z",targetPos.z,"easetype", iTween.EaseType.linear,"onCompleteTarget", gameObject,"onComplete","MovementComplete"));

		iTween.RotateTo(gameObject,iTween.Hash("time",1.0f,"islocal",true,"x",targetAngles.x,"y",targetAngles.y,"z",targetAngles.z,"easetype", iTween.EaseType.linear,"onCompleteTarget", gameObject,"onComplete","MovementComplete"));
	}

	/// <summary>
	/// Both tweens name this as their completion callback, so it can run twice; the second run
	/// changes nothing. It needs a SmoothFollow on the same object.
	/// </summary>
	void MovementComplete(){
		isAnimDone = true;
		gameObject.GetComponent<SmoothFollow>().enabled = true;
	}

	public bool IsAnimDone{
		get{ return isAnimDone; }
	}
}
