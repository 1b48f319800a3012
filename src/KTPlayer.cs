using UnityEngine;
using System.Collections;

/// <summary>
/// The hunter; its first child is the view that animals are placed around.
/// </summary>
public class KTPlayer : MonoBehaviour {

	public AudioSource audioSource;
	public AudioClip[] beginSounds;
	private Constants.PlayerState state = Constants.PlayerState.kPlayerIdle;

	public void Die(){
		state = Constants.PlayerState.kPlayerDead;
		GetComponent<FPSInputController>().enabled = false;
	}

	/// <summary>
	/// After a short wait plays one of the three begin sounds, in turn.
	/// </summary>
	public IEnumerator PlayStartingSound(){
		yield return new WaitForSeconds(0.5f);
		audioSource.PlayOneShot(beginSounds[Controller.GetBeginSoundValue()]);
	}
}
