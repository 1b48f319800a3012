/*
 * Reads the persisted rain count before bumping it, and turns on one randomly picked rain effect
 * when that count is 5, 10, 15 and so on.
 */
using UnityEngine;

public class EffectsHandler : MonoBehaviour {

	public GameObject[] rainEffects;
	// Use this for initialization
	void Start () {
		PlaceRain();
	}
	
	private void PlaceRain(){
		
		int rainCount = Controller.GetRainCount();
		
		Controller.SetRainCount();
		
		if(rainCount % 5 == 0 && rainCount > 1){
			GameObject go = rainEffects[Random.Range(0,rainEffects.Length)];
			go.SetActive(true);
		}
	}
}
