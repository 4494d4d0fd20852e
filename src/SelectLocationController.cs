/*
 * Builds the scrolling world map. Four world backgrounds are stacked bottom to top, each with
 * level icons read from a per-world text asset, plus clouds over worlds beyond the player's
 * progress and a fixed top bar of buttons. The constructor wires the per-frame callbacks and
 * shared controllers, then Create lays out the map. Within it, CreateLevels walks every level in
 * order and uses the shared locked, foundHighestLevel and levelCount fields to unlock levels up to
 * the first one without stars. That level's button is kept so OpenNextLevel, after optional ads
 * and a rate prompt, can click it and show its info popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Scene controller for the map; each constructed instance stores itself in the static instance
/// field, so that field refers to the most recently built map.
/// </summary>
public class SelectLocationController {
	/* global pointers */
	public static SelectLocationController instance;
	
	/* sub menues */
    private GUIObject toAnimateSelection;
    private bool isAnimateSelectionUp;

    /// <summary>
    /// Bobbing marker above the first level without stars; FixedUpdate moves and squashes it
    /// relative to arrowStartPosition and arrowStartSize.
    /// </summary>
    private GUIObject arrow;
    private Vector2 arrowStartPosition;
    private Vector2 arrowStartSize;

    /// <summary>
    /// Button of the first level without stars, clicked once by OpenNextLevel and then cleared.
    /// </summary>
    private GUIButton openNextLevelButton;
    /// <summary>
    /// Position of that level's icon, used for the arrow and the starting camera height; it is set
    /// only when the unlock cheat is off.
    /// </summary>
    private Vector2 highestLevelPos;
    private GUIObject highestLevelIcon;
    /// <summary>
    /// Every world with a higher index than this is covered in clouds.
    /// </summary>
    private int highestUnlockedWorld;
    /// <summary>
    /// These three fields carry progress across the CreateLevels calls for all worlds: once locked
    /// turns true, every later level in any world is drawn locked, and levelCount counts levels
    /// over all worlds in order.
    /// </summary>
    private bool foundHighestLevel = false;
    private bool locked = false;
    private int levelCount = 0;

    /// <summary>
    /// Static, so it outlives the map that set it; Settings.nextLevel and CreateLevels raise it,
    /// and OpenNextLevel lowers it so the automatic popup opens once per raise.
    /// </summary>
    public static bool openNextLevel = true;

    /// <summary>
    /// Three quarters of the first background's width, given to the camera as its width.
    /// </summary>
    private float backgroundSizeX;
    /// <summary>
    /// Sum of all background heights plus a 10-meter band at the top.
    /// </summary>
    private float mapHeight;

    /// <summary>
    /// Nulled by Destroy, which makes UpdateBank do nothing and lets the next CreateInterface build
    /// the Facebook button again.
    /// </summary>
    private GUIText moneyText;
    private GUIText inviteText;
    private GUIButton facebookButton;

    //constructor and instanciate
    public SelectLocationController() {
		//pointers
		instance = this;
		
		//initialize controllers
		UpdateController.toUpdate = Update;
		// The Update and FixedUpdate methods below run only through these callbacks; the
		// controllers set up next are created before Create lays out the map's GUI objects.
		UpdateController.toFixedUpdate = FixedUpdate;
		
		//initialize update loop logic
		Settings.scene = Settings.Scene.Menu;
		
		//load animations
		AnimationBox.LoadAnimations();
		
			//initialize animation generation (it can't run async)
		AnimationController.Create();
		
			//initialize strings of images async
			new GamePullController();
			
		//initialize static objects
		new GUIController();
				
		//initialize non-static objects
		Create();
	}

    /// <summary>
    /// Icon positions for one world, relative to the bottom edge of its background, with x measured
    /// from the map center. The same path repeats in every world: entry i is level i of that world,
    /// so the levels-per-world count must not exceed these 25 entries.
    /// </summary>
    private Vector2[] levelIconOffsets = new Vector2[] { new Vector2(3f, 4.14f), new Vector2(4.9f, 6.34f), new Vector2(4.2f, 9.24f),
                                                        new Vector2(1f, 10.64f), new Vector2(-2.8f, 11.04f), new Vector2(-6.5f, 11.44f), 
                                                        new Vector2(-9f, 13.54f), new Vector2(-8.9f, 16.94f), new Vector2(-5.9f, 18.44f), 
                                                        new Vector2(-2f, 17.94f), new Vector2(2f, 17.24f), new Vector2(6f, 16.84f), 
                                                        new Vector2(8.9f, 18.94f), new Vector2(8.8f, 22.64f), new Vector2(5.8f, 24.84f), 
                                                        new Vector2(2f, 26f), new Vector2(-1.7f, 26.84f), new Vector2(-5.1f, 27.94f),
                                                        new Vector2(-7.15f, 30.64f), new Vector2(-4.8f, 32.94f), new Vector2(-0.7f, 32.64f),
                                                        new Vector2(3.5f, 32.24f), new Vector2(4.5f, 34.64f), new Vector2(1.4f, 36.24f),
                                                        new Vector2(-0.8f, 38.64f)};

    /// <summary>
    /// Draws one level icon and returns its button, or null for a locked level, which gets only an
    /// image with no click handler. The label is the 1-based overall level number: with 25 levels
    /// per world, world 1 level 4 shows 1 * 25 + 4 + 1 = 30, while the popup receives the 0-based
    /// 29. Starting from the popup sets the world, lets onStartLevel fill the level settings, then
    /// stores and runs a replay action that loads the game scene, and stores a next-level action
    /// that returns to this map.
    /// </summary>
    private GUIButton CreateLevelIcon(bool locked, float x, float y, int location, int number, GameController.LevelTargets targets, int record, int stars, Actions.VoidInt onStartLevel) {
        float layerOffset = 0f;

        if (locked) {
            Vector2 position = new Vector2(x, y);

            GUIImage image = new GUIImage(true);
            image.layer = -4f - layerOffset;
            image.texture = ResourcesController.Load("Textures/Interface/Map/LevelIconLocked", false) as Texture;
            image.sizeInMeters = new Vector2(2, 2);
            image.positionInMeters = position;
            return null;
        } else {
            GUIButton button = new GUIButton(true);
            button.layer = -4f - layerOffset;
            button.texture = ResourcesController.Load("Textures/Interface/Map/LevelIconUnlocked", false) as Texture;
            button.sizeInMeters = new Vector2(2, 2);
            button.positionInMeters = new Vector2(x, y);

            GUIText text = new GUIText((location * Settings.GetNumLevelsPerWorld() + number + 1).ToString(), -3f - layerOffset, button.positionInMeters + new Vector2(0, 0.2f), new Vector2(0.16f,0.1f), GUIText.FontName.Font5, true, TextAnchor.MiddleCenter);
            
			button.OnClick = () => {
                // The popup gets the targets, record and stars captured when the map was built,
                // the start callback, and RestoreScrollBounds.
                new LevelInfoMenu(location * Settings.GetNumLevelsPerWorld() + number, targets, record, stars, () => {
					Settings.location = (Settings.Location)location;
                    onStartLevel(number);
					
					Settings.replayLevel = () => {
						ScenePassageController.instance.LoadScene<GameController>((a) => {
							// This map is torn down inside the scene-load callback, before the
							// continuation a runs.
							Destroy();
							
							a();
						});
					};
					
					Settings.replayLevel();

					Settings.nextLevel = () => {
						// Raising the flag makes the rebuilt map open the next unplayed level
						// again; when RemoveMenus returns true, no scene is loaded.
						openNextLevel = true;
						if (!UpdateController.RemoveMenus())
							ScenePassageController.instance.LoadScene<SelectLocationController>((a) => {
								GamePullController.Destroy();

								a();
							});
					};
				},
				RestoreScrollBounds);
			};
			
			button.isStatic = true;
			
			return button;
		}
	}

    /// <summary>
    /// Reads the level file for world location, the asset named location + 1, so world 0 reads "1".
    /// Each line describes one level, with fields split by '|', and line i feeds level i. Field 3
    /// gives the targets shown in the popup now; the other fields are parsed only when the level
    /// starts. baseY is the bottom edge of the world's background, and levelIconOffsets are added
    /// to it.
    /// </summary>
    private void CreateLevels(int location, float baseY) {
        TextAsset asset = ResourcesController.Load((location + 1) + string.Empty, false) as TextAsset;

        string fileContent = asset.text;
        string[] lines = fileContent.Split('\n');
        List<List<string>> levelParams = new List<List<string>>();
        for (int i = 0; i < lines.Length; i++) {
            levelParams.Add(new List<string>(lines[i].Split('|')));
        }

        for (int i = 0; i < Settings.GetNumLevelsPerWorld(); i++) {
            levelCount++;
            int record = Settings.GetRecordPoints((Settings.Location)location, i);
            float x = levelIconOffsets[i].x;
            float y = baseY + levelIconOffsets[i].y;
            // locked is read here before the check below updates it, so the first level without
            // stars is still created as a button.
            GUIButton levelButton = CreateLevelIcon(locked, x, y, location, i, new GameController.LevelTargets(levelParams[i][3]), record, Settings.GetRecordStars((Settings.Location)location, i), (k) => {
                Settings.level = k;
                Settings.levelTargets = new GameController.LevelTargets(levelParams[k][3]);
                // Field 0 is the word count, field 1 the empty chance, and field 2 three
                // '&'-separated star thresholds, with a dot as the decimal separator whatever the
                // culture.
                Settings.wordsToAddOnStart = float.Parse(levelParams[k][0], CultureInfo.InvariantCulture);
                Settings.emptyChance = float.Parse(levelParams[k][1], CultureInfo.InvariantCulture);
                string[] pointsToStars = levelParams[k][2].Split('&');
                Settings.pointsToStars = new Vector3(float.Parse(pointsToStars[0], CultureInfo.InvariantCulture), float.Parse(pointsToStars[1], CultureInfo.InvariantCulture), float.Parse(pointsToStars[2], CultureInfo.InvariantCulture));
                Settings.blockers = new List<Vector2>();
                // Field 4 holds '&'-separated pairs of integers joined by '_', so "2_3&4_1" gives
                // (2,3) and (4,1); any entry that does not split into exactly two parts is
                // skipped, including the single empty entry of an empty field.
                string[] blockersStrings = levelParams[k][4].Split('&');
                for (int j = 0; j < blockersStrings.Length; j++) {
                    if (blockersStrings[j].Split('_').Length != 2)
                        continue;

                    Settings.blockers.Add(new Vector2(int.Parse(blockersStrings[j].Split('_')[0]), int.Parse(blockersStrings[j].Split('_')[1])));
                }

                Settings.hintCooldowns = new List<float>();
                // Field 5 holds '&'-separated cooldowns; empty entries are skipped, so an empty
                // field leaves the list empty.
                string[] hintCooldownsStrings = levelParams[k][5].Split('&');
                for (int j = 0; j < hintCooldownsStrings.Length; j++) {
                    if (hintCooldownsStrings[j] == string.Empty)
                        continue;

                    Settings.hintCooldowns.Add(float.Parse(hintCooldownsStrings[j], CultureInfo.InvariantCulture));
                }

                // Field 6 is optional and holds three '&'-separated integers: move limit, cost and
                // award; lines without it get the defaults below.
                if (levelParams[k].Count >= 7) {
                    string[] movesString = levelParams[k][6].Split('&');
                    Settings.moveLimit = int.Parse(movesString[0]);
                    Settings.buyMovesCost = int.Parse(movesString[1]);
                    Settings.buyMovesAward = int.Parse(movesString[2]);
                } else {
                    Settings.moveLimit = 2;
                    Settings.buyMovesCost = 2000;
                    Settings.buyMovesAward = 2;
                }
            }
            );

            int stars = Settings.GetRecordStars((Settings.Location)location, i);
            // The first level with zero stars stays playable and locks every level after it, in
            // this world and all later ones. For example, stars of 3, 2, 0, 0 on the first four
            // levels give buttons for levels 1 to 3 and locked icons from level 4 on. With the
            // unlock cheat, locked never turns true, so every icon is a button.
            if (stars == 0 && !locked && !CheatController.unlockAllLevels) {
                highestLevelPos = new Vector2(x, y);
                locked = true;
            }

            // This runs for the first zero-star level even with the cheat on. levelCount - 1 is
            // that level's 0-based index over all worlds, stored for the ad and rate prompt
            // thresholds. The level was created unlocked, so openNextLevelButton holds a real
            // button.
            if ((stars == 0) && (!foundHighestLevel)) {
                foundHighestLevel = true;

                PlayerPrefs.SetInt("AnalyticsHighestLevel", levelCount - 1);
                PlayerPrefs.Save();

                openNextLevel = true;
                openNextLevelButton = levelButton;
                highestUnlockedWorld = location;
            }
        }
    }
    /// <summary>
    /// Replaces the scroll controller with bounds taken from half the map height and resets the
    /// camera width. Create calls it once, and each popup opened from the map receives it as a
    /// callback.
    /// </summary>
    private void RestoreScrollBounds() {
        float maxCameraY = mapHeight / 2f;

        new SlideController(new Vector2(0, 0), new Vector2(maxCameraY, maxCameraY), SlideController.Mode.Slide, 3);

        CameraController.ResizeCamera(backgroundSizeX);
    }

    /// <summary>
    /// Raised by the backend on a profile change; reloads the map so the whole scene, money label
    /// included, is built again.
    /// </summary>
    private void OnProfileUpdated() {
        ScenePassageController.instance.LoadScene<SelectLocationController>((a) => {
            // A popup open over the old map, such as the options the login came from, closes
            // with it.
            UpdateController.RemoveMenus();
            Destroy();
            a();
        });
    }
	
	/// <summary>
	/// Lays out backgrounds, levels, clouds, arrow and interface, then schedules ads and the
	/// automatic popup. The profile subscription made here is dropped in Destroy, and each scene
	/// change started from this map calls Destroy first.
	/// </summary>
	private void Create() {
        BackendController.instance.ProfileUpdatedEvent += OnProfileUpdated;

        if (AudioController.instance != null) {
            AudioController.instance.UnPauseAudio(MainMenuController.instance.themeMusic);
        }

		toAnimateSelection = null;
		isAnimateSelectionUp = true;

        float layerOffset = 3.5f;

        string[] backgroundNames = new string[] { "WinterWonderland", "SantasWorkshop", "PastryTheme", "ChristmasDay" };
        List<GUIButton> backgrounds = new List<GUIButton>();

        mapHeight = 0;
        for (int i=0; i<backgroundNames.Length; i++) {
            GUIButton background = new GUIButton(true);
            background.layer = -2 - layerOffset;
            background.texture = ResourcesController.Load("Textures/Interface/Map/" + backgroundNames[i], false) as Texture;
            background.sizeInMeters = new Vector2(-1, -1);
            background.isStatic = true;

            // A tap on a world's background opens that world's level list.
            Settings.Location location = (Settings.Location)i;
            // The per-iteration copy in location matters: lambdas capturing i would share the
            // single loop variable and all see 4 once the loop ends.
            background.OnClick = () => {
                Settings.location = location;
                ScenePassageController.instance.LoadScene<SelectLevelController>((a) => {
                    Destroy();
                    a();
                });
            };

            if (i == 0)
                backgroundSizeX = background.sizeInMeters.x * 0.75f;

            mapHeight += background.sizeInMeters.y;
            backgrounds.Add(background);
        }
        // For example, four backgrounds 40 m tall give a mapHeight of 170. The loop below puts
        // world 0's bottom at -85 and world 3's top at 75, leaving the band above for the top
        // clouds and the "Coming Soon" label.
        mapHeight += 10;

        float height = 0;
        for (int i=0; i<backgrounds.Count; i++) {
            // Worlds stack from the map's bottom edge: each center is that edge plus half its own
            // height plus the heights below it. With the numbers above, world 1's center is -85 +
            // 20 + 40 = -25.
            backgrounds[i].positionInMeters = new Vector2(0, mapHeight / -2 + backgrounds[i].sizeInMeters.y / 2 + height);

            CreateLevels(i, backgrounds[i].positionInMeters.y - backgrounds[i].sizeInMeters.y / 2);

            height += backgrounds[i].sizeInMeters.y;
        }

        // Six fixed clouds fill the band at the top of the map, above the last world.
        GUIImage cloud11 = new GUIImage("Textures/Interface/Map/Cloud1", -4.1f, new Vector2(1.4f, mapHeight / 2 - 7.3f), new Vector2(10.0f, 10.0f), true);
        GUIImage cloud12 = new GUIImage("Textures/Interface/Map/Cloud2", -4.1f, new Vector2(-6.1f, mapHeight / 2 - 7.3f), new Vector2(11.0f, 10.0f), true);
        GUIImage cloud13 = new GUIImage("Textures/Interface/Map/Cloud3", -4.1f, new Vector2(6.5f, mapHeight / 2 - 7.4f), new Vector2(11f, 10.0f), true);

        GUIImage cloud21 = new GUIImage("Textures/Interface/Map/Cloud1", -4.1f, new Vector2(-9.4f, mapHeight / 2 - 3.5f), new Vector2(13.0f, 13.0f), true);
        GUIImage cloud22 = new GUIImage("Textures/Interface/Map/Cloud2", -4.1f, new Vector2(7.0f, mapHeight / 2 - 3.0f), new Vector2(11f, 10.0f), true);
        GUIImage cloud23 = new GUIImage("Textures/Interface/Map/Cloud3", -4.1f, new Vector2(0.0f, mapHeight / 2 - 4.0f), new Vector2(11f, 10.0f), true);

        for (int i = 0; i < backgrounds.Count; i++) {
            // Worlds up to the one holding the first zero-star level stay visible; later worlds
            // are covered.
            if (i <= highestUnlockedWorld)
                continue;

            int columns = 30;
            float columnHeight = backgrounds[i].sizeInMeters.y;
            
            // Each covered world gets 30 clouds, one per equal slice of its height measured from
            // its bottom edge and raised 6 m, at a random x across the background's width.
            for (int j=0; j<columns; j++) {
                float x = UnityEngine.Random.Range(backgrounds[i].sizeInMeters.x / -2, backgrounds[i].sizeInMeters.x / 2);
                float y = j * (columnHeight / columns) + backgrounds[i].positionInMeters.y - backgrounds[i].sizeInMeters.y / 2;
                y += 6;


                // Unity's integer Random.Range excludes the upper bound, so this yields 1 or 2,
                // and only Cloud1 and Cloud2 appear here.
                int cloudType = UnityEngine.Random.Range(1, 3);

                GUIImage cloud = new GUIImage("Textures/Interface/Map/Cloud" + cloudType.ToString(), -3f, new Vector2(x, y), new Vector2(15, 15), true);
            }
        }

        GUIText comingSoon = new GUIText("Coming Soon", -4f, new Vector2(0, mapHeight / 2 - 6), new Vector2(0.2f, 0.2f), GUIText.FontName.Font5, true, TextAnchor.MiddleCenter);
        comingSoon.rotation = -10;
        comingSoon.textColor = new Color(0.19f, 0.21f, 0.21f, 1f);

        RestoreScrollBounds();
        // The arrow's rest position is 4 m above the highest level's icon.
        arrowStartPosition = highestLevelPos + new Vector2(0, 4);

        // These limits keep a view heightInMeters tall inside the map: with a mapHeight of 170 and
        // a 20 m view, the camera center stays within -75 to 75.
        float minCameraY = -(mapHeight - CameraController.heightInMeters) / 2;
        float maxCameraY = (mapHeight - CameraController.heightInMeters) / 2;

        // Through a zero-delay timer, the camera is centered on the highest level, clamped to
        // those limits.
        UpdateController.Timer(0, () => {
            CameraController.cameraPosition = new Vector2(0, Mathf.Clamp(highestLevelPos.y, minCameraY, maxCameraY));
        });

        arrow = new GUIImage(true);
        arrow.layer = 2.5f - layerOffset;
        arrow.texture = ResourcesController.Load("Textures/Interface/Map/Arrow", false) as Texture;
        arrow.sizeInMeters = new Vector2(4f, 4f);
        // Kept so FixedUpdate can squash the arrow relative to its full size.
        arrowStartSize = arrow.sizeInMeters;

        CreateInterface();
        // After 0.1 s, ads depend on the stored highest level: a banner from 5, an interstitial
        // from 3. Every branch ends in OpenNextLevel, which waits for the interstitial's callback
        // when one is shown.
        UpdateController.Timer(0.1f, () => {
            if (AdsControllerNew.instance.AdsEnabled()) {
                int analyticsHighestLevel = PlayerPrefs.GetInt("AnalyticsHighestLevel", 0);
                if (analyticsHighestLevel >= 5)
                    AdsControllerNew.instance.ShowBanner();
                if (analyticsHighestLevel >= 3)
                    AdsControllerNew.instance.ShowInterstitial((result) =>
                        OpenNextLevel()
                    );
                else
                    OpenNextLevel();
            } else {
                OpenNextLevel();
            }
        });
    }

    /// <summary>
    /// Refreshes the money label; does nothing once Destroy has nulled it.
    /// </summary>
    public void UpdateBank() {
        if (moneyText != null)
            moneyText.text = Settings.money.ToString();
    }

    /// <summary>
    /// Shows a rate popup at most once per milestone. It fires when the stored highest level is 5,
    /// 10, 15 and so on, that milestone has not prompted before, and the game is not marked as
    /// rated. It returns true when it showed the popup. The popup's close callback calls
    /// OpenNextLevel again, which now passes this check because the milestone key is set.
    /// </summary>
    private bool RatePrompt() {
        int analyticsHighestLevel = PlayerPrefs.GetInt("AnalyticsHighestLevel", 0);
        if (analyticsHighestLevel > 0 && analyticsHighestLevel % 5 == 0) {
            if (PlayerPrefs.GetInt("RateCountFor" + analyticsHighestLevel.ToString(), 0) <= 0 && PlayerPrefs.GetInt("DidRateGame", 0) <= 0) {
                PlayerPrefs.SetInt("RateCountFor" + analyticsHighestLevel.ToString(), 1);
                new RateMenu(() => { UpdateBank(); OpenNextLevel(); }, -5f);

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Opens the popup of the first unplayed level, unless a rate prompt takes precedence and
    /// reruns this method on close. Clearing the flag and the button limits it to once per map
    /// build. When every level has stars, no button was kept, so nothing opens.
    /// </summary>
    private void OpenNextLevel() {
        if (RatePrompt())
            return;

        if (!openNextLevel)
            return;

        openNextLevel = false;
        if (openNextLevelButton != null) {
            // Calling OnClick directly runs the same code as a tap on the icon.
            openNextLevelButton.OnClick();
            openNextLevelButton = null;
        }
    }

    /// <summary>
    /// Builds the fixed top bar: money, bank, options, achievements, Facebook and, when available,
    /// a free-coins video button. Each button swaps in its Pushed texture on button down and
    /// restores the normal one on button up.
    /// </summary>
    private void CreateInterface() {
        float layerOffset = 1.5f;

        GUIImage topBar = new GUIImage("Textures/Interface/Map/TopBar", 540, 72.5f, null, null, 1080, 149, -1f - layerOffset, true);

        moneyText = new GUIText(Settings.money.ToString(), 140, 60, null, null, new Vector2(12f, 12f), GUIText.FontName.Font5, 0 - layerOffset, TextAnchor.MiddleLeft);
        moneyText.textColor = new Color(0.19f, 0.21f, 0.21f, 1f);
        GUIButton bank = new GUIButton("Textures/Interface/Buttons/Bank", 400, 60, null, null, 90, 90, 0 - layerOffset, true);
        // The bank popup's first callback rewrites the label from Settings.money.
        bank.OnClick = () => {
            new BankMenu(() =>
                moneyText.text = Settings.money.ToString(),
            RestoreScrollBounds);
        };
        bank.OnButtonDown = () => {
            bank.texture = ResourcesController.LoadIgnore("Textures/Interface/Buttons/BankPushed") as Texture;
        };
        bank.OnButtonUp = () => {
            bank.texture = ResourcesController.LoadIgnore("Textures/Interface/Buttons/Bank") as Texture;
        };

        GUIButton options = new GUIButton("Textures/Interface/Buttons/Options", 1000, null, null, 230, 125, 125, 0 - layerOffset, true);
        options.OnClick = () => {
            new OptionsMenu("About", "Back",
                () => {
                    new AboutMenu(() => { }, -4f);
                },
                RestoreScrollBounds,
                -2f, false, true
            );
        };
        options.OnButtonDown = () => {
            options.texture = ResourcesController.LoadIgnore("Textures/Interface/Buttons/OptionsPushed") as Texture;
        };
        options.OnButtonUp = () => {
            options.texture = ResourcesController.LoadIgnore("Textures/Interface/Buttons/Options") as Texture;
        };


        GUIText achievements = new GUIText("Achievements", null, 55, 250, null, new Vector2(7, 7), GUIText.FontName.Font5, 0.1f - layerOffset, TextAnchor.MiddleRight);
        achievements.textColor = new Color(0.19f, 0.21f, 0.21f, 1f);
        GUIImage trophyImage = new GUIImage("Textures/Interface/Achievments/Trophy", null, 55f, 550, null, 80f, 80f, 0.1f - layerOffset, true);
        GUIButton achievmentsButton = new GUIButton("Textures/Interface/Buttons/GoldButton", null, 60, 415, null, 370, 120, 0 - layerOffset, true);
        achievmentsButton.OnClick = () => {
            ScenePassageController.instance.LoadScene<AchievmentController>((a) => {
                Destroy();
                a();
            });
        };
        achievmentsButton.OnButtonDown = () => {
            achievmentsButton.texture = ResourcesController.LoadIgnore("Textures/Interface/Buttons/GoldButtonPushed") as Texture;
        };
        achievmentsButton.OnButtonUp = () => {
            achievmentsButton.texture = ResourcesController.LoadIgnore("Textures/Interface/Buttons/GoldButton") as Texture;
        };

        // Built only when both fields are null, as on a new controller or after Destroy.
        if (inviteText == null && facebookButton == null) {
            inviteText = new GUIText((FacebookController.instance.IsLoggedIn() ? "Invite" : "Login"), null, 55, 95, null, new Vector2(7, 7), GUIText.FontName.Font5, 1f - layerOffset, TextAnchor.MiddleCenter);
            inviteText.textColor = new Color(1, 1, 1);

            facebookButton = new GUIButton("Textures/Interface/Buttons/FBButton", null, 60, 110, null, 200, 120, 0 - layerOffset, true);
            // Without internet, an error popup opens; otherwise a logged-in player is offered an
            // invite and a logged-out player starts a login.
            facebookButton.OnClick = () => {
                if (!BackendController.HasInternet()) {
                    new MessagePopupMenu("Error", "Internet connection\nunavailable.", RestoreScrollBounds, 10f);
                    return;
                }

                if (FacebookController.instance.IsLoggedIn())
                    FacebookController.instance.Invite((success) => { });
                else
                    FacebookController.instance.CallFBLogin();
            };
            facebookButton.OnButtonDown = () => {
                facebookButton.texture = ResourcesController.LoadIgnore("Textures/Interface/Buttons/FBButtonPushed") as Texture;
            };
            facebookButton.OnButtonUp = () => {
                facebookButton.texture = ResourcesController.LoadIgnore("Textures/Interface/Buttons/FBButton") as Texture;
            };
        }
        // Subscribed on each call; Destroy removes it, and OnFacebookLogin relabels the button.
        FacebookController.instance.LoginEvent += OnFacebookLogin;

        if (AdsControllerNew.instance.CanShowCoinsVideo()) {
            float posX = 90;
            float posY = 235;

            GUIText videoText = new GUIText("Free Coins", posX, 280, null, null, new Vector2(4.75f, 4.75f), GUIText.FontName.Font5, 1f - layerOffset, TextAnchor.MiddleCenter);
            videoText.textColor = new Color(0.19f, 0.21f, 0.21f, 1f);

            GUIButton videoButton = new GUIButton("Textures/Interface/Buttons/AdButton", posX, posY, null, null, 150.0f, 150.0f, 0.0f - layerOffset, true);
            videoButton.OnButtonDown = () => {
                videoButton.textureName = "Textures/Interface/Buttons/AdButtonPushed";
            };
            videoButton.OnButtonUp = () => {
                videoButton.textureName = "Textures/Interface/Buttons/AdButton";
            };

            // A positive reward is added to the money, and the button and its label are removed,
            // so the video pays out at most once per map build; a result of zero or less leaves
            // the button in place.
            videoButton.OnClick = () => {
                Debug.Log("Showing Coins video");
                AdsControllerNew.instance.ShowCoinsVideo((result) => {
                    Debug.Log("Coins video callback: " + result);
                    if (result > 0) {
                        Settings.money += result;
                        if (moneyText != null)
                            moneyText.text = Settings.money.ToString();

                        videoButton.Destroy();
                        videoText.Destroy();
                    }
                });
            };
        }
    }

    /// <summary>
    /// Relabels the Facebook button from the current login state, ignoring the event's arguments;
    /// skipped after Destroy.
    /// </summary>
    private void OnFacebookLogin(bool success, string token) {
        if (inviteText != null) {
            inviteText.text = (FacebookController.instance.IsLoggedIn() ? "Invite" : "Login");
        }
    }

    /// <summary>
    /// Bobs the arrow on a sine of time since load, scaled by 4. One cycle spans 2π + 1.6 ≈ 7.88
    /// scaled units, about 1.97 s, including a 1.6-unit pause at the bottom.
    /// </summary>
    private void FixedUpdate(float deltaTime) {
        //idle animations
        float idleAnimationSpeed = 4.0f;
        float idleAnimationStop = 0.4f * idleAnimationSpeed;
        float realTime = UpdateController.timeSinceLevelLoad * idleAnimationSpeed;
        float idleAnimationTime = realTime % (Mathf.PI * 2 + idleAnimationStop);

        float arrowAnimation = Mathf.Sin(idleAnimationTime);
        float downStart = (Mathf.PI * 3.0f / 2.0f);
        float startToStop = 0.5f;
        float stopToUp = 0.5f;
        // From 3π/2 - 0.5 ≈ 4.21 to 3π/2 + 1.6 + 0.5 ≈ 6.81, the arrow rests at -1 while its
        // height shrinks by sin(π·s/2.6)/3.5, with s running from 0 to 2.6, reaching 1 - 1/3.5 ≈
        // 0.71 of full height midway.
        if (idleAnimationTime >= downStart - startToStop && idleAnimationTime <= downStart + idleAnimationStop + stopToUp) {
            arrowAnimation = -1;
            arrow.sizeInMeters = new Vector2(arrowStartSize.x, arrowStartSize.y * (1.0f - (Mathf.Sin((idleAnimationTime - (downStart - startToStop)) * Mathf.PI / (idleAnimationStop + startToStop + stopToUp)) / 3.5f)));
        }

        if (idleAnimationTime > downStart + idleAnimationStop + stopToUp) {
            // Shifting back by the pause keeps the motion continuous: at 6.81 this gives sin(5.21)
            // ≈ -0.88, the same value plain sine had at 4.21, and the cycle ends at sin(2π) = 0 to
            // match its start.
            arrowAnimation = Mathf.Sin(idleAnimationTime - idleAnimationStop);
        }
        
        // Lowering the center by half the lost height keeps the arrow's lower edge fixed while it
        // squashes.
        arrow.positionInMeters = arrowStartPosition + new Vector2(0, arrowAnimation - (arrowStartSize.y - arrow.sizeInMeters.y) / 2); 
    }

    //destroy for going back or going to new local
    public void Destroy() {
        // These steps undo the subscriptions made in Create and CreateInterface, so a discarded
        // map stops reacting to login and profile events; the nulled fields make UpdateBank a
        // no-op and let a new CreateInterface rebuild the Facebook button.
        FacebookController.instance.LoginEvent -= OnFacebookLogin;
        BackendController.instance.ProfileUpdatedEvent -= OnProfileUpdated;
        UpdateController.instance.starsParticles.SetActive(false);
        GamePullController.Destroy();
        inviteText = null;
        facebookButton = null;
        moneyText = null;
    }
	
	//update
	private void Update(float deltaTime) {
		//go to menu if escape
		if(Input.GetKeyDown(KeyCode.Escape) && BackendController.keyboardAllowed) {
            // Escape first closes any open popups; only when RemoveMenus returns false does it
            // leave for the main menu.
            if(!UpdateController.RemoveMenus())
			    ScenePassageController.instance.LoadScene<MainMenuController>((a)=>{Destroy(); a();});
		}
		
		//update pure animation system
		AnimationController.Update(deltaTime);
		
		//update controllers		
        SlideController.frictionDelta = CameraController.widthInMeters / Screen.width;
		// Friction is set to meters per screen pixel before the scroll controller advances.
		SlideController.instance.Update(deltaTime);
	}
}
