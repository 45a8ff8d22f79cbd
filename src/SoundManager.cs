using UnityEngine;

/// <summary>
/// Plays one of its clips once on the object's AudioSource. PlayerController uses 0 snake, 1 diamond,
/// 2 gold and 4 map.
/// </summary>
public class SoundManager : MonoBehaviour {

	public AudioClip[] clips;

	public void PlaySound(int index)
	{
		GetComponent<AudioSource>().PlayOneShot(clips[index]);
	}
}
