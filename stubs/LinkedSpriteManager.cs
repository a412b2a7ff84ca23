// Stands in for LinkedSpriteManager, Sprite and UVAnimation of the SpriteManager script (the
// sprite-sheet manager from the Unify community wiki), an outside package that is not in the
// repository. This is a replacement written for this project: it computes UV coordinates from
// pixel cells of its material's texture and steps each sprite's animation frames at the
// animation's fps; the sprites' mesh is not built or drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Placed in a scene with a renderer whose material holds the sprite sheet. Pixel coordinates
/// count x from the texture's left edge and y from its top edge; UV coordinates count from the
/// bottom-left corner. Without a renderer, material or texture, the sheet is taken as 1 by 1, so
/// UV coordinates come out in pixels.
/// </summary>
public class LinkedSpriteManager : MonoBehaviour {
	
	private List<Sprite> playingAnimations = new List<Sprite>();
	
	/// <summary>
	/// The UV coordinate of a pixel of the sheet, y counted from the top.
	/// </summary>
	public Vector2 PixelCoordToUVCoord(int x, int y) {
		Vector2 size = TextureSize();
		return new Vector2(((float)x) / size.x, 1f - ((float)y) / size.y);
	}
	
	/// <summary>
	/// The UV size of an area of the sheet given in pixels.
	/// </summary>
	public Vector2 PixelSpaceToUVSpace(int x, int y) {
		Vector2 size = TextureSize();
		return new Vector2(((float)x) / size.x, ((float)y) / size.y);
	}
	
	/// <summary>
	/// Adds a sprite linked to client, showing the cell whose left edge is leftPixelX and whose
	/// bottom edge is bottomPixelY; its quad (width, height, billboarded) is not built.
	/// </summary>
	public Sprite AddSprite(GameObject client, float width, float height, int leftPixelX, int bottomPixelY, int pixelWidth, int pixelHeight, bool billboarded) {
		return new Sprite(this, PixelCoordToUVCoord(leftPixelX, bottomPixelY));
	}
	
	/// <summary>
	/// Removes the sprite and stops its animation; null is ignored.
	/// </summary>
	public void RemoveSprite(Sprite sprite) {
		if(sprite == null) {
			return;
		}
		
		playingAnimations.Remove(sprite);
		sprite.manager = null;
	}
	
	internal void AnimateSprite(Sprite sprite) {
		if(!playingAnimations.Contains(sprite)) {
			playingAnimations.Add(sprite);
		}
	}
	
	void Update() {
		foreach(Sprite sprite in playingAnimations) {
			sprite.StepAnim(Time.deltaTime);
		}
	}
	
	private Vector2 TextureSize() {
		Renderer r = renderer;
		if(r != null && r.material != null) {
			Texture texture = r.material.mainTexture;
			if(texture != null && texture.width > 0 && texture.height > 0) {
				return new Vector2((float)texture.width, (float)texture.height);
			}
		}
		return new Vector2(1f, 1f);
	}
}

/// <summary>
/// One sprite of a LinkedSpriteManager: a cell of the sheet shown on a quad that follows its
/// client object. lowerLeftUV is the cell shown now, and moves as the playing animation steps.
/// </summary>
public class Sprite {
	
	internal LinkedSpriteManager manager;
	
	private UVAnimation curAnim;
	private float timeBetweenAnimFrames;
	private float timeSinceLastFrame;
	
	/// <summary>
	/// The UV coordinate of the lower-left corner of the cell shown now.
	/// </summary>
	public Vector2 lowerLeftUV { get; private set; }
	
	internal Sprite(LinkedSpriteManager manager, Vector2 lowerLeftUV) {
		this.manager = manager;
		this.lowerLeftUV = lowerLeftUV;
	}
	
	/// <summary>
	/// An animation is played through PlayAnim; the sprite keeps no list of them.
	/// </summary>
	public void AddAnimation(UVAnimation anim) {
	}
	
	/// <summary>
	/// Starts the animation from its first frame, shown at once; the manager's Update steps it
	/// from then on.
	/// </summary>
	public void PlayAnim(UVAnimation anim) {
		curAnim = anim;
		curAnim.Reset();
		
		// A framerate of 0 would divide by zero.
		anim.framerate = Math.Max(0.0001f, anim.framerate);
		timeBetweenAnimFrames = 1f/anim.framerate;
		timeSinceLastFrame = timeBetweenAnimFrames;
		
		StepAnim(0f);
		if(manager != null) {
			manager.AnimateSprite(this);
		}
	}
	
	/// <summary>
	/// Advances the current animation by the frames that fit in the time passed.
	/// </summary>
	internal void StepAnim(float time) {
		timeSinceLastFrame += time;
		// The small margin keeps float rounding from holding a frame back one step (five steps of
		// 0.02 seconds sum to a little under 0.1).
		int framesToAdvance = (int)(timeSinceLastFrame/timeBetweenAnimFrames + 0.0001f);
		
		for(int i = 0; i < framesToAdvance; i++) {
			lowerLeftUV = curAnim.GetNextFrame(lowerLeftUV);
		}
		
		timeSinceLastFrame -= framesToAdvance*timeBetweenAnimFrames;
	}
}

/// <summary>
/// A sprite animation: the UV coordinates of its frames' lower-left corners and its framerate.
/// </summary>
public class UVAnimation {
	
	/// <summary>
	/// How many more times the animation plays after the first; the callers set -1, and every
	/// animation loops forever.
	/// </summary>
	public int loopCycles = 0;
	
	/// <summary>
	/// Frames per second.
	/// </summary>
	public float framerate;
	
	private Vector2[] frames = new Vector2[0];
	private int curFrame = -1;
	
	/// <summary>
	/// Builds totalCells frames from a grid of cells read left to right, then row by row
	/// downwards; start is the lower-left corner of the top-left cell and cellSize the UV size of
	/// a cell.
	/// </summary>
	public Vector2[] BuildUVAnim(Vector2 start, Vector2 cellSize, int cols, int rows, int totalCells, float fps) {
		List<Vector2> cells = new List<Vector2>();
		framerate = fps;
		
		for(int row = 0; row < rows; row++) {
			for(int col = 0; col < cols && cells.Count < totalCells; col++) {
				cells.Add(new Vector2(start.x + cellSize.x*((float)col), start.y - cellSize.y*((float)row)));
			}
		}
		
		frames = cells.ToArray();
		return frames;
	}
	
	internal void Reset() {
		curFrame = -1;
	}
	
	/// <summary>
	/// Moves to the next frame, back to the first after the last; with no frames, uv stays.
	/// </summary>
	internal Vector2 GetNextFrame(Vector2 uv) {
		if(frames.Length < 1) {
			return uv;
		}
		curFrame = (curFrame + 1) % frames.Length;
		return frames[curFrame];
	}
}
