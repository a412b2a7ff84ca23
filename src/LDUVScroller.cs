/*
 * Scrolls a material's texture offset at a constant rate every frame, giving moving UV animation.
 */
using UnityEngine;

public class LDUVScroller : MonoBehaviour 
{
	public int materialIndex = 0;
	public Vector2 uvAnimationRate = new Vector2(1.0f, 0.0f);
	public string textureName = "_MainTex";
	private Vector2 uvOffset = Vector2.zero;
 
	void LateUpdate() 
    {       
		// The offset keeps accumulating even while hidden.
		uvOffset += (uvAnimationRate * Time.deltaTime);          
		if (renderer.enabled)
        {             
			renderer.materials[materialIndex].SetTextureOffset(textureName, uvOffset);
		}
	}
}
