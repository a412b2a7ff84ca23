/*
 * Draws the in-game interface with Unity's immediate-mode GUI: a HUD with a coin or score counter,
 * star slots and active power-up icons, plus pause, power-up, win, game-over and loading screens.
 * Awake computes every Rect once from the screen size at start-up, so these layouts do not follow
 * later resolution changes. Update moves the current screen to End or GameOver from the game state
 * and drives the loading-plane fade, and OnGUI then draws whichever screen is current. Buttons
 * change the screen field, pause or resume through OnPause, and begin scene changes through
 * LoadLevel. LoadLevel's coroutine switches to the Loading screen, and Loading() then hands the
 * stored level name to Director.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGameGUI : MonoBehaviour
{	
	/// <summary>
	/// The screen that OnGUI draws; None falls to the default branch and shows the HUD.
	/// </summary>
	enum Screens{Pause, GameOver, End, PowerUps, Loading, None}

	public Texture2D	winPanel;
	public Texture2D	highScoreText;
	Rect				winRect;
	Rect				winScoreRect;
	Rect				starDecoratorRect;
	Rect				continueIconRect;
	Rect				winStar1Rect;
	Rect				winStar2Rect;
	Rect				winStar3Rect;
	Rect				highScoreRect;
	
	public Texture2D	gameOverPanel;
	Rect				gameOverRect;
	Rect				loseScoreRect;

	public Texture2D skipIntro;
	public Texture2D pauseBackground;
	public Texture2D powerBackground;
	public Texture2D fireflyBackground;
	public Texture2D starBackground;
	public Texture2D star1Earned;
	public Texture2D star2Earned;
	public Texture2D star3Earned;
	public Texture2D star1Missed;
	public Texture2D star2Missed;
	public Texture2D star3Missed;
	
	Rect skipIntroRect;
	Rect pauseRect;
	Rect powerRect;
	Rect starBGRect;
	Rect star1Rect;
	Rect star2Rect;
	Rect star3Rect;
	Rect fireflyRect;
	Rect collectedRect;
	
	public Transform loadingPlane;
	public GUISkin guiSkin;
	public Font[] fonts;
	float loadingFadeTime = 1;
	/// <summary>
	/// Set by buttons and by Update; while it is Loading, Update stops changing it, so game-state
	/// changes do not override the loading screen.
	/// </summary>
	Screens screen = Screens.None;//current screen. 5 = none
	/// <summary>
	/// Stored by DoLoadLevel and passed to Director.LoadLevel from Loading().
	/// </summary>
	string levelToLoad;
	
	/// <summary>
	/// While true, Update calls FadeLoadingPlane every frame; SetLoadingPlane(true) sets it and
	/// FadeLoadingPlane clears it once the plane is nearly transparent.
	/// </summary>
	[HideInInspector]
	public bool fading;
	 
	public GameObject fadedPlane;
	public Texture2D 	pausePanel;
	public Texture2D 	toggleMusicIcon;
	public Texture2D 	toggleMusicIconOff;
	public Texture2D 	toggleSoundIcon;
	public Texture2D 	toggleSoundIconOff;
	public Texture2D 	levelSelectIcon;
	public Texture2D 	replayIcon;
	public Texture2D 	resumeIcon;
 
	Rect				pausePanelRect;
	Rect				musicToggleRect;
	Rect				soundToggleRect;
	Rect				levelSelectRect;
	Rect				replayLevelRect;
	Rect				resumeRect;
 
	SlowTime slowTime;
	FreezeStars freezeStars;
	SecondLife secondLife;
	ShowTrajectory showTrajectory;
	public Texture2D noPowerUps;
	public Texture2D powerUpsPanel;
	public Texture2D freezeStarsIcon;
	public Texture2D showTrajectoryIcon;
	public Texture2D slowTimeIcon;
	public Texture2D secondLifeIcon;
 
	Rect powerPanelRect;
	Rect powerResumeRect;
	Rect noPowerUpsRect;
 
	Texture2D currentIcon;
 
	/// <summary>
	/// Rebuilt on each PowerUps() pass as a copy of the player's counts, so the player's own
	/// dictionary can be written while this copy is being enumerated.
	/// </summary>
	Dictionary<PlayerManager.PowerUp, int> powerUps;
 
	void EndScreen() 
	{
		GUI.DrawTexture(winRect, winPanel);
		GUI.DrawTexture(starDecoratorRect, Director.currentWorld.winDecorator);
		DrawEndScreenStar(1, winStar1Rect, star1Earned);
		DrawEndScreenStar(2, winStar2Rect, star2Earned);
		DrawEndScreenStar(3, winStar3Rect, star3Earned);
		// Below 600 pixels tall the small font is used, otherwise extra large; SetFont moves
		// either choice one font up on screens taller than 768.
		if (Screen.height < 600)
		{
			SetFont("small");
		}
		else
		{
			SetFont("extra large");
		}
		// The colour is set on each call because GUI.skin is shared and the HUD and power-up panel
		// set other label colours.
		GUI.skin.label.normal.textColor = new Color(1, 0.8f, 0.13f);
 
		if (Director.mode == Director.Modes.ScoreAttack)
		{
			// D3 pads to three digits, so 7 shows as "007"; values above 999 print in full.
			GUI.Label(winScoreRect, Director.player.GetScoreAttackPoints().ToString("D3"));
			if (Director.game.isHighScore)
			{
				GUI.DrawTexture(highScoreRect, highScoreText);
			}
		}
		else
		{
			GUI.Label(winScoreRect, Director.game.coinsCollected.ToString("D3"));
		}
 
		//Back to level select
		if (GUI.Button(levelSelectRect, levelSelectIcon, GUI.skin.label))
		{
			//If adventure mode, shortcut to the level select screen
			if(Director.mode == Director.Modes.Normal) Director.goToLevelSelect=true;
 
			LoadLevel("main");
		}
 
		//Play again
		if (Director.mode == Director.Modes.Normal && GUI.Button(replayLevelRect, replayIcon, GUI.skin.label))
		{
            Director.analytics.RecordEvent("Restarted level " + Director.currentLevel);
			Director.game.Reset();
			screen = Screens.None;
			OnPause(false);
		}
 
		//Continue
		if (screen == Screens.End && Director.HasNextLevel(Director.currentWorld.title, Director.currentLevel) &&
			GUI.Button(resumeRect, resumeIcon, GUI.skin.label))
		{
			Director.levelNumber++;
			Director.FormatLevelNumber();
			LoadLevel(Director.nextLevel);
		}
	}
 
	/// <summary>
	/// Win-screen stars show only when earned; unlike DrawStar, no missed texture is drawn here.
	/// </summary>
	void DrawEndScreenStar(int order, Rect rect, Texture2D star)
	{
		if (Director.game.HasStar(order))
			GUI.DrawTexture(rect, star);
	}
 
	void GameOver() 
	{
		GUI.DrawTexture(gameOverRect, gameOverPanel);
		if (Screen.height < 600)
		{
			SetFont("small");
		}
		else
		{
			SetFont("extra large");
		}
		GUI.skin.label.normal.textColor = new Color(1, 0.8f, 0.13f);
 
		if (Director.mode == Director.Modes.ScoreAttack)
		{
			GUI.Label(loseScoreRect, Director.player.GetScoreAttackPoints().ToString("D3"));
			if (Director.game.isHighScore)
			{
				GUI.DrawTexture(highScoreRect, highScoreText);
			}
		}
		else
		{
			GUI.Label(loseScoreRect, Director.game.coinsCollected.ToString("D3"));
		}
 
		//Play Again
		if (Director.mode == Director.Modes.Normal && GUI.Button(resumeRect, replayIcon, GUI.skin.label))
		{
            Director.analytics.RecordEvent("Restarted level " + Director.currentLevel);
			Director.game.Reset();
			screen = Screens.None;
			OnPause(false);
		}
 
		if (Director.mode == Director.Modes.ScoreAttack && GUI.Button(resumeRect, replayIcon, GUI.skin.label))
		{
			Director.StartScoreAttack(1);
		}
 
		//Back to Level Select
		if (GUI.Button(levelSelectRect, levelSelectIcon, GUI.skin.label))
		{
			//If adventure mode, shortcut to the level select screen
			if(Director.mode == Director.Modes.Normal) Director.goToLevelSelect = true;
			LoadLevel("main");
		}
	}
 
	void HUD () 
	{
		// With GUI.enabled false, the pause and power-up buttons are greyed out and ignore clicks
		// while another screen is open or the player is in the ending barrel; it is set back to
		// true before the counters are drawn.
		if (screen != Screens.None) GUI.enabled = false;
		if (Director.game != null && Director.game.player.inEndingBarrel) GUI.enabled = false;
 
		//Pause button
		if (GUI.Button(pauseRect, pauseBackground, GUI.skin.label)) 
		{
			screen = Screens.Pause;
			Director.game.PlaySound("pause", 100);
			OnPause(true);
		}
 
		//Power up button
		if (GUI.Button(powerRect, powerBackground, GUI.skin.label) && Director.game.player.inBarrel)
		{
			OnPause(true);
			screen = Screens.PowerUps;
		}
		GUI.enabled=true;
		//Draw Firefly
		GUI.DrawTexture(fireflyRect, fireflyBackground);
 
 
		if (Screen.height < 600)
		{
			SetFont("small");
		}
		else
		{
			SetFont("extra large");
		}
		GUI.skin.label.normal.textColor = new Color(1, 0.8f, 0.13f);
		//Coin Counter
		if (Director.mode == Director.Modes.ScoreAttack)
		{
			GUI.Label(collectedRect, Director.player.GetScoreAttackPoints().ToString("D3"));
		}
		else
		{
			GUI.Label(collectedRect, Director.player.coins.ToString("D3"));
		}
		GUI.DrawTexture(starBGRect, starBackground);
		DrawStar(star1Rect, 1, star1Earned);
		DrawStar(star2Rect, 2, star2Earned);
		DrawStar(star3Rect, 3, star3Earned);
 
		DisplayActivePowerUps();
 
		GUI.skin.label.normal.textColor = new Color(1, 0.41f, 0);
		// The level label uses fonts 4 to 6; together with SetFont's index 7, the fonts array
		// needs at least eight entries.
		if (Director.highRes)
			GUI.skin.font = fonts[5];
		else if (Screen.height < 640)
			GUI.skin.font = fonts[6];
		else
			GUI.skin.font = fonts[4];
		// A screen-wide horizontal group with flexible space on both sides centres the level
		// number at the top.
		GUILayout.BeginHorizontal(GUILayout.Width(Screen.width));
		GUILayout.FlexibleSpace();
		GUILayout.Label(Director.formattedLevelNumber);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
 
	//Skip intro button
	void SkipIntroButton()
	{
		// The button is drawn on every platform, but only the web player starts the pan skip when
		// it is clicked.
		if (GUI.Button(skipIntroRect, skipIntro, GUI.skin.label) && Application.isWebPlayer)
		{
			StartCoroutine(Director.game.pan.Skip());
		}
	}
 
	/// <summary>
	/// Active power-up icons are placed right to left, starting one icon size to the left of the
	/// power-up button. For example, at a screen height of 500 the size is 60 and each further icon
	/// sits 72 pixels further left (60 + 60/5), at y 12.
	/// </summary>
	void DisplayActivePowerUps()
	{
		 float size = Screen.height*0.12f;
		float padding = size;
		float startingXPos = Screen.width-powerRect.width - padding;
		float yPos = size/5;
		int icons = 0;
 
		foreach (KeyValuePair<string,bool> entry in Director.game.displayedPowers) 
		{
			// Entries set to false take no slot, so the icons that are shown stay packed together.
			if (!entry.Value) continue;
			float xPos = startingXPos - icons*(size+padding/5);
 
			Rect icon = new Rect(xPos, yPos, size, size);
			GUI.DrawTexture(icon, GetPowerUpIcon(entry.Key));
 
			icons++;
		}
	}
 
	/// <summary>
	/// Maps a display name to the icon of the matching power-up component; any other name gives
	/// null.
	/// </summary>
	Texture2D GetPowerUpIcon(string name)
	{
		switch (name) {
		case "Freeze Stars":
			return freezeStars.icon;
		case "Show Trajectory":
			return showTrajectory.icon;
		case "Second Life":
			return secondLife.icon;
		case "Slow Time":
			return slowTime.icon;
		}
 
		return null;
	}
 
	void Awake () 
	{
		// Screen.height/5 is integer division, so a 768-pixel screen gives 153-pixel squares: the
		// pause button at top-left and the power-up button at top-right.
		pauseRect = new Rect(0, 0, Screen.height/5, Screen.height/5);
		powerRect = new Rect(Screen.width-Screen.height/5, 0, Screen.height/5, Screen.height/5);
		//skipper
		float w = Screen.height*0.33f;
		float h = w*0.369f;
		// The skip button sits at the bottom-right, inset from both edges by a quarter of its
		// width.
		skipIntroRect = new Rect(Screen.width-w-w/4, Screen.height-h-w/4, w, h);
 
		//Star counter
		//background
		float height = Screen.height/8;
		float width = height*2.39f;
		// The star panel sits at the bottom-right, 2.39 times as wide as it is tall, and is inset
		// by an eighth of its width.
		starBGRect = new Rect(Screen.width-width-width/8, Screen.height - height, width, height);
		//star1
		float size = Screen.height*0.08f;
		float small = Screen.height*0.1f;
		star1Rect = new Rect(starBGRect.x, Screen.height-starBGRect.height*0.815f, size, size);
		//star2
		float xPos = starBGRect.x + size + starBGRect.width*0.06f;
		// The middle star is larger (0.1 against 0.08 of the screen height) and raised by 20% of
		// the panel height.
		star2Rect = new Rect(xPos, star1Rect.y-starBGRect.height*0.2f, small, small);
		//star3
		xPos = xPos + small + starBGRect.width*0.055f;
		star3Rect = new Rect(xPos, star1Rect.y, size, size);
 
		//Firefly counter
		height = Screen.height/8;
		float fireflyWidth = height*2.75f;
		fireflyRect = new Rect(fireflyWidth/8, Screen.height - height, fireflyWidth, height);
		float big = fireflyRect.width*0.6f;
		float xFireflyPos = fireflyRect.x + big/1.3f;
		float yFireflyPos = fireflyRect.y+big/12;
		// On screens under 640 pixels tall, the counter text is lifted by 2% of the screen height.
		if (Screen.height < 640)
		{
			yFireflyPos -= Screen.height*0.02f;
		}
		collectedRect = new Rect(xFireflyPos, yFireflyPos, big, big*2);
 
		//Pause Panel
		float startPanelScale = Screen.height*0.66f;
		// levelSelectRect, replayLevelRect and resumeRect laid out here are also reused by the win
		// and game-over screens, so moving them moves those buttons too.
		pausePanelRect = new Rect(Screen.width*0.03f, 0, startPanelScale, Screen.height);
		float length = pausePanelRect.height/9;
		float startX = pausePanelRect.x + pausePanelRect.width*0.65f;
		float startY = Screen.height*0.53f;
		musicToggleRect = new Rect(startX, startY, length, length);
		soundToggleRect = new Rect(musicToggleRect.x, musicToggleRect.y + length + length/7, musicToggleRect.width, musicToggleRect.height);
		float levelSelectSize = length*1.2f;
		float xLevelSelectPos = pausePanelRect.x + pausePanelRect.width*0.4f;
		float yLevelSelectPos = Screen.height*0.85f;
		levelSelectRect = new Rect(xLevelSelectPos, yLevelSelectPos, levelSelectSize, levelSelectSize);
		replayLevelRect = new Rect(levelSelectRect.x + musicToggleRect.width/4 + levelSelectRect.width, levelSelectRect.y, levelSelectRect.width, levelSelectRect.height);
		float resumeSize = levelSelectSize*1.2f;
		float xResumePos = pausePanelRect.x + pausePanelRect.width - resumeSize/1.7f;
		float yResumePos =  Screen.height*0.65f;
		resumeRect = new Rect(xResumePos, yResumePos, resumeSize, resumeSize);
 
		//Power up panel
		float powerWidth = Screen.width*0.402f;
		// The power panel spans the full width, is 0.402 times the width tall, and is centred
		// vertically: on 1920x1080 it is about 772 tall and starts at about y 154.
		float powerYPos = (Screen.height-powerWidth)/2;
		powerPanelRect = new Rect(0, powerYPos, Screen.width, powerWidth);
 
		powerResumeRect = new Rect(resumeRect.width/3, powerPanelRect.y+powerPanelRect.height-resumeRect.height/1.8f, resumeRect.width, resumeRect.height);
 
		float noPowerUpSize = powerPanelRect.height*0.5f;
		float noPowerUpWidth = noPowerUpSize*1.723f;
		float xPower = (Screen.width-noPowerUpWidth)/2;
		float yPower = powerPanelRect.y + powerPanelRect.height*0.3f;
		noPowerUpsRect = new Rect(xPower, yPower, noPowerUpWidth, noPowerUpSize);
 
		// The level starts with the plane opaque and fading, so the scene shows through as the
		// plane fades out.
		SetLoadingPlane(true);
		// The pause overlay stays hidden until OnPause(true).
		fadedPlane.SetActiveRecursively(false);
		// All four power-up components come from this same GameObject; GetPowerUpIcon and
		// ActivatePowerUp use them.
		slowTime = GetComponent<SlowTime>();
		freezeStars = GetComponent<FreezeStars>();
		secondLife = GetComponent<SecondLife>();
		showTrajectory = GetComponent<ShowTrajectory>();
		float gameOverWidth = Screen.height*0.647f;
		gameOverRect = new Rect(Screen.width*0.03f, 0, gameOverWidth, Screen.height);
		// Screen.width/15 is integer division; the win score rect below reuses this width.
		float scoreSize = Screen.width/15;
		float xLosePos = gameOverRect.x+gameOverRect.width/1.4f - scoreSize/2;
		float yLosePos = Screen.height*0.705f;
		loseScoreRect = new Rect(xLosePos, yLosePos, scoreSize, scoreSize*1.2f);
		height = Screen.height/8;
		width = height*2;
		float xHighScorePos = gameOverRect.x+gameOverRect.width/1.6f - width/2;
		float yHighScorePos = gameOverRect.height/2 - height/1.8f;
		highScoreRect = new Rect(xHighScorePos, yHighScorePos, width, height);
 
		float winPanelWidth = Screen.height*0.683f;
		// The win panel takes the game-over panel's x, so both panels line up on the left.
		winRect = new Rect(gameOverRect.x, 0, winPanelWidth, Screen.height);
		width = winRect.width*0.4f;
		height = width*0.468f;
		float xDecoratorPos = winRect.x+winRect.width*0.6f - width/2;
		float yDecoratorPos = winRect.height*0.6f;
		starDecoratorRect = new Rect(xDecoratorPos, yDecoratorPos, width, height);
 
		float xWinScorePos = winRect.x - scoreSize/2 + winRect.width*0.68f;
		float yWinScorePos = winRect.height*0.74f;
		winScoreRect = new Rect(xWinScorePos, yWinScorePos, scoreSize, loseScoreRect.height);
 
		//win star positions
		width = starDecoratorRect.width/6;
		height = width*1.1665f;
		xWinScorePos = starDecoratorRect.x + starDecoratorRect.width*0.28f - width/2;
		yWinScorePos = starDecoratorRect.y + starDecoratorRect.height*0.505f - width/2;
		winStar1Rect = new Rect(xWinScorePos, yWinScorePos, width, width);
		xWinScorePos = starDecoratorRect.x + starDecoratorRect.width*0.485f - height/2;
		winStar2Rect = new Rect(xWinScorePos, yWinScorePos*0.983f, height, height);
		xWinScorePos = starDecoratorRect.x + starDecoratorRect.width*0.695f - width/2;
		winStar3Rect = new Rect(xWinScorePos, yWinScorePos, width, width);
 
		screen = Screens.None;
		Camera.main.nearClipPlane = 0.3f;//minimize clipping
	}
 
	void Update () 
	{
		// Nothing happens without a game, and the Loading screen is never replaced here before the
		// scene changes.
		if (Director.game == null || screen == Screens.Loading) return;
		// Only End and GameOver force a screen; other states leave the current one, so Pause or
		// PowerUps stay open.
		switch (Director.game.state)
		{
			case GameManager.States.End:
			screen = Screens.End;
			break;
			case GameManager.States.GameOver:
			screen = Screens.GameOver;
			break;
		}
		if (fading) FadeLoadingPlane();
	}
 
	void OnGUI()
	{
		if (Director.game == null) return;
		// The skin is assigned on each OnGUI call, and the screen methods below change its font
		// and label colour.
		GUI.skin = guiSkin;
 
		if (screen == Screens.Loading)
		{
			Loading();
			return;
		}
		// While the intro pan runs, only the skip button is drawn: no HUD and no menus.
		if (Director.game.pan != null && Director.game.pan.panning) 
		{
			SkipIntroButton();
		}
		else
		switch (screen)
		{
			case Screens.Pause:
			Pause();
			break;
			case Screens.End:
				EndScreen();
				break;
			case Screens.GameOver:
				GameOver();
				break;
			case Screens.PowerUps:
				PowerUps();
				break;
			default:
				HUD();
				break;
		}
	}
 
	void DrawStar(Rect starRect, int order, Texture2D earned)
	{
		// A missedStars value of 0 marks a star as missed and swaps in the missed texture; a slot
		// that is neither earned nor missed stays empty.
		bool missed = (Director.game.missedStars[order-1] == 0);
		if (missed)
			switch (order)
			{
				case 1:
					earned = star1Missed;
					break;
				case 2:
					earned = star2Missed;
					break;
				case 3:
					earned = star3Missed;
					break;
			}
		if (Director.game.HasStar(order) || missed) GUI.DrawTexture(starRect, earned);
	}
 
	void Loading()
	{
		GUI.skin.label.normal.textColor = new Color(1, 0.41f, 0);
		if (Director.highRes)
			GUI.skin.font = fonts[5];
		else
			GUI.skin.font = fonts[4];
		GUILayout.BeginHorizontal(GUILayout.Width(Screen.width));
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical(GUILayout.Height(Screen.height));
		GUILayout.FlexibleSpace();
		GUILayout.Label("Loading...");
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
 
		// This runs on each OnGUI pass while the Loading screen is up, so the load is requested on
		// every pass until Director.loading is true.
		if (!Director.loading) Director.LoadLevel(levelToLoad);
	}
 
	void LoadLevel(string levelName)
	{
		StartCoroutine(DoLoadLevel(levelName));
	}
 
	IEnumerator DoLoadLevel(string levelName)
	{
		// Shows the plane opaque without starting a fade, so it covers the scene during the load.
		SetLoadingPlane(false);
		// Waiting until the end of the frame lets the current GUI pass finish before the screen
		// changes.
		yield return new WaitForEndOfFrame();
		// "restart" is treated specially only in ScoreAttack; in other modes it is stored and
		// passed on like any level name.
		if (Director.mode == Director.Modes.ScoreAttack && levelName == "restart")
		{
			Director.StartScoreAttack(1);
			yield break;
		}
		levelToLoad = levelName;
		screen = Screens.Loading;
	}
 
	public void SetLoadingPlane(bool doFade)
	{
		// With no plane set, nothing happens and fading is left as it was.
		if (loadingPlane == null) return;
		loadingPlane.gameObject.SetActiveRecursively(true);
		Vector3 pos = Camera.main.transform.position;
		// The plane is placed 4 units along world z from the camera; FadeLoadingPlane later keeps
		// it 1 unit from the camera.
		Vector3 newPos = new Vector3(pos.x, pos.y, pos.z+4);
		loadingPlane.transform.position = newPos;
		Color color = loadingPlane.renderer.material.color;
		color.a = 1;
		loadingPlane.renderer.material.color = color;
		if (doFade) fading = true;
	}
 
	void FadeLoadingPlane()
	{
		Color color = loadingPlane.renderer.material.color;
 
		Vector3 pos = Camera.main.transform.position;
		Vector3 newPos = new Vector3(pos.x, pos.y, pos.z+1);
		loadingPlane.transform.position = newPos;
		// In Normal mode the plane stays opaque until the intro pan has started, and only then
		// begins fading.
		if (Director.mode == Director.Modes.Normal && Director.game.pan != null && !Director.game.pan.startedPanning) return;
 
		// With loadingFadeTime at 1, alpha drops by 1 per second, so going from 1 to 0.05 takes
		// about 0.95 seconds.
		color.a -= loadingFadeTime*Time.deltaTime;
		loadingPlane.renderer.material.color = color;
		if (color.a <= 0.05f) 
		{
			loadingPlane.gameObject.SetActiveRecursively(false);
			fading = false;
		}
	}
 
	void SetFont(string size)
	{
		// Screens taller than 768 use the next font: at 1080, "small" gives fonts[1] and "extra
		// large" gives fonts[3]. "3gs" ignores the height, and any other size falls to the normal
		// pair.
		int highRes = 0;
		if (Screen.height > 768)
		{
			highRes++;
		}
		if (size == "small")
			GUI.skin.font = fonts[0+highRes];
		else if (size == "extra large")
			GUI.skin.font = fonts[2+highRes];
		else if (size == "3gs")
			GUI.skin.font = fonts[7];
		else//Normal
			GUI.skin.font = fonts[1+highRes];
	}
 
	void Pause()
	{
		GUI.DrawTexture(pausePanelRect, pausePanel);
		// The icon shows the current setting, and a click asks Director for the opposite one.
		if (GUI.Button(musicToggleRect, (Director.musicOn)? toggleMusicIcon:toggleMusicIconOff, GUI.skin.label))
		{
			Director.ToggleAudio("Music", !Director.musicOn);
		}
		if (GUI.Button(soundToggleRect, (Director.soundOn)? toggleSoundIcon:toggleSoundIconOff, GUI.skin.label))
		{
			Director.ToggleAudio("SFX", !Director.soundOn);
		}
		if (GUI.Button(levelSelectRect, levelSelectIcon, GUI.skin.label))
		{
			//If adventure mode, shortcut to the level select screen
			if(Director.mode == Director.Modes.Normal) Director.goToLevelSelect=true;
            Director.analytics.RecordEvent("Abandoned level " + Director.currentLevel);
			LoadLevel("main");
		}
 
		if (Director.mode == Director.Modes.Normal && GUI.Button(replayLevelRect, replayIcon, GUI.skin.label))
		{
            Director.analytics.RecordEvent("Restarted level " + Director.currentLevel);
			Director.game.Reset();
			screen = Screens.None;
			OnPause(false);
		}
 
		// Screen is set to Loading at once, so the pause menu stops drawing during the
		// end-of-frame wait in DoLoadLevel; the load counts as begun, so Loading() starts none.
		if (Director.mode == Director.Modes.ScoreAttack && GUI.Button(replayLevelRect, replayIcon, GUI.skin.label))
		{
			OnPause(false);
			Director.loading = true;
			screen = Screens.Loading;
			LoadLevel("restart");
		}
 
		//Resume
		if (GUI.Button(resumeRect, resumeIcon, GUI.skin.label))
		{ 
			screen = Screens.None;
			Director.game.PlaySound("resume", 100);
			OnPause(false);
		}
	}
 
	void OnPause(bool paused)
	{
		if (fadedPlane != null)
		{
			Vector3 pos = Camera.main.transform.position;
			// The overlay is kept 1 unit in front of the camera along z and shown or hidden to
			// match; Utilities.Pause runs even when there is no overlay.
			fadedPlane.transform.position = new Vector3(pos.x, pos.y, pos.z+1);
			fadedPlane.SetActiveRecursively(paused);
		}
		Utilities.Pause(paused);
	}
 
	void PowerUps()
	{
		GUI.DrawTexture(powerPanelRect, powerUpsPanel);
		// The resume button is drawn before the icons; if clicked, screen becomes None and the
		// loop below stops after its first icon.
		if (GUI.Button(powerResumeRect, resumeIcon, GUI.skin.label))
		{
			screen = Screens.None;
			OnPause(false);
		}
 
		int i = 0;
		int k = 1;
		int itemsPerRow = 4;
 
		float iconSize = Screen.width/5.5f;
		// Four columns with equal gaps, centred: at width 1100 the icon size is 200, each gap is
		// 75, and xStart is 37.5, so the row spans 1025 pixels.
		float xSpace = (Screen.width-(itemsPerRow*iconSize))/itemsPerRow;
		float xStart = (Screen.width- (((itemsPerRow-1)) * xSpace + (itemsPerRow*iconSize))) /2;
 
		//y start
		float yStart = powerPanelRect.y + powerPanelRect.height/2 - iconSize/3;
 
		//Use Dictionary since we needa duplicate the key pairs for modification
		powerUps = new Dictionary<PlayerManager.PowerUp, int>();
		foreach (KeyValuePair<PlayerManager.PowerUp, int> entry in Director.player.powerUps) 
		{
			powerUps.Add(entry.Key, entry.Value);
		}
 
		foreach(KeyValuePair<PlayerManager.PowerUp, int> entry in powerUps)
		{
			// Empty entries and Viking are skipped without advancing i, so the remaining icons
			// close the gap.
			if (entry.Value <= 0 || entry.Key == PlayerManager.PowerUp.Viking)continue;
		  	
			// k is the row number starting at 1, and i-(k-1)*4 is the column within that row.
			float xPos = xStart + (i-((k-1))*itemsPerRow)*(iconSize+xSpace) ;
			float yPos = yStart + ((k-1)) * iconSize*1.5f;
 
 
			Rect item = new Rect(xPos, yPos, iconSize, iconSize);
			Rect label = new Rect(item.x + item.width - item.width/4, item.y + item.height/1.8f, item.width/2, item.height);
			string amount = entry.Value.ToString();
			currentIcon = GetIcon( entry.Key);
			if (GUI.Button(item, currentIcon, GUI.skin.label))
			{
				// The new count is written both to PlayerPrefs and to the player's in-memory
				// dictionary, each as the old value minus one.
				ActivatePowerUp(entry.Key, entry.Value - 1);
				Director.player.powerUps[entry.Key] = entry.Value - 1;
			}
			// GetIcon may have disabled the GUI for an effect that is already active; re-enabling
			// it keeps the count label and later icons usable.
			GUI.enabled = true;
 
			if (Screen.height < 600)
			{
				SetFont("small");
			}
			else
			{
				SetFont("extra large");
			}
			GUI.skin.label.normal.textColor = Color.white;
			GUI.Label(label, amount);
 
			//break loop,  gui display has changed
			if (screen == Screens.None) break;
 
			// After each fourth drawn icon the row advances: at i=3, (3+1)/4 is 1, which is at
			// least k=1, so k becomes 2.
			if((i+1)/itemsPerRow >= k) k ++;
			i++;
		}
		// When no icon was drawn, the "no power-ups" button sends the player to the store through
		// the main scene.
		if (i == 0 && GUI.Button(noPowerUpsRect, noPowerUps, GUI.skin.label))
		{
			Director.goToStore = true;
			LoadLevel("main");
		}
	}
 
	/// <summary>
	/// Starts the chosen effect and saves the new count under "PowerUp." plus the power-up name;
	/// any other value does nothing.
	/// </summary>
	void ActivatePowerUp(PlayerManager.PowerUp powerUp, int newVal)
	{
		switch (powerUp){
			case PlayerManager.PowerUp.Slow:
			slowTime.Activate();
			PlayerPrefs.SetInt("PowerUp.Slow", newVal);
			break;
			case PlayerManager.PowerUp.FreezeStars:
			freezeStars.Activate();
			PlayerPrefs.SetInt("PowerUp.FreezeStars", newVal);
			break;
			case PlayerManager.PowerUp.SecondLife:
			secondLife.Activate();
			PlayerPrefs.SetInt("PowerUp.SecondLife", newVal);
			break;
			case PlayerManager.PowerUp.ShowTrajectory:
			showTrajectory.Activate();
			PlayerPrefs.SetInt("PowerUp.ShowTrajectory", newVal);
			break;
		}
	}
 
	/// <summary>
	/// Returns the icon and disables the GUI when that effect is already running, so its button
	/// can't be pressed again; the default case disables the GUI and returns null.
	/// </summary>
	Texture2D GetIcon(PlayerManager.PowerUp powerUp)
	{
		switch (powerUp)
		{
			case PlayerManager.PowerUp.Slow:
				if(Director.game.slowTime) GUI.enabled = false;//can only use 1 at a time
				return slowTimeIcon;
			case PlayerManager.PowerUp.FreezeStars:
				if(Director.game.freezeStars) GUI.enabled = false;
				return freezeStarsIcon;
			case PlayerManager.PowerUp.SecondLife:
				if(Director.game.hasSecondLife) GUI.enabled = false;//only 1 at a time
				return secondLifeIcon;
			case PlayerManager.PowerUp.ShowTrajectory:
				if(Director.game.showTrajectory) GUI.enabled = false;//can only use 1 at a time
				return showTrajectoryIcon;
			default://viking
				GUI.enabled = false;
				return null;
		}
	}
}
