/*
 * Forwards sound requests by name to the game's PlaySound with 100 as the second argument, either
 * for a given name or for the configured soundName, and warns when no game exists.
 */
using UnityEngine;

public class PlaySoundName : MonoBehaviour
{
    public string soundName;

    public void PlaySound(string name)
    {
        if(Director.game != null)
        {
            Director.game.PlaySound(name, 100);
        }
        else
        {
            Debug.LogWarning("Play via the main scene for sounds to work");
        }
    }

    // Simple method for calling sound by name from a trigger
    public void PlaySoundByTrigger()
    {
        if(soundName == null)
        {
            Debug.LogWarning("No sound name defined");
            return;
        }

        PlaySound(soundName);
    }
}
