// Stands in for Vignetting, the camera image effect of Unity's Standard Assets (Image Effects),
// an outside package that is not in the repository. This is a replacement written for this
// project: it keeps the effect's intensity, which Vignette reads and sets; nothing is drawn.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class Vignetting : MonoBehaviour {
	
	/// <summary>
	/// How strongly the screen's edges are darkened; larger is darker.
	/// </summary>
	public float intensity = 0.375f;
}
