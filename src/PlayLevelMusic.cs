using UnityEngine;
using System.Collections;

public class PlayLevelMusic : MonoBehaviour
{
    /// <summary>
    /// Clip 0 loops at start, clip 1 plays once after the pan, then clip 2 loops. At least three
    /// clips are needed.
    /// </summary>
    public AudioClip[] clips;   // Clips are start bg track, pan cam outro, end bg

    void Awake()
    {
        audio.clip = clips[0];
        audio.loop = true;
        audio.Play();
    }

    // Triggered on animation
    public IEnumerator DonePanMusic()
    {
        audio.Stop();
        audio.clip = clips[1];
        audio.loop = false;
        audio.Play();

        // Waits the full outro length before switching to the looping end track.
        yield return new WaitForSeconds(clips[1].length);

        PlayMusic();
    }

    public void PlayMusic()
    {
        audio.Stop();
        audio.clip = clips[2];
        audio.loop = true;
        audio.Play();
    }
}
