/*
 * Holds the game scene's clips and one AudioSource. Battle-start, win and lose sounds play as
 * one-shots over whatever is playing, while PlayBackgroundSound swaps the source's looping clip.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public AudioSource audioSource;
	public AudioClip battleStartSound;
	public AudioClip winSound;
	public AudioClip loseSound;
	public AudioClip daySound;
	public AudioClip nightSound;

	public void PlayBattleStartSound(){
		audioSource.PlayOneShot(battleStartSound);
	}

	public void PlayWinSound(){
		audioSource.PlayOneShot(winSound);
	}

	public void PlayLoseSound(){
		audioSource.PlayOneShot(loseSound);
	}

	/// <summary>
	/// Loops the day or the night sound.
	/// </summary>
	public void PlayBackgroundSound(bool isDay){
		audioSource.clip = isDay ? daySound : nightSound;
		audioSource.loop = true;
		audioSource.Play();
	}
}
