using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlaySound : MonoBehaviour
{
    public AudioSource[] sounds;        // All sounds contained on child objects
    public bool allowMultiples = false; // Allow sounds to overlap over each other. Good for stuff like impact sound effects

    AudioSource currentSource = null;
    AudioClip sound;
    int playCount = 0;

    List<AudioSource> playing = new List<AudioSource>();

    /// <summary>
    /// The object's own AudioSource is removed and only its clip kept. Every play uses a source
    /// added at runtime with that clip.
    /// </summary>
    void Awake()
    {
        currentSource = audio;
        if(currentSource != null)
        {
            // Save the clip for re-use
            sound = currentSource.clip;
            Destroy(currentSource);
        }
    }

    public void PlayDefaultSound()
    {
        // SFX-tagged objects stay silent while Director.soundOn is false.
        if(CompareTag("SFX") && !Director.soundOn)
        {
            return;
        }

        // Without allowMultiples a source is created only when the count is zero, so repeat calls
        // replay the same source.
        if((!allowMultiples && playCount == 0) || allowMultiples)
        {
            currentSource = AddSource();
        }

        // playCount counts pending KillAudio waits; each play starts one.
        playCount++;
        // Start the audio
        currentSource.Play();
        // Start the coroutine that will kill the audio when it's done
        StartCoroutine(KillAudio(currentSource));
    }

    public void StopDefaultSound()
    {
        // Stops only the most recently assigned source.
        if(currentSource != null)
        {
            currentSource.Stop();
        }
    }

    AudioSource AddSource()
    {
        AudioSource src = gameObject.AddComponent<AudioSource>();
        src.clip = sound;

        return src;
    }

    IEnumerator KillAudio(AudioSource source)
    {
        if(source == null || source.clip == null)
        {
            yield break;
        }

        yield return new WaitForSeconds(source.clip.length);

        playCount--;

        // An overlapping source goes when its clip ends; a shared one once nothing is playing
        if(allowMultiples || playCount <= 0)
        {
            playing.Remove(source);

            Destroy(source);
        }
    }
}
