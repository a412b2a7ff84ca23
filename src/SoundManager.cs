/*
 * Holds a public PlaySound array that the Unity Inspector can fill.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public PlaySound[] sounds;
}
