using UnityEngine;

/// <summary>
/// Plays the game's sounds through the AudioSource of its object: clip 0 is the game over, clip 1
/// the flip. SoundOn is shared by every scene; GameController toggles it.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static bool SoundOn = true;

	public AudioClip [] Sounds;

	public void PlaySound(int i){
		if (SoundOn) {
			GetComponent<AudioSource> ().PlayOneShot (Sounds [i]);
		}
	}
}
