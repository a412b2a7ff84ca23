using UnityEngine;

public class Gizmo : MonoBehaviour
{
	public enum GizType { Box, Icon, Handle };
	public GizType gizmoType;
	public int indexA;                     // Make sure to match indexes to the gizmoNames array
	public string[] gizmoNames = {"Box", "Icon", "Handle"};

	public string fileName = string.Empty;    // Name of image to use as icon
	public Vector3 iconPosition = Vector3.zero;
	public bool allowScaling = true;          // Prevent gizmo from being scaled in the Editor view

	public Color colour = Color.white;
	public Vector3 center = Vector3.zero;
	public Vector3 size = Vector3.zero;

	public Color handleColour = Color.black;
	public float handleSize = 1.0f;
	public Vector3 handleRotation = Vector3.zero;
	public Vector3 handleOffset = Vector3.zero;

	/// <summary>
	/// Drawn in the Editor only. Offsets are added in world space, so the object's rotation and
	/// scale don't change them.
	/// </summary>
	void OnDrawGizmos()
	{
		// Draw the gizmo
		if(gizmoType == GizType.Icon)
        {
			// fileName is resolved by Unity's Gizmos icon lookup, and allowScaling is passed
			// straight to DrawIcon.
			Gizmos.DrawIcon(transform.position + iconPosition, fileName, allowScaling);
        }
		else if(gizmoType == GizType.Box)
        {
			// Gizmos.color is shared state, so it is set before each box.
			Gizmos.color = colour;
			Gizmos.DrawWireCube(transform.position + center, size);
        }
	}
}
