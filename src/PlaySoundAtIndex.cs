/*
 * Plays audioSources[index], but warns and returns instead when index is past the array's end.
 */
using UnityEngine;

public class PlaySoundAtIndex : MonoBehaviour
{
	public AudioSource[] audioSources;

	public void PlaySoundAt(int index)
	{
		if(index > audioSources.Length-1)
		{
			Debug.LogWarning("The sound you are trying to play is outside the index range");
			return;
		}

		audioSources[index].Play();
	}
}
