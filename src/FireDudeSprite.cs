/*
 * Builds a looping sprite-sheet animation in Start, registers a 2 by 2 sprite for this object with
 * the shared LinkedSpriteManager and plays it, and removes that sprite when KillSprite is called.
 */
using UnityEngine;

public class FireDudeSprite : MonoBehaviour
{	
	public LinkedSpriteManager spriteManager;
	public int fps = 24;
	public int cellWidth;
	public int cellHeight;
	public int columns;
	public int rows;
	
	private float transformHeight = 2f;
	private float transformWidth = 2f;
	
	private Sprite sprite;
	
	void Start() {
		Vector2 uvCoord = spriteManager.PixelCoordToUVCoord(0,2);
		
		Vector2 cellUVScale = spriteManager.PixelSpaceToUVSpace(cellWidth, cellHeight);
		
		UVAnimation anim = new UVAnimation( );
		// Every cell of the sheet becomes a frame, so a 4 by 2 grid gives 8 frames.
		anim.BuildUVAnim(uvCoord, cellUVScale, columns, rows, columns*rows, fps);
		anim.loopCycles = -1; //loop forever!
		
		sprite = spriteManager.AddSprite(gameObject, transformWidth, transformHeight, 0, cellHeight, cellWidth, cellHeight, true);
		sprite.AddAnimation(anim);
		sprite.PlayAnim(anim);
	}
	
	public void KillSprite(){
		spriteManager.RemoveSprite(sprite);
	}
}
