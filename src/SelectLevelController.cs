/*
 * Builds the level-selection screen for the current location and loads the chosen level's settings
 * before starting a game. The constructor registers Update as the per-frame callback, prepares the
 * shared controllers and camera, and then calls Create. Create reads one text asset with a row per
 * level, draws the header and twenty level lines, and passes each line a callback that copies that
 * row's fields into Settings. The levelToPlay and foundLevels fields are built up while the lines
 * are created in order 0 to 19, and the click handlers read them later.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;


public class SelectLevelController
{
	/// <summary>
	/// Set by the constructor to the newest instance; nothing in this class reads it.
	/// </summary>
	public static SelectLevelController instance;
	GUIObject background;
	int levelToPlay;
	/// <summary>
	/// Number of unlocked lines, shown in the header as a count out of 20.
	/// </summary>
	int foundLevels;
	
	public SelectLevelController()
	{
		
		instance = this;
		
		// Only the per-frame hook is set here; the fixed-step hook is cleared so no earlier
		// scene's handler keeps running.
		UpdateController.toUpdate = Update; UpdateController.toFixedUpdate = null;
		
		Settings.scene = Settings.Scene.Menu;
		
		AnimationBox.LoadAnimations();
		AnimationController.Create ();
		new GamePullController();
		
		new GUIController();
		
		CameraController.ResizeCamera(21.6f);
		// The vertical scroll range runs from the top half of the camera down far enough to reach
		// twenty level lines. The lower bound is worked out from the LevelLine texture height plus
		// fixed margins. The options menu's second callback rebuilds the same controller with this
		// same formula.
		new SlideController(new Vector2(0f, 0f), new Vector2(-(CameraController.heightInMeters / 2f - 5f - (ResourcesController.Load("Textures/Interface/SelectLevel/LevelLine", false) as Texture).height / 50f * 20f - 9.75f - 3f), CameraController.heightInMeters / 2f), SlideController.Mode.Slide, 3);
		
		Create();
	}
	
	
	
	
	/// <summary>
	/// Builds one row: the clickable line, its target counts, record text, and either the lock
	/// images or the map tile and stars. It also advances levelToPlay and foundLevels, so it has to
	/// be called for numbers in increasing order.
	/// </summary>
	void CreateLevelLine(int number, GameController.LevelTargets targets, int record, int stars, Actions.VoidInt onStartLevel)
	{
		float theLayer = 2f - number / 20f;
		
		//line
		GUIButton line = new GUIButton(true);
		line.layer = -4f - theLayer;
		line.texture = ResourcesController.Load("Textures/Interface/SelectLevel/LevelLine", false) as Texture;
		line.sizeInMeters = new Vector2(-1f, -1f);
		// Rows stack downward from 5 m below the top edge, each spaced by one line height plus a
		// 0.5 m gap. For number 2 the y is H/2 - 5 - 2.5*lineHeight - 1, then shifted by (1, -2).
		line.positionInMeters = new Vector2(0, CameraController.heightInMeters / 2f - 5f - line.sizeInMeters.y * (0.5f + number) - number * 0.5f) + new Vector2(1f, -2f);
		line.OnClick = delegate 
		{
			// Locked rows do nothing on click.
			if(levelToPlay < number)return;
			
			onStartLevel(number);
			
			// replayLevel reloads the game scene with whatever Settings already hold. nextLevel
			// reuses it after loading the next row's fields.
			Settings.replayLevel = delegate 
			{ 
				ScenePassageController.instance.LoadScene<GameController>(delegate (Actions.VoidVoid arg){GamePullController.Destroy(); arg();}); 
			};
			Settings.replayLevel();
			
			Settings.nextLevel = delegate 
			{
				// Index 19 is the last of the twenty rows, so finishing it returns to location
				// selection.
				if(Settings.level >= 19)
				{
					ScenePassageController.instance.LoadScene<SelectLocationController>(delegate (Actions.VoidVoid arg){GamePullController.Destroy(); arg();});
					return;
				}
				
				onStartLevel(Settings.level + 1);
				
				Settings.replayLevel();
				
			};
		};
		line.isStatic = true;
		
		//targets
		int foundTargets = -1;
		for(int i = 0; i < 3; i ++)
		{
			if(targets.targets[(GameController.LevelTargets.LevelTarget)i] == 0)continue;
			
			foundTargets ++;
			
			int target = targets.targets[(GameController.LevelTargets.LevelTarget)i];
			
			// Counts below 10 get a leading zero, so 5 shows as "05".
			GUIText targetText = new GUIText((target >= 10 ? string.Empty : "0") + target, -3f - theLayer, line.positionInMeters - new Vector2(5.5f , -1.9f) + new Vector2(foundTargets * 3.5f, 0), new Vector2(0.16f, 0.16f), GUIText.FontName.Font5, true, TextAnchor.UpperLeft, false);
			
			GUIImage targetIcon = new GUIImage(true);
			targetIcon.layer = -3f - theLayer;
			// The icon path uses the enum member's name.
			targetIcon.texture = ResourcesController.Load("Textures/Interface/" + (GameController.LevelTargets.LevelTarget)i, false) as Texture;
			targetIcon.sizeInMeters = new Vector2(-1f, -1f);
			targetIcon.positionInMeters = targetText.positionInMeters +  new Vector2(targetIcon.sizeInMeters.x / 2f + 1.7f, -0.7f);
			targetIcon.isStatic = true;
		}
		
		//record
		GUIText recordText = new GUIText(Settings.GetText("Record") + ": " + record, -3f - theLayer, line.positionInMeters + new Vector2(-5.5f, -0.1f), new Vector2(0.16f, 0.16f), GUIText.FontName.Font5, true, TextAnchor.UpperLeft, false);
		
		//locked
		if(stars == 0 && levelToPlay != number)
		{
			GUIImage lockedMap = new GUIImage(true);
			lockedMap.layer = -2f - theLayer;
			lockedMap.texture = ResourcesController.Load("Textures/Interface/SelectLevel/SelectLevelMap", false) as Texture;
			// The map texture is treated as a 5x5 atlas. Offset (0, 0.8) picks its top-left cell,
			// which serves as the locked picture.
			lockedMap.gameObject.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(0.2f, 0.2f));
			lockedMap.gameObject.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0f, 0.8f));
			lockedMap.sizeInMeters = new Vector2(-1f, -1f) / 5f;
			lockedMap.positionInMeters = line.positionInMeters - new Vector2(8.5f, 0);
			
			GUIImage lockImage = new GUIImage(true);
			lockImage.layer = -2.5f - theLayer;
			lockImage.texture = ResourcesController.Load("Textures/Interface/SelectLevel/Locked", false) as Texture;
			lockImage.sizeInMeters = new Vector2(-1f, -1f);
			lockImage.positionInMeters = line.positionInMeters + new Vector2(0f, 0.187f);
		}
		else
		{
			// Only a starred row moves the frontier. The unstarred playable row is drawn unlocked
			// but leaves levelToPlay as it is.
			if(stars != 0) levelToPlay = number + 1;
			
			foundLevels ++;
			
			//level
			GUIButton mapLevel = new GUIButton(true);
			mapLevel.layer = -3f - theLayer;
			mapLevel.texture = ResourcesController.Load("Textures/Interface/SelectLevel/SelectLevelMap", false) as Texture;
			mapLevel.gameObject.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(0.2f, 0.2f));
			// Row number+1 in the atlas is counted row by row from the top-left, with cell 0 used
			// for locked rows. For example, number 0 gives offset (0.2, 0.8), number 4 gives (0,
			// 0.6), and number 19 gives (0, 0).
			mapLevel.gameObject.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0.2f * ((number + 1) % 5), 0.2f * (4 - (number + 1) / 5)));
			mapLevel.sizeInMeters = new Vector2(-1f, -1f) / 5f;
			mapLevel.positionInMeters = line.positionInMeters - new Vector2(8.5f, 0);
			mapLevel.OnClick = line.OnClick;
			
			//stars
			if(stars > 0)
			{
				GUIImage star = new GUIImage(true);
				star.layer = -3f - theLayer;
				star.texture = ResourcesController.Load("Textures/Interface/SelectLevel/Star", false) as Texture;
				star.sizeInMeters = new Vector2(-1f, -1f);
				star.positionInMeters = line.positionInMeters + new Vector2(6.87f, 1.22f);
				star.isStatic = true;
				star.isClickable = false;
			}
			
		if(stars > 1)
			{
				GUIImage star = new GUIImage(true);
				star.layer = -3f - theLayer;
				star.texture = ResourcesController.Load("Textures/Interface/SelectLevel/Star", false) as Texture;
				star.sizeInMeters = new Vector2(-1f, -1f);
				star.positionInMeters = line.positionInMeters + new Vector2(6.87f, -0.88f);
				star.isStatic = true;
				star.isClickable = false;
			}
			
			if(stars > 2)
			{
				GUIImage star = new GUIImage(true);
				star.layer = -3f - theLayer;
				star.texture = ResourcesController.Load("Textures/Interface/SelectLevel/Star", false) as Texture;
				star.sizeInMeters = new Vector2(-1f, -1f);
				star.positionInMeters = line.positionInMeters + new Vector2(7.66f, 0.17f);
				star.isStatic = true;
				star.isClickable = false;
			}
			
		}
	}
	
	void Create()
	{
		// Unity UV origin is bottom-left, hence the row term 4 - (number+1)/5 above. This line
		// resumes the main menu's theme only when an audio controller exists.
		if(AudioController.instance != null)AudioController.instance.UnPauseAudio(MainMenuController.instance.themeMusic);
		
		// The level data asset is named by the location index plus one, so location 0 reads "1".
		// It needs at least twenty lines because rows 0 to 19 are indexed.
		TextAsset textAsset = ResourcesController.Load(((int)Settings.location + 1)+string.Empty, false) as TextAsset;
		string fileContent = textAsset.text;
		string[] lines = fileContent.Split('\n');
		
		List<List<string>> levelParams = new List<List<string>>();
		
		for (int i = 0; i < lines.Length; i++)
		{
			// Row fields are split on '|': 0 words at start, 1 empty chance, 2 star thresholds, 3
			// targets, 4 blockers, 5 hint cooldowns, and an optional 6 for move limits.
			levelParams.Add(new List<string>(lines[i].Split('|')));
		}
		
		background = new GUIImage(true);
		background.layer = -7f;
		background.texture = ResourcesController.Load("Textures/Interface/SelectLevel/Background", false) as Texture;
		background.sizeInMeters = new Vector2(-1f, -1f);
		background.positionInMeters = new Vector2(0f, 0f);
		background.isClickable = false;
		
		//top
		GUIImage topBar = new GUIImage("Textures/Interface/SelectLevel/TopBar", 540f, 157.5f, null, null, 1080, 315, -2.5f, true);
		
		//options
		GUIButton options = new GUIButton("Textures/Interface/Options", null, 108f, 78f, null, 140, 140, -2f, true);
		// The pressed texture is shown while the button is held and the normal one is restored on
		// release.
		options.OnButtonDown = delegate {options.texture = ResourcesController.Load("Textures/Interface/OptionsPushed", false) as Texture;};
		options.OnButtonUp = delegate {options.texture = ResourcesController.Load("Textures/Interface/Options", false) as Texture;};
		options.OnClick = delegate
		{
			new OptionsMenu("ToMap", "Back", () => 
		                {
				// Open menus are removed before leaving for location selection.
				UpdateController.RemoveMenus();
				ScenePassageController.instance.LoadScene<SelectLocationController>(delegate (Actions.VoidVoid arg){GamePullController.Destroy(); arg();});
			}, 
		                () => 
		                {
				new SlideController(new Vector2(0f, 0f), new Vector2(-(CameraController.heightInMeters / 2f - 5f - (ResourcesController.Load("Textures/Interface/SelectLevel/LevelLine", false) as Texture).height / 50f * 20f - 9.75f - 3f), CameraController.heightInMeters / 2f), SlideController.Mode.Slide, 3);
			}, 0f, false, true);
		};

		//text
		GUIText text = new GUIText(Settings.GetLocationName(Settings.location), 243f, 61f, null, null, new Vector2(10f, 10f), GUIText.FontName.Font5, -2f, TextAnchor.UpperLeft, true, false);
		
		//levels
		foundLevels = 0;
		
		for(int i = 0; i < 20; i ++)
		{
			int newI = i;
			
			// Each row's record words and stars come from Settings for this location and index.
			CreateLevelLine(newI, new GameController.LevelTargets(levelParams[newI][3]), Settings.GetRecordWords(Settings.location, newI), Settings.GetRecordStars(Settings.location, newI), delegate(int level)
			                {
				Settings.level = level;
				Settings.levelTargets = new GameController.LevelTargets(levelParams[level][3]);
				// InvariantCulture keeps '.' as the decimal separator whatever the device locale
				// is.
				Settings.wordsToAddOnStart = float.Parse(levelParams[level][0], CultureInfo.InvariantCulture);
				Settings.emptyChance = float.Parse(levelParams[level][1], CultureInfo.InvariantCulture);
				string[] pointsToStarsStrings = levelParams[level][2].Split('&');
				// Field 2 must hold exactly three '&'-separated numbers, for example
				// "100&200&300".
				Settings.pointsToStars = new Vector3(float.Parse(pointsToStarsStrings[0], CultureInfo.InvariantCulture), float.Parse(pointsToStarsStrings[1], CultureInfo.InvariantCulture), float.Parse(pointsToStarsStrings[2], CultureInfo.InvariantCulture));
				
				Settings.blockers = new List<Vector2>();
				string[] blockersStrings = levelParams[level][4].Split('&');
				for(int j = 0; j < blockersStrings.Length; j ++) 
				{
					// Only entries of the form x_y are kept, so an empty field adds no blockers.
					if(blockersStrings[j].Split('_').Length != 2)continue;
					Settings.blockers.Add(new Vector2(int.Parse(blockersStrings[j].Split('_')[0]), int.Parse(blockersStrings[j].Split('_')[1])));
				}
				
				Settings.hintCooldowns = new List<float>();
				string[] hintCooldownsStrings = levelParams[level][5].Split('&');
				for(int j = 0; j < hintCooldownsStrings.Length; j ++) 
				{
					// Empty entries, such as one from an empty field, are skipped.
					if(hintCooldownsStrings[j] == string.Empty)continue;
					Settings.hintCooldowns.Add(float.Parse(hintCooldownsStrings[j], CultureInfo.InvariantCulture));
				}
				
				// Rows without a seventh field fall back to 2 moves, a cost of 2000 and an award
				// of 2.
				if(levelParams[level].Count >= 7)
				{
					string[] moveLimitsStrings = levelParams[level][6].Split('&');
					Settings.moveLimit = int.Parse(moveLimitsStrings[0]);
					Settings.buyMovesCost = int.Parse(moveLimitsStrings[1]);
					Settings.buyMovesAward = int.Parse(moveLimitsStrings[2]);	
				}
				else
				{
					Settings.moveLimit = 2;
					Settings.buyMovesCost = 2000;
					Settings.buyMovesAward = 2;	
				}
			});
		}
		
		// Drawn after the loop so foundLevels holds its final count.
		GUIText foundLevelsText = new GUIText(foundLevels + "@20", 50f, 70f, null, null, new Vector2(7f, 7f), GUIText.FontName.Font5, -2f, TextAnchor.UpperLeft, true, false);
	}
	
	void Update(float deltaTime)
	{
		if(Input.GetKeyDown(KeyCode.Escape) && BackendController.keyboardAllowed)
        {
			// Escape first tries to close menus, and leaves for location selection only when
			// RemoveMenus returns false.
			if(!UpdateController.RemoveMenus())ScenePassageController.instance.LoadScene<SelectLocationController>(delegate (Actions.VoidVoid arg){GamePullController.Destroy(); arg();});
		}
		
		AnimationController.Update(deltaTime);
		
		// Sets world meters per screen pixel, so sliding friction scales with screen resolution.
		SlideController.frictionDelta = CameraController.widthInMeters / Screen.width;
		SlideController.instance.Update(deltaTime);
		
		// The background follows the camera, so it stays in view while the list scrolls.
		background.positionInMeters = CameraController.cameraPosition;
	}
}
