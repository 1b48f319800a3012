// Stand-in for iTween: moves or turns an object over "time" seconds of game time, then sends
// "onComplete" to "onCompleteTarget".
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	public enum EaseType { linear }

	private bool isRotation;
	private bool isLocal;
	private Vector3 from;
	private Vector3 to;
	private float duration;
	private float elapsed;
	private GameObject completeTarget;
	private string completeMethod;

	public static Hashtable Hash(params object[] args){
		Hashtable table = new Hashtable();
		for(int i = 0; i < args.Length - 1; i += 2)
			table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args){
		Launch(target, args, false);
	}

	public static void RotateTo(GameObject target, Hashtable args){
		Launch(target, args, true);
	}

	private static void Launch(GameObject target, Hashtable args, bool isRotation){
		iTween tween = target.AddComponent<iTween>();
		tween.isRotation = isRotation;
		tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		tween.from = tween.Value;
		tween.to = new Vector3(Axis(args, "x", tween.from.x), Axis(args, "y", tween.from.y), Axis(args, "z", tween.from.z));
		tween.duration = args.ContainsKey("time") ? (float)args["time"] : 1.0f;
		tween.completeTarget = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
		tween.completeMethod = (string)args["oncomplete"];
	}

	private static float Axis(Hashtable args, string key, float current){
		return args.ContainsKey(key) ? (float)args[key] : current;
	}

	private Vector3 Value {
		get {
			if(isRotation)
				return transform.localEulerAngles;
			return isLocal ? transform.localPosition : transform.position;
		}
		set {
			if(isRotation)
				transform.localEulerAngles = value;
			else if(isLocal)
				transform.localPosition = value;
			else
				transform.position = value;
		}
	}

	void Update(){
		elapsed += Time.deltaTime;
		float t = duration > 0 ? elapsed / duration : 1.0f;
		if(t > 1.0f)
			t = 1.0f;
		// Interpolation here is always linear and any "easetype" argument is ignored, unlike
		// iTween, whose default ease is easeOutExpo. Rotation always sets local Euler angles even
		// when "islocal" is false, where iTween would set world ones.
		Value = Vector3.Lerp(from, to, t);
		if(t >= 1.0f){
			Destroy(this);
			if(completeMethod != null)
				completeTarget.SendMessage(completeMethod);
		}
	}
}
