/*
 * Runs the game's menu screens with immediate-mode GUI. OnGUI calls one drawing method each frame,
 * picked by the `screen` value, and button handlers change screens by assigning that value. Awake
 * sizes every fixed layout rectangle from the screen size, and Start picks the opening screen from
 * Director flags. Update acts only on world select, turning scroll changes and single-touch drags
 * into movement of movingTarget between camera targets. Level and store choices write shared state
 * on Director and its player; StartLoad then switches to the Loading screen, which asks Director
 * to load whenever Director.loading is false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenuGUI : MonoBehaviour
{
	/// <summary>
	/// Number of level orbs in each LevelSelect row; it sets both the horizontal spacing and the
	/// point where a new row starts.
	/// </summary>
	int maxLevelsPerRow = 5;
	/// <summary>
	/// One-based index of the chosen world, combined as worldNumber * 100 + level, so world 2 level
	/// 7 gives 207.
	/// </summary>
	int worldNumber = 1;
	const float inertiaDuration = 0.5f;
	public float cameraScrollSpeed = 40.0f;
	/// <summary>
	/// Kept between frames because GUILayout.BeginScrollView returns the updated position, which
	/// must be passed back next frame.
	/// </summary>
	private Vector2 achievementsScrollPosition;

	/// <summary>
	/// Menu switches on this value to choose a drawing method; Loading is handled by OnGUI before
	/// Menu is reached.
	/// </summary>
	enum Screens
	{
		Main,
		LevelSelect,
		WorldSelect,
		Store,
		Achievements,
		Settings,
		Credits,
		Loading,
	}

	public Texture2D creditsPanel1;
	public Texture2D creditsNext;
	Rect creditsPanelRect;
	Rect creditsBackRect;

	public Texture2D arcadeTitle;
	public Texture2D scoreTitle;
	public Texture2D star1;
	public Texture2D star2;
	public Texture2D star3;

	// level select
	World current;
	/// <summary>
	/// Horizontal scroll of world select. Update compares it with oldScrollPosition to move
	/// movingTarget, and DoBack resets it to zero on return to Main.
	/// </summary>
	Vector2 scrollPosition;
	Vector2 oldScrollPosition;
	Rect levelTitleRect;
	Rect scrollRect;
	Rect viewRect;
	/// <summary>
	/// Recomputed from the screen height on every WorldSelect call.
	/// </summary>
	float worldWidth;
	float viewRectWidth;
	/// <summary>
	/// Orb size for LevelSelect, set once in Awake to a fifth of the screen height (integer
	/// division).
	/// </summary>
	float widthLevel;
	float heightLevel;
	float heightMargin;
	float widthMargin;

	public GUISkin guiSkin;
	public Font[] fonts;

	public Texture2D backButtonIcon;
	public Texture2D backButtonOrb;

	public GameObject loadingPlane;

	/// <summary>
	/// Moved between the camera targets below; Start copies its x and y straight onto the main
	/// camera when reopening level select.
	/// </summary>
	public Transform movingTarget;
	public Transform mainCameraTarget;
	public Transform stopTarget; // for normal select screen
	public Transform swampCameraTarget; // start of score attack
	public Transform desertCameraTarget; // end of score attack
	/// <summary>
	/// x that StartWorldSelect puts movingTarget at when normal play starts.
	/// </summary>
	public float leftCameraEdge;

	private Screens screen;

	Rect backRect;

	/// <summary>
	/// Sounds keyed by their transform name, filled once by SetSounds. PlaySound and StopSound
	/// index this dictionary, so an unknown name throws KeyNotFoundException.
	/// </summary>
	private Dictionary<string, PlaySound> sounds = new Dictionary<string, PlaySound>();
	/// <summary>
	/// Coin price per power-up, rebuilt by SetupStore each time the store opens. RegularStore lays
	/// out one button per entry.
	/// </summary>
	private Dictionary<PlayerManager.PowerUp, int> powerUps = new Dictionary<PlayerManager.PowerUp, int>();
	private Color amountColour = new Color(0.007f, 0.114f, 0.361f);

	/// <summary>
	/// Set by a touch move and cleared when a new touch begins; world buttons ignore clicks while
	/// it is set, so a swipe does not select a world.
	/// </summary>
	private bool dragging;
	/// <summary>
	/// Found by object name in Awake; the store checks and re-equips its helmet.
	/// </summary>
	VikingHelmet viking;

	// settings
	public Texture2D settingsPanel;
	public Texture2D soundToggleButton;
	public Texture2D soundToggleOffButton;
	public Texture2D musicToggleButton;
	public Texture2D musicToggleOffButton;

	Rect settingsPanelRect;
	Rect backButtonRect;
	Rect soundToggleRect;
	Rect musicToggleRect;

	// store
	public Texture2D storePanel;
	public Texture2D premiumPanel;

	public Texture2D premiumButton;
	public Texture2D freezeStarsIcon;
	public Texture2D showTrajectoryIcon;
	public Texture2D slowTimeIcon;
	public Texture2D secondLifeIcon;
	public Texture2D vikingHelmet;
	public Texture2D vikingHelmetBought;

	public Texture2D verySmallBundle;
	public Texture2D smallBundle;
	public Texture2D mediumBundle;
	public Texture2D largeBundle;
	public Texture2D extraLargeBundle;

	public Texture2D[] premiumMessages;
	public Texture2D[] regularMessages;

	/// <summary>
	/// When set, Store draws Premium instead of RegularStore; the store back button clears it
	/// before leaving the store.
	/// </summary>
	private bool inPremium;
	/// <summary>
	/// Texture chosen by SetIcons just before each store button is drawn.
	/// </summary>
	private Texture2D currentPowerUp;
	[HideInInspector]
	public Texture2D currentMessage;

	Vector2 storeScrollPosition;

	Rect storePanelRect;
	Rect storeBackRect;
	Rect premiumRect;
	Rect balanceRect;
	Rect messageRect;

	public Texture2D logo;
	public Texture2D playButton;
	public Texture2D storeButton;
	public Texture2D scoreAttackButton;
	public Texture2D creditsButton;
	public Texture2D gameCenterButton;
	public Texture2D settingsButton;
	public Texture2D getFullVersion;
	public Texture2D appStore;
	public Texture2D privazaLogo;
	public Texture2D copyright;

	Rect privazaRect;
	Rect copyrightRect;
	Rect logoRect;
	Rect playRect;
	Rect fullVersionRect;
	Rect appStoreRect;
	Rect scoreRect;
	Rect storeButtonRect;
	Rect creditsButtonRect;
	Rect gameCenterRect;
	Rect settingsButtonRect;

	/// <summary>
	/// Lists achievements only when the local user is authenticated and descriptions are loaded.
	/// The not-authenticated branch returns before BackToMainButton, so the back button is drawn
	/// only in the other two branches.
	/// </summary>
	void Achievements()
	{
		if (!Social.localUser.authenticated)
		{
			NotConnected();
			return;
		}
		else if (AchievementsAreLoaded())
		{
			Social.ShowAchievementsUI();
			ShowAchievements();
		}
		else
		{
			NoAchievementsFound();
		}

		BackToMainButton();
	}

	/// <summary>
	/// Lays out achievement entries in centred rows of numberPerRow. After each entry, (index + 1)
	/// / 4 &gt;= y closes the row: index 3 gives 4 / 4 = 1 and starts row 2, and index 7 gives 8 /
	/// 4 = 2 and starts row 3.
	/// </summary>
	void ShowAchievements()
	{
		int y = 1;
		int numberPerRow = 4;
		int index = 0;
		achievementsScrollPosition = GUILayout.BeginScrollView(achievementsScrollPosition);
		Utilities.BeginHorizontalCenter();
		
		foreach (var description in Director.achievements.descriptions)
		{
			Utilities.BeginVerticalCenter();
			GUILayout.Label(description.title);
			GUILayout.Label(description.image);
			GUILayout.Label(description.points.ToString());
			if ((index + 1) / numberPerRow >= y)
			{
				Utilities.EndHorizontalCenter();
				GUILayout.Space(Utilities.verySmallMargin);
				Utilities.BeginHorizontalCenter();
				y++;
			}
			
			index++;
			Utilities.EndVerticalCenter();
			GUILayout.Space(Utilities.verySmallMargin);
		}
		Utilities.EndHorizontalCenter();
		GUILayout.EndScrollView();
	}

	/// <summary>
	/// Treats both a null and an empty description array as not loaded.
	/// </summary>
	bool AchievementsAreLoaded()
	{
		if (Director.achievements.descriptions == null)
		{
			return false;
		}
		else if (Director.achievements.descriptions.Length == 0)
		{
			return false;
		}
		return true;
	}

	void NotConnected()
	{
		GUILayout.Label("You are not connected to Game Center");
	}

	void NoAchievementsFound()
	{
		GUILayout.Label("No achievements have been loaded");
	}

	/// <summary>
	/// Draws the credits panel and a back orb that returns to Main through DoBack, which plays the
	/// back sound.
	/// </summary>
	void Credits()
	{
		GUI.DrawTexture(creditsPanelRect, creditsPanel1);
		if (GUI.Button(creditsBackRect, backButtonOrb, GUI.skin.label))
			DoBack(Screens.Main);
	}

	/// <summary>
	/// Mutes or unmutes tagged audio from Director flags, builds the sound dictionary, then
	/// computes every fixed rectangle. Most sizes are fractions of Screen.height, with widths fixed
	/// multiples of each texture's aspect ratio. Rectangles are set only here, so they reflect the
	/// screen size at load.
	/// </summary>
	void Awake()
	{
		ToggleSounds(Director.soundOn, "SFX");
		ToggleSounds(Director.musicOn, "Music");
		SetSounds();
		viking = Utilities.GetComponent<VikingHelmet>(GameObject.Find("Viking Helmet").transform);

		// At 768 px height: margin 23.04, logoHeight 215.04, logoWidth about 681.7, logoY 17.92,
		// and the logo is centred horizontally.
		float margin = Screen.height * 0.03f;
		float logoHeight = Screen.height * 0.28f;
		float logoWidth = logoHeight * 3.17f;
		float logoY = logoHeight / 12.0f;
		float logoX = (Screen.width - logoWidth) / 2;
		logoRect = new Rect(logoX, logoY, logoWidth, logoHeight);

		float itemHeight = Screen.height * 0.2f;
		float itemWidth = itemHeight * 2.02f;
		// Play button starts just below the logo, overlapping its bottom edge by half a margin.
		float itemY = logoRect.y + logoRect.height - margin / 2.0f;
		float itemX = Screen.width * 0.05f;
		playRect = new Rect(itemX, itemY, itemWidth, itemHeight);

		float privazaHeight = Screen.height * 0.1f;
		float privazaWidth = privazaHeight * 1.94f;
		float privazaX = itemX;
		float privazaY = logoY / 2.0f;
		privazaRect = new Rect(privazaX, privazaY, privazaWidth, privazaHeight);

		float copyrightX = Screen.width / 2 - (Screen.height * 0.025f * 15.05f) / 2.0f;
		copyrightRect = new Rect(copyrightX, Screen.height - Screen.height * 0.025f, Screen.height * 0.025f * 15.05f, Screen.height * 0.025f);

		// Score attack, store and credits buttons stack below Play. Each is two thirds of Play's
		// height, 2.89 times as wide as tall, with one margin between them.
		float buttonHeight = playRect.height / 1.5f;
		float buttonWidth = 2.89f * buttonHeight;
		float buttonY = playRect.y + playRect.height + margin;
		float buttonX = playRect.x + Screen.width * 0.02f;
		scoreRect = new Rect(buttonX, buttonY, buttonWidth, buttonHeight);
		float storeY = scoreRect.y + scoreRect.height + margin;
		float storeX = scoreRect.x;
		float storeHeight = buttonHeight;
		float storeWidth = buttonWidth;

		storeButtonRect = new Rect(storeX, storeY, storeWidth, storeHeight);

		creditsButtonRect = new Rect(storeX, storeY + storeHeight + margin, storeWidth, storeHeight);

		float gameCenterHeight = Screen.height * 0.13f;
		float gameCenterWidth = gameCenterHeight * 1.06f;
		float gameCenterY = Screen.height - gameCenterHeight - margin;
		// Game center and settings buttons share a bottom-right row; this x leaves room for two
		// buttons and three margins.
		float gameCenterX = Screen.width - (gameCenterWidth * 2) - (margin * 3);
		gameCenterRect = new Rect(gameCenterX, gameCenterY, gameCenterWidth, gameCenterHeight);

		float settingsX = gameCenterX + gameCenterWidth + margin;
		settingsButtonRect = new Rect(settingsX, gameCenterY, gameCenterWidth, gameCenterHeight);

		// A square twice the game center button's height, placed above that button with one margin
		// between.
		float fullVersionSize = gameCenterHeight * 2.0f;
		float fullVersionX = gameCenterX + margin / 2.0f;
		float fullVersionY = gameCenterY - fullVersionSize - margin;
		fullVersionRect = new Rect(fullVersionX, fullVersionY, fullVersionSize, fullVersionSize);

		float appStoreHeight = gameCenterHeight;
		float appStoreWidth = 2.52f * appStoreHeight;

		float appStoreX = fullVersionX;
		// App store button sits one button height plus a margin above the game center row.
		float appStoreY = gameCenterY - gameCenterHeight - margin;
		appStoreRect = new Rect(appStoreX, appStoreY, appStoreWidth, appStoreHeight);

		float settingsScreenHeight = Screen.height;
		// Settings panel fills the height at a 0.7 aspect ratio, 15% in from the left. Toggles are
		// a ninth of the panel height, starting at the panel's horizontal middle.
		float settingsScreenWidth = settingsScreenHeight * 0.7f;
		settingsPanelRect = new Rect(Screen.width * 0.15f, 0, settingsScreenWidth, settingsScreenHeight);
		float toggleButtonHeight = settingsPanelRect.height / 9.0f;
		float toggleButtonWidth = toggleButtonHeight;

		float toggleButtonX = settingsPanelRect.x + settingsPanelRect.width * 0.5f;
		float toggleButtonY = Screen.height * 0.1f;
		musicToggleRect = new Rect(toggleButtonX, toggleButtonY, toggleButtonWidth, toggleButtonHeight);

		float soundToggleY = toggleButtonY + toggleButtonHeight + toggleButtonHeight / 7.0f;
		soundToggleRect = new Rect(musicToggleRect.x, soundToggleY, musicToggleRect.width, musicToggleRect.height);

		// The settings back orb is 1.3 times the toggle size. storeBackRect scales this by 1.3
		// again, to 1.69 times the toggle size.
		backButtonRect = new Rect(settingsPanelRect.x + settingsPanelRect.width / 4.0f, settingsPanelRect.height * 0.8f, musicToggleRect.width * 1.3f, musicToggleRect.height * 1.3f);

		// Credits panel is 1.33 times the height wide and right-aligned, with its back orb at the
		// panel's bottom-left.
		float creditsPanelWidth = Screen.height * 1.33f;
		creditsPanelRect = new Rect(Screen.width - creditsPanelWidth, 0, creditsPanelWidth, Screen.height);
		// Integer division happens before conversion, so 768 / 5 gives 153.
		float creditsBackSize = Screen.height / 5;
		float creditsBackY = Screen.height - creditsBackSize - creditsBackSize / 12.0f;
		creditsBackRect = new Rect(creditsPanelRect.x, creditsBackY, creditsBackSize, creditsBackSize);

		// y is height / 2 - height / 2.2; at 768 that is 384 - 349.09 = 34.9. Height follows width
		// at 0.4912.
		storePanelRect = new Rect(0, (Screen.height / 2 - Screen.height / 2.2f), Screen.width, Screen.width * 0.4912f);

		storeBackRect = new Rect(backButtonRect.width / 2.8f, storePanelRect.y + storePanelRect.height - backButtonRect.height * 1.3f / 1.5f, backButtonRect.width * 1.3f, backButtonRect.height * 1.3f);
		float premiumWidth = Screen.height * 0.45f;
		float premiumHeight = premiumWidth * 0.306f;
		// Premium tab sits at the right, an eighth of its width from the edge, and is raised 17%
		// of its height above the store panel top.
		premiumRect = new Rect(Screen.width - premiumWidth - premiumWidth / 8.0f, storePanelRect.y - premiumHeight * 0.17f, premiumWidth, premiumHeight);

		float balanceWidth = premiumWidth * 0.8f;
		float balanceHeight = premiumHeight * 0.9f;

		// Coin balance label is inset inside the premium tab.
		balanceRect = new Rect(premiumRect.x + premiumRect.width * 0.23f, premiumRect.y + premiumRect.height * 0.25f, balanceWidth, balanceHeight);
		// Used by BackToMainButton, centred at the bottom of the screen.
		float buttonBackWidth = Utilities.largeButton;
		float buttonBackHeight = Utilities.largeButton / 4.0f;
		float buttonBackX = Screen.width / 2 - buttonBackWidth / 2.0f;
		float buttonBackY = Screen.height - buttonBackHeight - Utilities.verySmallMargin;
		backRect = new Rect(buttonBackX, buttonBackY, buttonBackWidth, buttonBackHeight);

		// Banner is 20.078 times as wide as tall, centred, and overlaps the top of the store back
		// button by 15% of its height.
		float messageHeight = Screen.height * 0.05f;
		float messageWidth = messageHeight * 20.078f;
		float messageY = storeBackRect.y - messageHeight * 0.85f;
		float messageX = (Screen.width - messageWidth) / 2.0f;
		messageRect = new Rect(messageX, messageY, messageWidth, messageHeight);

		float levelTitleWidth = Screen.width * 0.7f;
		float levelTitleHeight = levelTitleWidth * 0.228f;
		float levelTitleX = Screen.width - levelTitleWidth;
		levelTitleRect = new Rect(levelTitleX, 0, levelTitleWidth, levelTitleHeight);
		// Integer divisions: at 1024x768, heightLevel and widthLevel are 153 and widthMargin is
		// 31, while heightMargin uses float division and gives 34.13.
		heightLevel = Screen.height / 5;
		widthLevel = heightLevel;
		widthMargin = Screen.width / 33;
		heightMargin = Screen.height / 22.5f;
	}

	/// <summary>
	/// A coroutine so that the store branch can wait a frame. "main" matches no named area, so
	/// movingTarget starts at mainCameraTarget. Opening level select needs a world whose title
	/// equals Director.currentWorld.title, or current stays null.
	/// </summary>
	IEnumerator Start()
	{
		SetCameraPosition("main");
		screen = Screens.Main;
		Director.player.LoadLevelData();
		if (Director.goToLevelSelect)
		{
			screen = Screens.LevelSelect;
			Director.goToLevelSelect = false;
			foreach (World w in Director.worlds)
			{
				if (w.title == Director.currentWorld.title)
				{
					current = w;
					worldNumber = Director.worlds.IndexOf(w) + 1;
				}
			}
			// Moves the target to the world's area and snaps the camera there at once, keeping the
			// camera's own z.
			SetCameraPosition(current.title);
			Vector3 pos = Camera.main.transform.position;
			Vector3 goal = movingTarget.position;
			Camera.main.transform.position = new Vector3(goal.x, goal.y, pos.z);
		}
		else if (Director.goToStore)
		{
			yield return new WaitForEndOfFrame();
			SetupStore();
			screen = Screens.Store;
			Director.goToStore = false;
		}
	}

	/// <summary>
	/// Acts only on world select. Scroll changes move movingTarget, and on iPhone a single-finger
	/// drag changes scrollPosition.
	/// </summary>
	void Update()
	{
		if (screen != Screens.WorldSelect)
		{
			return;
		}

		// move world select targets
		if (oldScrollPosition != scrollPosition)
		{
			// Converts scroll pixels to world units. At 768 height the factor is 768 * 0.000015 =
			// 0.01152, so a 100 px scroll moves the target by -1.152. At 1536 height the factor is
			// 0.004992.
			float adjustScrollSpeed = Screen.height * (Screen.height > 768 ? 0.00000325f : 0.000015f);
			float moveWorldSelectTargetsBy = -(scrollPosition.x - oldScrollPosition.x) * adjustScrollSpeed;
			Vector3 newPosition = movingTarget.position;
			newPosition.x += moveWorldSelectTargetsBy;
			// Lower bound is stopTarget in normal mode and swampCameraTarget in score attack, and
			// the upper bound is always swampCameraTarget, so in score attack the x is pinned to
			// the swamp target.
			Transform roof = (Director.mode == Director.Modes.ScoreAttack) ? swampCameraTarget : stopTarget;
			if (newPosition.x < roof.position.x) newPosition.x = roof.position.x;
			if (newPosition.x > swampCameraTarget.position.x) newPosition.x = swampCameraTarget.position.x;
			movingTarget.position = newPosition;
			// Storing the position means the next frame applies only the new change.
			oldScrollPosition = scrollPosition;
		}

		// handle touches
		if (Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}

		if (Input.touchCount != 1)
		{
			return;
		}
		Touch touch = Input.touches[0];
		switch (touch.phase)
		{
		case TouchPhase.Began:
			dragging = false;
			break;
		case TouchPhase.Moved:
			dragging = true;
			scrollPosition.x -= touch.deltaPosition.x;
			break;
		}
	}

	/// <summary>
	/// Assigns the skin on every call. The Loading screen bypasses Menu entirely.
	/// </summary>
	void OnGUI()
	{
		GUI.skin = guiSkin;
		if (screen == Screens.Loading)
		{
			Loading();
		}
		else
		{
			Menu();
		}
	}

	void Menu()
	{
		switch (screen)
		{
		case Screens.Main:
			TitleScreen();
			break;
		case Screens.WorldSelect:
			WorldSelect();
			break;
		case Screens.LevelSelect:
			LevelSelect();
			break;
		case Screens.Store:
			Store();
			break;
		case Screens.Achievements:
			Achievements();
			break;
		case Screens.Settings:
			Settings();
			break;
		case Screens.Credits:
			Credits();
			break;
		default:
			TitleScreen();
			break;
		}
	}

	/// <summary>
	/// Called right after TitleScreen sets the target to the swamp, so normal mode ends with the
	/// target at leftCameraEdge.
	/// </summary>
	void StartWorldSelect()
	{
		Vector3 pos = movingTarget.position;
		pos.x = leftCameraEdge;
		movingTarget.position = pos;
	}

	void WorldSelect()
	{
		PlayerManager player = Director.player;
		BackButton(Screens.Main);
		if (Director.mode == Director.Modes.ScoreAttack)
		{
			GUI.DrawTexture(levelTitleRect, scoreTitle);
		}
		else
		{
			GUI.DrawTexture(levelTitleRect, arcadeTitle);
		}
		// Margin uses integer division of the height by 24.
		worldWidth = Screen.height * 0.63f;
		float worldMargin = Screen.height / 24;
		if (Director.mode == Director.Modes.ScoreAttack)
		{
			int numberWorldsWithScore = 0;
			foreach (World w in Director.worlds)
			{
				if (w.hasScoreAttack)
				{
					numberWorldsWithScore ++;
				}
			}
			// One slot per world (plus one more in normal mode), plus an extra world width. With 3
			// worlds in normal mode at 768 height: (483.84 + 32) * 4 + 483.84 = 2547.2.
			viewRectWidth = (worldWidth + worldMargin) * numberWorldsWithScore + worldWidth;
		}
		else
		{
			viewRectWidth = (worldWidth + worldMargin) * (Director.worlds.Count + 1) + worldWidth;
		}
		scrollRect = new Rect(0, Screen.height * 0.33f, Screen.width, Screen.height * 0.66f);
		viewRect = new Rect(0, 0, viewRectWidth, scrollRect.height * 0.93f);
		// On iPhone, empty GUIStyles draw no scrollbars, and Update's touch handling drives
		// scrollPosition instead.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			scrollPosition = GUI.BeginScrollView(scrollRect, scrollPosition, viewRect, new GUIStyle(), new GUIStyle());
		}
		else
		{
			scrollPosition = GUI.BeginScrollView(scrollRect, scrollPosition, viewRect, false, false);
		}
		for (int i = 0; i < Director.worlds.Count; i++)
		{
			World w = Director.worlds[i];
			// Locked means fewer stars collected than the world's minimum. Score attack always
			// shows scoreIcon, but a locked world still ignores clicks.
			bool locked = player.starsCollected < w.minStarsNeeded;
			Texture2D icon = locked ? w.lockedIcon : w.icon;
			if (Director.mode == Director.Modes.ScoreAttack)
			{
				icon = w.scoreIcon;
			}
			if (Director.mode == Director.Modes.ScoreAttack && !w.hasScoreAttack)
			{
				continue;
			}
			// x = (1 + i) * 0.75w + i * w, giving a 0.75w lead and gap. With w = 483.84, i = 0
			// lands at 362.88 and i = 1 at 1209.6. Skipped worlds still count in i, so score
			// attack leaves their slots empty.
			float worldX = (1 + i) * (worldWidth * 0.75f) + worldWidth * i;
			Rect worldRect = new Rect(worldX, 0, worldWidth, worldWidth);
			// Worlds the player has no entry for show zero stars.
			int worldStars = (player.worlds.ContainsKey(w.title)) ? player.worlds[w.title] : 0;
			// GUI.Button runs before the dragging check, so the button still draws while a drag is
			// active.
			if (GUI.Button(worldRect, icon, GUI.skin.label) && !dragging)
            {
                if (!locked)
                {
					current = w;
					Director.currentWorld = w;
					PlaySound("select");
					worldNumber = i + 1;
					if (Director.mode == Director.Modes.ScoreAttack)
					{
						Director.currentLevel = "1-1_intro";
						Director.levelNumber = worldNumber * 100 + 1;
						Director.FormatLevelNumber();
						StartCoroutine(StartLoad());
					}
					else
					{
						screen = Screens.LevelSelect;
						SetCameraPosition(Director.currentWorld.title);
					}
		        }
			}
			// Locked worlds show the stars still needed as two digits: 30 needed with 7 collected
			// shows "23", and 5 shows "05".
			if (Director.mode == Director.Modes.Normal && locked)
			{
				float starsWidth = worldRect.width * 0.25f;
				float starsX = worldRect.x + worldRect.width * 0.485f;
				float starsY = worldRect.y + worldRect.height * 0.27f;
				if (Director.highRes)
				{
					SetFont("large", Color.black);
				}
				else if (Screen.height < 600)
				{
					SetFont("3gs", Color.black);
				}
				else
				{
					SetFont("small", Color.black);
				}
				Rect starsRect = new Rect(starsX, starsY, starsWidth, starsWidth * 2.0f);
				int starsNeeded = w.minStarsNeeded - player.starsCollected;
				GUI.Label(starsRect, starsNeeded.ToString("D2"));
			}
			// Unlocked worlds show stars earned out of 45, for example "07/45".
			if (Director.mode == Director.Modes.Normal && !locked)
			{
				float starsWidth = worldRect.width * 0.25f;
				float starsX = worldRect.x + worldRect.width * 0.15f;
				float starsY = worldRect.y + worldRect.height * 0.77f;
				if (Director.highRes)
				{
					starsX = worldRect.x + worldRect.width * 0.16f;
					starsY = worldRect.y + worldRect.height * 0.75f;
					SetFont("large", Color.white);
				}
				else if (Screen.height < 600)
				{
					SetFont("3gs", Color.white);
				}
				else
				{
					SetFont("small", Color.white);
				}
				Rect starsRect = new Rect(starsX, starsY, starsWidth, starsWidth * 2.0f);
				GUI.Label(starsRect, worldStars.ToString("D2") + "/45");
			}
			else if (Director.mode == Director.Modes.ScoreAttack)
			{
				float pointsWidth = worldRect.width * 0.33f;
				float pointsX = worldRect.x + worldRect.width * 0.42f;
				float pointsY = worldRect.y + worldRect.height * 0.2f;
				Rect pointsRect = new Rect(pointsX, pointsY, pointsWidth, pointsWidth * 2.0f);
				if (Director.highRes)
				{
					SetFont("large", Color.white);
				}
				else if (Screen.height < 600)
				{
					SetFont("3gs", Color.white);
				}
				else
				{
					SetFont("small", Color.white);
				}
				if (w.hasScoreAttack)
				GUI.Label(pointsRect, player.scoreAttackRecords[w.title].ToString());
			}
		}
		GUI.EndScrollView();
	}

	/// <summary>
	/// Draws the chosen world's levels as a grid of orbs. The orb picks the look and lock state,
	/// labels are drawn relative to each orb, and a click on an unlocked orb sets Director's level
	/// fields and starts loading.
	/// </summary>
	void LevelSelect()
	{
		PlayerManager player = Director.player;
		BackButton(Screens.WorldSelect);
		GUI.DrawTexture(levelTitleRect, arcadeTitle);
		if (Screen.height < 600)
		{
			SetFont("very small", Color.black);
		}
		else
		{
			SetFont("large", Color.black);
		}
		bool fullVersionTaken = false;
		bool nextTaken = false;
		int currentRow = 1;
		for (int i = 0; i < current.levelNames.Length; i++)
		{
			int levelNumber = i + 1;
			// Required stars grow with index and row: minStarsNeeded + i + (row * row - 1) -
			// collected. With minimum 0 and 4 collected, i = 2 in row 1 gives -2 (unlocked); i = 5
			// in row 2 gives 0 + 5 + 3 - 4 = 4 (locked).
			int starsLeft = current.minStarsNeeded + (i * 1) + (currentRow * currentRow - 1) * 1 - player.starsCollected;
			// Levels the player has no record for get an empty name before the star lookups.
			string levelName = player.levels.ContainsKey(current.levelNames[i]) ? current.levelNames[i] : string.Empty;
			bool locked = starsLeft > 0;
			bool completed = player.HasStar(levelName, 1) && player.HasStar(levelName, 2) && player.HasStar(levelName, 3);
			float levelX = widthMargin * 2.5f;
			// Shares the leftover width equally: at 1024x768, levelX is 77.5 and spacing is (1024
			// - 155 - 765) / 5 = 20.8.
			float levelXSpacing = (Screen.width - levelX * 2 - maxLevelsPerRow * widthLevel) / maxLevelsPerRow;
            // The column is the index minus the levels in earlier rows, so i = 6 in row 2 is
            // column 1.
            float levelXPos = levelX + (i - (maxLevelsPerRow * (currentRow - 1))) * (levelXSpacing + widthLevel);
            // Rows start seven height margins down and are 1.1 orb heights apart.
            float levelYPos = heightMargin * 7 + (currentRow - 1) * (heightLevel * 1.1f);
            Rect levelRect = new Rect(levelXPos, levelYPos, widthLevel, heightLevel);
            Texture2D orb= current.levelOrb;
            bool fullBuy = false;
			// Checked in order: "soon" entries always lock. The first "full" entry reached while
			// unlocked shows the full version orb, and fullVersionTaken then locks every later
			// level. The first other locked level gets the next-locked orb with a star count,
			// later locked ones a plain locked orb, and three-star levels the complete orb.
			if (current.levelNames[i] == "soon")
			{
				orb = current.comingSoon;
				locked = true;
			}
			else if (current.levelNames[i] == "full" && !fullVersionTaken && !locked)
			{
				orb = current.fullVersion;
				fullBuy = true;
				fullVersionTaken = true;
				locked = true;
			}
			else if (locked && !nextTaken && !fullVersionTaken)
			{
				orb = current.levelNextLocked;
				nextTaken = true;
			}
			else if (locked || fullVersionTaken)
			{
				locked = true;
				orb = current.levelLocked;
			}
			else if (completed)
			{
				orb = current.levelCompleteOrb;
			}
			if (GUI.Button(levelRect, orb, GUI.skin.label))
			{
				if (!locked)
				{
					Director.currentLevel = current.levelNames[i];
					Director.levelNumber = worldNumber * 100 + levelNumber;
					Director.FormatLevelNumber();
					StartCoroutine(StartLoad());
				}
				if (fullBuy)
				{
				}
			}
			// Rects inside the group are relative to the orb's top-left corner.
			GUI.BeginGroup(levelRect);
			if (!locked && !fullVersionTaken)
			{
				Rect levelNumberRect = new Rect(levelRect.width * 0.43f, levelRect.height / 5.0f, levelRect.width, levelRect.height);
				// Two-digit numbers shift left by 5% of the orb width to stay centred.
				if (levelNumber >= 10)
				{
					levelNumberRect.x -= levelRect.width * 0.05f;
				}
				// Screens under 640 px shift the number up by half and slightly left.
				if (Screen.height < 640)
				{
					levelNumberRect.x *= 0.995f;
					levelNumberRect.y *= 0.5f;
				}
				GUI.Label(levelNumberRect, levelNumber.ToString());
				// Incomplete levels show each earned star; the middle star is larger and sits
				// higher.
				if (!completed)
				{
					float starWidth = levelRect.width / 6.0f;
					float starBigWidth = levelRect.width / 5.0f;
					float star1X = levelRect.width * 0.2f;
					float star1Y = levelRect.height * 0.68f;
					Rect star1Rect = new Rect(star1X, star1Y, starWidth, starWidth);
					float star2X = levelRect.width * 0.38f;
					float star2Y = levelRect.height * 0.64f;
					Rect star2Rect = new Rect(star2X, star2Y, starBigWidth, starBigWidth);
					float star3X = levelRect.width * 0.61f;
					float star3Y = star1Y;
					Rect star3Rect = new Rect(star3X, star3Y, starWidth, starWidth);
					if (player.HasStar(levelName, 1))
					{
						GUI.DrawTexture(star1Rect, star1);
					}
					if (player.HasStar(levelName, 2))
					{
						GUI.DrawTexture(star2Rect, star2);
					}
					if (player.HasStar(levelName, 3))
					{
						GUI.DrawTexture(star3Rect, star3);
					}
				}
			}
			// Only the next-locked orb shows how many more stars it needs.
			if (orb == current.levelNextLocked)
			{
				float xMod = Director.highRes ? 0.01f : 0;
				float yMod = 0;
				if (Screen.height < 640)
				{
					yMod = -0.02f;
					xMod = -0.01f;
				}
				Rect starsLeftRect = new Rect(levelRect.width * (0.45f + xMod), levelRect.height * (0.38f + yMod), levelRect.width, levelRect.height);
				GUI.Label(starsLeftRect, starsLeft.ToString());
			}
			GUI.EndGroup();
			// A new row starts after every maxLevelsPerRow levels: i = 4 gives 5 / 5 = 1 and moves
			// on to row 2.
			if ((i + 1) / maxLevelsPerRow >= currentRow)
			{
				currentRow++;
			}
		}
		// SetFont changes the shared skin's label colour, so it is reset to white for later
		// drawing.
		GUI.skin.label.normal.textColor = Color.white;
	}

	/// <summary>
	/// Returns to Main and resets the camera target, without DoBack's sound or scroll reset.
	/// </summary>
	void BackToMainButton()
	{
		if (GUI.Button(backRect, "Back"))
		{
			screen = Screens.Main;
			movingTarget.position = mainCameraTarget.position;
		}
	}

	/// <summary>
	/// A square back icon in the top-left corner, a quarter of the screen height on each side.
	/// </summary>
	void BackButton(Screens goToScreen)
	{
		Rect backButtonRect = new Rect(0, 0, Screen.height / 4f, Screen.height / 4f);
		if (GUI.Button(backButtonRect, backButtonIcon, GUI.skin.label))
		{
			DoBack(goToScreen);
		}
	}

	/// <summary>
	/// Switches screens and plays the back sound. Only a return to Main also recentres the camera
	/// target and clears the world-select scroll.
	/// </summary>
	void DoBack(Screens goToScreen)
	{
		screen = goToScreen;
		if (screen == Screens.Main)
		{
			movingTarget.position = mainCameraTarget.position;
			scrollPosition = new Vector2(0, 0);
		}
		PlaySound("back");
	}

	/// <summary>
	/// Needs an object named "Audio" with a SoundManager. Dictionary.Add throws if two sounds share
	/// a transform name.
	/// </summary>
	void SetSounds()
	{
		Transform audioManager = GameObject.Find("Audio").transform;
		SoundManager manager = Utilities.GetComponent<SoundManager>(audioManager);
		foreach (PlaySound sound in manager.sounds)
		{
			sounds.Add(sound.transform.name, sound);
		}
	}
	
	/// <summary>
	/// Mutes every object with the given tag when `on` is false, and unmutes it when true.
	/// </summary>
	void ToggleSounds(bool on, string tag)
	{
		GameObject[] audios = GameObject.FindGameObjectsWithTag(tag);
		foreach (GameObject go in audios)
		{
			go.audio.mute = !on;
		}
	}
	
	void PlaySound(string name)
	{
		sounds[name].PlayDefaultSound();
	}

	void StopSound(string name)
	{
		sounds[name].StopDefaultSound();
	}

	/// <summary>
	/// Shows the loading plane now, and switches to the Loading screen only after the current frame
	/// has finished.
	/// </summary>
	IEnumerator StartLoad()
	{
		SetLoadingPlane();
		yield return new WaitForEndOfFrame();
		screen = Screens.Loading;
	}

	/// <summary>
	/// Centres a "Loading..." label with flexible space on both axes. On each call while
	/// Director.loading is false, it asks Director to start score attack at 1 or to load the
	/// current level.
	/// </summary>
	void Loading()
	{
		GUILayout.BeginHorizontal(GUILayout.Width(Screen.width));
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical(GUILayout.Height(Screen.height));
		GUILayout.FlexibleSpace();
		GUILayout.Label("Loading...");
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		if (!Director.loading) {
			if (Director.mode == Director.Modes.ScoreAttack)
			{
				Director.StartScoreAttack(1);
			}
			else
			{
				Director.LoadLevel(Director.currentLevel);
			}
		}
	}

	/// <summary>
	/// Picks a font index: "small" uses 0, or 1 when highRes; "very small" uses 3; "3gs" uses 4;
	/// any other size uses 1, or 2 when highRes. fonts therefore needs at least five entries. The
	/// colour and font are written to the shared skin and stay until changed.
	/// </summary>
	void SetFont(string size, Color colour)
	{
		GUI.skin.label.normal.textColor = colour;
		int tick = 0;
		if (Director.highRes)
		{
			tick ++;
			Debug.Log("using large font");
		}
		if (size == "small")
		{
			GUI.skin.font = fonts[0 + tick];
		}
		else if (size == "very small")
		{
			GUI.skin.font = fonts[3];
		}
		else if (size == "3gs")
		{
			GUI.skin.font = fonts[4];
		}
		else
		{
			GUI.skin.font = fonts[1 + tick];
		}
	}

	/// <summary>
	/// Does nothing without a plane. Otherwise it places the plane at the camera's x and y with z
	/// one unit less, and activates it and its children.
	/// </summary>
	void SetLoadingPlane()
	{
		if (loadingPlane == null)
		{
			return;
		}
		Vector3 cameraPos = Camera.main.transform.position;
		loadingPlane.transform.position = new Vector3(cameraPos.x, cameraPos.y, cameraPos.z - 1);
		loadingPlane.SetActiveRecursively(true);
	}

	/// <summary>
	/// Only "Swamp" and "Desert" have their own targets; any other area name, including "main",
	/// uses mainCameraTarget.
	/// </summary>
	void SetCameraPosition(string area)
	{
		switch (area)
		{
		case "Swamp":
			movingTarget.position = swampCameraTarget.position;
			break;
		case "Desert":
			movingTarget.position = desertCameraTarget.position;
			break;
		default:
			movingTarget.position = mainCameraTarget.position;
			break;
		}
	}

	/// <summary>
	/// Each toggle's texture follows the current Director flag, and a click asks Director to flip
	/// that audio group.
	/// </summary>
	void Settings()
	{
		GUI.DrawTexture(settingsPanelRect, settingsPanel);
		if (GUI.Button(musicToggleRect, Director.musicOn ? musicToggleButton : musicToggleOffButton, GUI.skin.label))
		{
			Director.ToggleAudio("Music", !Director.musicOn);
			PlaySound("select");
		}
		if (GUI.Button(soundToggleRect, Director.soundOn ? soundToggleButton : soundToggleOffButton, GUI.skin.label))
		{
			Director.ToggleAudio("SFX", !Director.soundOn);
			PlaySound("select");
		}
		if (GUI.Button(backButtonRect, backButtonOrb, GUI.skin.label))
		{
			DoBack(Screens.Main);
		}
	}

	/// <summary>
	/// Draws the regular or premium panel, then the parts shared by both: the premium tab (paid
	/// build only), the coin balance, the message banner and the back orb.
	/// </summary>
	void Store()
	{
		if (inPremium)
		{
			Premium();
		}
		else
		{
			RegularStore();
		}

		if (!Director.freeVersion && GUI.Button(premiumRect, premiumButton, GUI.skin.label))
		{
			inPremium = true;
		}
		if (Screen.height < 600)
		{
			SetFont("3gs", Color.white);
		}
		else
		{
			SetFont("large", Color.white);
		}
		GUI.Label(balanceRect, Director.player.coins.ToString());
		if (currentMessage != null)
		{
			// The shortfall banner acts as a link to the premium panel in the paid build; other
			// banners are only drawn.
			if (currentMessage == regularMessages[4] && !Director.freeVersion)
			{
				if (GUI.Button(messageRect, currentMessage, GUI.skin.label))
				{
					inPremium = true;
				}
			}
			else
			{
				GUI.DrawTexture(messageRect, currentMessage);
			}
		}	
		if (GUI.Button(storeBackRect, backButtonOrb, GUI.skin.label))
		{
			// From premium, back returns to the regular store with message 5; from the regular
			// store, it returns to Main.
			if (inPremium)
			{
				inPremium = false;
				currentMessage = regularMessages[5];
			}
			else
			{
				DoBack(Screens.Main);
			}
		}
	}

	/// <summary>
	/// Draws one button per priced power-up in rows of three. A click deducts coins if the player
	/// has enough, records the purchase and updates the banner.
	/// </summary>
	void RegularStore()
	{
		GUI.DrawTexture(storePanelRect, storePanel);
		int y = 1;
		int numberPerRow = 3;
		int index = 0;
		float powerWidth = Screen.width / 4f;
		float powerHeight = powerWidth / 2;
		float powerMargin = powerWidth * 0.33f;

		// Centres the row: at 1024 width, a button is 256 wide with an 84.48 gap, so x = (1024 -
		// 768 - 168.96) / 2 = 43.52.
		float powerX = (Screen.width - numberPerRow * powerWidth - (numberPerRow - 1) * powerMargin) / 2.0f;
		float powerY = storePanelRect.y + powerHeight;
		foreach (KeyValuePair<PlayerManager.PowerUp, int> pair in powerUps)
		{
			// The column is the index minus three per earlier row; rows are one button height
			// apart.
			float xPos = powerX + (index - ((y - 1) * numberPerRow)) * (powerWidth + powerMargin);
			float yPos = powerY + (y - 1) * (powerHeight);
			Rect powerRect = new Rect(xPos, yPos, powerWidth, powerHeight);
			Rect costRect = new Rect(powerRect.x + powerRect.width * 0.55f, powerRect.y + powerRect.height * 0.55f, powerRect.width / 2, powerRect.height / 3);
			if (Director.highRes)
			{
				costRect.y += powerRect.height * 0.05f;
			}
			string analyticPurchased = Utilities.GetTitle(pair.Key);
			string amount = pair.Value.ToString();
			SetIcons(pair.Key);
			if (pair.Value <= 0)
			{
			}
			else
			{
				if (GUI.Button(powerRect, currentPowerUp, GUI.skin.label))
				{
					bool canGiveItem = true;
					// The helmet is not given if the helmet object already has it. If the player
					// owns one the object lacks, it is re-equipped for free and no coins are
					// taken.
					if (pair.Key == PlayerManager.PowerUp.Viking && viking.hasHelmet)
					{
						// already has helmet
						canGiveItem = false;
					}
					if (canGiveItem && pair.Key == PlayerManager.PowerUp.Viking && Director.player.HasVikingHelmet() && !viking.hasHelmet)
					{
						canGiveItem = false;
						viking.GotHelmet();
					}
					// Coins are taken only when the balance covers the price and the item can be
					// given. The purchase is then recorded, the count persisted through
					// SetRegularMessage, and an achievement awarded.
					if (Director.player.coins >= pair.Value && canGiveItem)
					{
						Director.player.coins -= pair.Value;
						Director.analytics.RecordEvent("Purchased_" + analyticPurchased);
						SetRegularMessage(pair.Key);
						Director.achievements.AwardAchievement("frocket_thank_you_come_again");
					}
					else if (canGiveItem)
					{
						currentMessage = regularMessages[4];
					}
				}
				if (Director.highRes)
				{
					SetFont("small", amountColour);
				}
				else if (Screen.height < 600)
				{
					SetFont("3gs", amountColour);
				}
				else
				{
					SetFont("very small", amountColour);
				}
				// The price label is hidden for the helmet once the player owns it.
				if (pair.Key != PlayerManager.PowerUp.Viking)
				{
					GUI.Label(costRect, amount);
				}
				else if (!Director.player.HasVikingHelmet())
				{
					GUI.Label(costRect, amount);
				}
				// The row advances after every third drawn button, using the same arithmetic as
				// LevelSelect.
				if ((index + 1) / numberPerRow >= y)
				{
					y++;
				}
				index++;
			}
		}
	}
	
	/// <summary>
	/// Five bundle buttons in one centred row. Each is 14% of the screen width with a gap of a
	/// quarter of that, so the row spans 0.84 of the width and starts at 0.08.
	/// </summary>
	void Premium()
	{
		GUI.DrawTexture(storePanelRect, premiumPanel);
		float bundleWidth = Screen.width * 0.14f;
		float bundleHeight = bundleWidth * 1.6f;
		float bundleMargin = bundleWidth * 0.25f;
		float bundleX = (Screen.width - bundleWidth * 5 - bundleMargin * 4) / 2.0f;
		float bundleY = storePanelRect.y + bundleHeight * 0.6f;
		for (int i = 0; i < 5; i++)
		{
			Rect bundleRect = new Rect(bundleX + i * (bundleWidth + bundleMargin), bundleY, bundleWidth, bundleHeight);
			Texture2D bundleIcon = GetBundleIcon(i);
			if (GUI.Button(bundleRect, bundleIcon, GUI.skin.label))
			{
			}
			string amount = "0.99 USD";
			float amountWidth = bundleWidth * 0.9f;
			float amountHeight = bundleHeight * 0.2f;
			float amountX = bundleRect.x + bundleWidth * 0.14f;
			float amountY = bundleRect.y + bundleRect.height - amountHeight;
			if (Director.highRes)
			{
				amountY += amountHeight * 0.2f;
				amountX += bundleWidth * 0.07f;
			}
			Rect amountRect = new Rect(amountX, amountY, amountWidth, amountHeight);
			if (Director.highRes)
			{
				SetFont("small", amountColour);
			}
			else if (Screen.height < 600)
			{
				SetFont("3gs", amountColour);
			}
			else
			{
				SetFont("very small", amountColour);
			}
			GUI.Label(amountRect, amount);
		}
	}

	void PremiumTransactionResult()
	{
	}

	/// <summary>
	/// Resets the banner and rebuilds the price table in coins each time the store opens.
	/// </summary>
	void SetupStore()
	{
		currentMessage = regularMessages[5];
		powerUps = new Dictionary<PlayerManager.PowerUp, int>();
		powerUps.Add(PlayerManager.PowerUp.ShowTrajectory, 150);
		powerUps.Add(PlayerManager.PowerUp.Slow, 200);
		powerUps.Add(PlayerManager.PowerUp.SecondLife, 400);
		powerUps.Add(PlayerManager.PowerUp.FreezeStars, 750);
		powerUps.Add(PlayerManager.PowerUp.Viking, 1500); // 1500
	}

	/// <summary>
	/// Increments the owned count for the bought power-up, persists it to PlayerPrefs under
	/// "PowerUp.&lt;name&gt;", and picks that power-up's banner. Director.player.powerUps must
	/// already contain the key.
	/// </summary>
	void SetRegularMessage(PlayerManager.PowerUp powerUp)
	{
		switch (powerUp)
		{
		case PlayerManager.PowerUp.ShowTrajectory:
			currentMessage = regularMessages[0];
			Director.player.powerUps[powerUp]++;
			PlayerPrefs.SetInt("PowerUp.ShowTrajectory", Director.player.powerUps[powerUp]);
			break;
		case PlayerManager.PowerUp.FreezeStars:
			currentMessage = regularMessages[1];
			Director.player.powerUps[powerUp]++;
			PlayerPrefs.SetInt("PowerUp.FreezeStars", Director.player.powerUps[powerUp]);
			break;
		case PlayerManager.PowerUp.Slow:
			Director.player.powerUps[powerUp]++;
			PlayerPrefs.SetInt("PowerUp.Slow", Director.player.powerUps[powerUp]);
			currentMessage = regularMessages[2];
			break;
		case PlayerManager.PowerUp.SecondLife:
			Director.player.powerUps[powerUp]++;
			PlayerPrefs.SetInt("PowerUp.SecondLife", Director.player.powerUps[powerUp]);
			currentMessage = regularMessages[3];
			break;
		case PlayerManager.PowerUp.Viking:
			Director.player.powerUps[powerUp]++;
			PlayerPrefs.SetInt("PowerUp.Viking", Director.player.powerUps[powerUp]);
			currentMessage = regularMessages[6];
			break;
		default:
			currentMessage = regularMessages[5];
			break;
		}
	}

	/// <summary>
	/// Sets currentPowerUp for the button about to be drawn; the helmet icon changes once it is
	/// owned. A power-up not listed here leaves the previous texture in place.
	/// </summary>
	void SetIcons(PlayerManager.PowerUp powerUp)
	{
		switch (powerUp)
		{
		case PlayerManager.PowerUp.Slow:
			DoSetIcons(slowTimeIcon);
			break;
		case PlayerManager.PowerUp.FreezeStars:
			DoSetIcons(freezeStarsIcon);
			break;
		case PlayerManager.PowerUp.SecondLife:
			DoSetIcons(secondLifeIcon);
			break;
		case PlayerManager.PowerUp.ShowTrajectory:
			DoSetIcons(showTrajectoryIcon);
			break;
		case PlayerManager.PowerUp.Viking:
			if (Director.player.HasVikingHelmet())
			{
				DoSetIcons(vikingHelmetBought);
			}
			else
			{
				DoSetIcons(vikingHelmet);
			}
			break;
		}
	}

	void DoSetIcons(Texture2D icon)
	{
		currentPowerUp = icon;
	}

	/// <summary>
	/// Maps 0 to 4 to bundle textures from smallest to largest; any other index returns null.
	/// </summary>
	Texture2D GetBundleIcon(int index)
	{
		switch (index)
		{
		case 0:
			return verySmallBundle;
		case 1:
			return smallBundle;
		case 2:
			return mediumBundle;
		case 3:
			return largeBundle;
		case 4:
			return extraLargeBundle;
		default:
			return null;
		}
	}

	void TitleScreen()
	{
		GUI.DrawTexture(logoRect, logo); // game logo
		GUI.DrawTexture(privazaRect, privazaLogo);
		GUI.DrawTexture(copyrightRect, copyright);
		if (GUI.Button(playRect, playButton, GUI.skin.label))
		{
			screen = Screens.WorldSelect;
			movingTarget.position = swampCameraTarget.position;
			// This replaces the swamp position just assigned, so normal mode starts at
			// leftCameraEdge. Score attack below keeps the swamp position.
			StartWorldSelect();
			Director.mode = Director.Modes.Normal;
			PlaySound("select");
		}
		// In the free version, the app store and score attack buttons are drawn disabled until
		// GUI.enabled is restored below.
		if (Director.freeVersion)
		{
			GUI.enabled = false;
		}
		// Only in the web player, and the link opens only when reachable over a local network.
		if (Application.isWebPlayer && GUI.Button(appStoreRect, appStore, GUI.skin.label))
		{
			string url = "http://ad.apsalar.com/api/v1/ad?ca=Kongregate&an=Kongregate&a=YOUR_APSALAR_ACCOUNT&i=com.example.app&p=iOS&s=YOUR_APP_NAME&pl=Kongregate&h=YOUR_APSALAR_HASH";
			if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				Application.OpenURL(url);
			}
		}
		if (GUI.Button(scoreRect, scoreAttackButton, GUI.skin.label))
		{
			screen = Screens.WorldSelect;
			movingTarget.position = swampCameraTarget.position;
			Director.mode = Director.Modes.ScoreAttack;
			PlaySound("select");
		}
		GUI.enabled = true;
		if (GUI.Button(storeButtonRect, storeButton, GUI.skin.label))
		{
			screen = Screens.Store;
			SetupStore();
			PlaySound("select");
			Director.analytics.RecordEvent("Opened the store");
		}
		if (GUI.Button(creditsButtonRect, creditsButton, GUI.skin.label))
		{
			screen = Screens.Credits;
			Director.achievements.AwardAchievement("frocket_street_cred");
			PlaySound("select");
		}
		// The achievements button exists only on the iPhone player.
		if (Application.platform == RuntimePlatform.IPhonePlayer && GUI.Button(gameCenterRect, gameCenterButton, GUI.skin.label))
		{
			screen = Screens.Achievements;
			PlaySound("select");
		}
		if (GUI.Button(settingsButtonRect, settingsButton, GUI.skin.label))
		{
			screen = Screens.Settings;
			PlaySound("select");
		}
	}
}
