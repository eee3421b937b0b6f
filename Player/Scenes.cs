/*
 * Part of the host's stand-in for the Unity player: builds each scene in code with only the
 * objects that the scripts look up by name or are handed through their public fields. Art is a
 * blank placeholder sprite named after what it shows; buttons are sprites with a collider.
 */
using UnityEngine;
using UnityEngine.UI;
using Crosspromo;

public static partial class Scenes
{
	/// <summary>
	/// Passes true as the constructor's second argument exactly when the parent's transform is a
	/// RectTransform. The cross-promotion canvas is made with that same value, so objects under it
	/// match it.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject g = new GameObject(name, parent != null && parent.transform is RectTransform);
		// With worldPositionStays false, the position set next is relative to the parent; for a
		// root object it is the world position.
		if (parent != null) g.transform.SetParent(parent.transform, false);
		g.transform.localPosition = new Vector3(x, y, z);
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// Art sprites hold only a name. Host.Show prints that name, so the output tells which art an
	/// object would draw.
	/// </summary>
	static Sprite Art(string name) { return new Sprite { name = name }; }

	static GameObject Picture(string name, GameObject parent, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject g = Obj(name, parent, x, y, z, active);
		g.AddComponent<SpriteRenderer>().sprite = Art(name);
		return g;
	}

	/// <summary>
	/// The collider is width by height across and 0.1 deep. Host presses it at its position
	/// projected through Camera.main.
	/// </summary>
	static GameObject Button(string name, GameObject parent, float x, float y, float z = 0, float width = 0.5f, float height = 0.2f)
	{
		GameObject g = Picture(name, parent, x, y, z);
		g.AddComponent<Collider>().size = new Vector3(width, height, 0.1f);
		return g;
	}

	/// <summary>A GUIText placed at viewport coordinates.</summary>
	static GUIText Label(string name, GameObject parent, float x, float y, string text = "")
	{
		// Obj's x and y become the position that a GUIText reads as viewport coordinates, from (0,
		// 0) at bottom left to (1, 1) at top right. Under a parent, they add to the parent's
		// position.
		GUIText t = Obj(name, parent, x, y).AddComponent<GUIText>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// Detaching without keeping the world position turns local values into world ones. AppPanel,
	/// built under the canvas, is the only template that is detached from a parent here.
	/// </summary>
	static GameObject Prefab(GameObject g)
	{
		g.transform.SetParent(null, false);
		return Engine.MakeAsset(g);
	}

	/// <summary>
	/// The splash scene has one object: a SpriteRenderer with no sprite yet, and an ImagePreview
	/// handed both preview sprites.
	/// </summary>
	public static void Splash()
	{
		GameObject preview = Obj("ImagePreview");
		preview.AddComponent<SpriteRenderer>();
		ImagePreview p = preview.AddComponent<ImagePreview>();
		p.crossLevelControl = Host.crossLevelControl;
		p.enPreview = Art("enPreview");
		p.ruPreview = Art("ruPreview");
	}

	public static void MainMenu()
	{
		// The unrotated camera at z -10 looks along +z at the menus built at z 0.
		GameObject camera = Obj("Main Camera", null, 0, 0, -10);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		MainMenu menu = camera.AddComponent<MainMenu>();
		menu.crossLevelControl = Host.crossLevelControl;
		menu.FrameGround = Obj("FrameGround");
		menu.FrameGround.AddComponent<Animator>();
		menu.SlideSound = Obj("SlideSound");
		menu.SlideSound.AddComponent<AudioSource>();
		menu.loadingScreen = Picture("loadingScreen", null, 0, 0, -1, false);
		Obj("AdMobBanner").AddComponent<AdMobWrapper.AdMobBanner>();

		// The first menu.
		GameObject first = menu.FirstMenu = Obj("MainMenu", menu.FrameGround);
		// The three menu buttons are 0.3 apart, at y 0.45, 0.15 and -0.15. None is handed to a
		// field, so scripts and Host find them by name.
		Button("ClassicGameButton", first, 0, 0.45f);
		Button("CareerButton", first, 0, 0.15f);
		Button("InstructionButton", first, 0, -0.15f);
		SoundButton sound = Button("SoundButton", first, 1.5f, -0.8f, 0, 0.2f).AddComponent<SoundButton>();
		sound.soundSpriteOn = Picture("soundOn", sound.gameObject);
		sound.soundSpriteOff = Picture("soundOff", sound.gameObject);
		// MenuTexts lives on the first menu but also gets the briefing's start label further down.
		MenuTexts texts = first.AddComponent<MenuTexts>();
		texts.classicButton = Label("ClassicLabel", first, 0.5f, 0.72f);
		texts.careerButton = Label("CareerLabel", first, 0.5f, 0.57f);
		texts.instructionButton = Label("InstructionLabel", first, 0.5f, 0.43f);

		// Classic: its texts, the start button and the record grid.
		GameObject classic = menu.ClassicMenu = Obj("ClassicMenu", menu.FrameGround);
		ClassicMenu classicMenu = classic.AddComponent<ClassicMenu>();
		classicMenu.crossLevelControl = Host.crossLevelControl;
		classicMenu.classicGameTitle = Label("ClassicTitle", classic, 0.5f, 0.9f);
		classicMenu.classicGameDescription = Label("ClassicDescription", classic, 0.1f, 0.8f);
		classicMenu.classicGameRecord = Label("ClassicRecord", classic, 0.1f, 0.45f);
		classicMenu.classicGameButtonText = Label("ClassicStartLabel", classic, 0.5f, 0.2f);
		Button("StartClassicGameButton", classic, 0, -0.6f);
		// BackToMainMenu also appears under Instruction and WorldMap. Host's click counts only
		// active objects of a name, so "click BackToMainMenu" hits the first active one.
		Button("BackToMainMenu", classic, -1.5f, -0.8f);
		menu.ShipsFighted = new GameObject[10];
		// Ten hidden markers share the name ShipFighted and step 0.2 in x: i = 0 sits at -0.9 and
		// i = 9 at 0.9.
		for (int i = 0; i < 10; i++)
			menu.ShipsFighted[i] = Picture("ShipFighted", classic, -0.9f + 0.2f * i, -0.2f, 0, false);

		GameObject instruction = menu.Instruction = Obj("Instruction", menu.FrameGround);
		InstructionText instructionText = instruction.AddComponent<InstructionText>();
		instructionText.titleText = Label("InstructionTitle", instruction, 0.5f, 0.9f);
		instructionText.instructionText = Label("InstructionText", instruction, 0.1f, 0.8f);
		Button("BackToMainMenu", instruction, -1.5f, -0.8f);

		WorldMap(menu);

		// The briefing shows its text on the frame's own GUIText.
		GameObject briefing = menu.MissionBriefing = Obj("MissionBriefing", menu.FrameGround, 0.1f, 0.9f);
		briefing.AddComponent<GUIText>();
		Button("StartMission", briefing, 0.9f, -0.7f);
		Button("BackToWorldMap", briefing, -1.5f, -0.8f);
		texts.startMissionButtonText = Label("StartMissionLabel", briefing, 0.75f, 0.15f);

		GameObject exit = menu.ExitMenu = Obj("ExitMenu", menu.FrameGround);
		ExitMenu exitMenu = exit.AddComponent<ExitMenu>();
		exitMenu.header = Label("ExitTitle", exit, 0.5f, 0.7f);
		exitMenu.yes = Label("ExitYesLabel", exit, 0.36f, 0.35f);
		exitMenu.no = Label("ExitNoLabel", exit, 0.64f, 0.35f);
		exitMenu.rusExit = Art("rusExit");
		exitMenu.enExit = Art("enExit");
		exitMenu.gameObjectExitSprite = Obj("ExitSprite", exit, 0, 0.3f);
		exitMenu.gameObjectExitSprite.AddComponent<SpriteRenderer>();
		Button("ExitMenuYes", exit, -0.5f, -0.3f);
		Button("ExitMenuNo", exit, 0.5f, -0.3f);
		Button("DownloadThisGame", exit, -0.6f, -0.7f);
		Button("OtherFreeGames", exit, 0.6f, -0.7f);

		// Crosspromo runs last, after Host.Start has set the screen size that it reads.
		Crosspromo();
	}

	static void WorldMap(MainMenu menu)
	{
		// Only the info group and the back button are children of the map; the pulse, marker and
		// rank-up menu are built as roots and made templates.
		GameObject map = menu.WorldMap = Obj("WorldMap", menu.FrameGround);
		WorldMapControl control = map.AddComponent<WorldMapControl>();
		control.crossLevelControl = Host.crossLevelControl;
		GameObject info = Obj("playerInfo", map);
		control.missionsCompletedText = Label("MissionsCompleted", info, 0.05f, 0.95f).gameObject;
		control.shipsDestroyedText = Label("ShipsDestroyed", info, 0.05f, 0.9f).gameObject;
		control.currentRankText = Label("CurrentRank", info, 0.05f, 0.85f).gameObject;
		control.shoulderStraps = Picture("ShoulderStraps", info);
		control.shoulderStraps.AddComponent<ShoulderStrapsControl>().viewportPosition = new Vector3(0.9f, 0.88f, 10);
		Button("BackToMainMenu", map, -1.5f, -0.8f);
		string[] ranks = { "cptLow", "cptMid", "cptHigh", "admrlLow", "admrlMid", "admrlHigh", "admrlTop" };
		// The same seven Sprite objects go to both WorldMapControl and RankUp, with index 0 being
		// cptLow and index 6 admrlTop.
		Sprite[] rankArt = System.Array.ConvertAll(ranks, Art);
		control.cptLow = rankArt[0]; control.cptMid = rankArt[1]; control.cptHigh = rankArt[2];
		control.admrlLow = rankArt[3]; control.admrlMid = rankArt[4]; control.admrlHigh = rankArt[5]; control.admrlTop = rankArt[6];

		// The pulse is turned half round, so its local left sweeps the map from the left edge.
		GameObject pulse = control.pulse = Prefab(Picture("ScanPulse", null));
		pulse.transform.localRotation = Quaternion.Euler(0, 180, 0);
		// The collider is thin along x, the sweep direction, and four units across in y and z.
		pulse.AddComponent<Collider>().size = new Vector3(0.05f, 4, 4);
		pulse.AddComponent<PulseControl>();

		GameObject marker = control.worldMission = Picture("GenericWorldMission", null);
		marker.tag = "GenericWorldMission";
		marker.AddComponent<Collider>().size = new Vector3(0.15f, 0.15f, 0.1f);
		GenericMissionControl mission = marker.AddComponent<GenericMissionControl>();
		mission.crossLevelControl = Host.crossLevelControl;
		mission.missionNameText = Label("MissionName", marker, 0, 0).gameObject;
		MapCircles circles = marker.AddComponent<MapCircles>();
		circles.border = Picture("border", marker);
		circles.sonar = Picture("sonar", marker, 0, 0, 0, false);
		Prefab(marker);

		GameObject rankUp = control.rankUpMenu = Obj("RankUp", null, 0, 0, -1);
		RankUp up = rankUp.AddComponent<RankUp>();
		Label("gratsText", rankUp, 0.5f, 0.9f);
		up.currentRankSprite = Picture("RankSprite", rankUp, 0, 0.3f);
		up.rankName = Label("RankName", rankUp, 0.5f, 0.6f).gameObject;
		up.rankDescription = Label("RankDescription", rankUp, 0.3f, 0.5f).gameObject;
		up.cptLow = rankArt[0]; up.cptMid = rankArt[1]; up.cptHigh = rankArt[2];
		up.admrlLow = rankArt[3]; up.admrlMid = rankArt[4]; up.admrlHigh = rankArt[5]; up.admrlTop = rankArt[6];
		Button("OkRankUpButton", rankUp, 0, -0.7f);
		Label("OkRankUpLabel", rankUp, 0.5f, 0.15f, "OK");
		Prefab(rankUp);
	}

	/// <summary>The cross-promotion canvas: a screen-space overlay, its positions in pixels.</summary>
	static void Crosspromo()
	{
		Initialise init = Obj("Initialise").AddComponent<Initialise>();
		init.crossPromoEnabled = true;
		init.androidBundleId = "com.example.game";
		init.iosBundleId = "com.example.game.ios";

		// The canvas's position is the screen center in pixels: at the default 1280x720 it is
		// (640, 360, 0).
		GameObject canvas = new GameObject("CrosspromoH", true);
		canvas.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		canvas.AddComponent<CanvasScaler>();
		canvas.AddComponent<CrosspromoCanvas>();
		// Local to the centered canvas, the coin lands 80 pixels in from the top-right corner, at
		// (1200, 640) for 1280x720.
		GameObject coin = Obj("SyladexCoin", canvas, Screen.width / 2 - 80, Screen.height / 2 - 80);
		coin.AddComponent<Coin>();
		coin.AddComponent<Animator>();
		Image(coin);
		// For a click on this name, Host.Execute runs this action instead of a projected mouse
		// press, since canvas positions are already in pixels.
		Host.uiButtons["SyladexCoin"] = g => g.GetComponent<Coin>().OpenCrosslinksPanel();

		GameObject appPanel = Image(Obj("AppPanel", canvas));
		CrossLinksAppPanel app = appPanel.AddComponent<CrossLinksAppPanel>();
		app.AppIcon = Image(Obj("AppIcon", appPanel));
		app.AppName = Obj("AppName", appPanel);
		app.AppName.AddComponent<Text>();
		app.AppPromoText = Obj("AppPromoText", appPanel);
		app.AppPromoText.AddComponent<Text>();
		// The panel is built under the canvas so it gets the canvas's flag, then detached as the
		// template that both CrossLinks panels share.
		Prefab(appPanel);
		// Copies of the template are named AppPanel(Clone), so the click action is keyed on that
		// name.
		Host.uiButtons["AppPanel(Clone)"] = g => g.GetComponent<CrossLinksAppPanel>().OpenLink();

		CrosslinksContainer container = Obj("CrosslinksContainer", canvas).AddComponent<CrosslinksContainer>();
		container.CrossLinksHorizontal = CrossLinksPanel("CrossLinksHorizontal", container.gameObject, appPanel);
		container.CrossLinksVertical = CrossLinksPanel("CrossLinksVertical", container.gameObject, appPanel);
		HorizontalLayoutHack hack = container.CrossLinksHorizontal.AddComponent<HorizontalLayoutHack>();
		// CommonAppsTable is the AppsContainer that CrossLinksPanel made, so the panel must be
		// built first. SideAppsTable sits 600 pixels to its left.
		hack.CommonAppsTable = container.CrossLinksHorizontal.GetComponent<CrossLinks>().AppsContainer;
		hack.SideAppsTable = Obj("SideAppsTable", container.CrossLinksHorizontal, -600, 0);
		// These actions climb the layout that CrossLinksPanel builds. CloseButton is a direct
		// child of the panel, Twitter and Facebook sit one level lower under ButtonsBar, and
		// Banner carries BannerPanel itself. Moving any of them breaks its action.
		Host.uiButtons["CloseButton"] = g => g.transform.parent.GetComponent<CrossLinks>().ClosePanel();
		Host.uiButtons["TwitterButton"] = g => g.transform.parent.parent.GetComponent<CrossLinks>().pushTwitterButton();
		Host.uiButtons["FacebookButton"] = g => g.transform.parent.parent.GetComponent<CrossLinks>().pushFacebookButton();
		Host.uiButtons["Banner"] = g => g.GetComponent<BannerPanel>().OpenLink();

		GameObject push = Obj("PushCampaigns", canvas);
		PushCampaigns campaigns = push.AddComponent<PushCampaigns>();
		campaigns.pushCampaignsXMLDownloader = push.AddComponent<PushCampaignsXMLDownloader>();
		// The push panel starts hidden. Its children are placed in pixels around it: icon up-left,
		// texts above, button below and close at top right.
		GameObject pushPanel = campaigns.pushPanel = Obj("PushPanel", push, 0, 0, 0, false);
		PushPanel panel = campaigns.pushPanelScript = pushPanel.AddComponent<PushPanel>();
		panel.AppIcon = Image(Obj("PushIcon", pushPanel, -200, 100));
		panel.AppName = Obj("PushAppName", pushPanel, 0, 150);
		panel.AppName.AddComponent<Text>();
		panel.AppPromoText = Obj("PushPromoText", pushPanel, 0, 50);
		panel.AppPromoText.AddComponent<Text>();
		GameObject button = Image(Obj("PushButton", pushPanel, 0, -150));
		panel.ButtonText = Obj("PushButtonText", button);
		panel.ButtonText.AddComponent<Text>();
		Image(Obj("PushClose", pushPanel, 300, 200));
		// PushButton and PushClose are both direct children of the push panel, so one parent step
		// reaches PushPanel.
		Host.uiButtons["PushButton"] = g => g.transform.parent.GetComponent<PushPanel>().OpenLink();
		Host.uiButtons["PushClose"] = g => g.transform.parent.GetComponent<PushPanel>().CloseWindow();
	}

	static GameObject Image(GameObject g)
	{
		// The sprite is named after the object, so Host.Show lists UI images the same way it lists
		// sprites.
		g.AddComponent<Image>().sprite = Art(g.name);
		return g;
	}

	/// <summary>
	/// Builds one hidden cross-links panel. The banner sits 300 pixels below its center and the
	/// share bar 300 above; no field holds the close button.
	/// </summary>
	static GameObject CrossLinksPanel(string name, GameObject container, GameObject appPanel)
	{
		GameObject panel = Obj(name, container, 0, 0, 0, false);
		CrossLinks links = panel.AddComponent<CrossLinks>();
		links.crossLinksXMLDownloader = panel.AddComponent<CrossLinksXMLDownloader>();
		links.bannerXMLDownloader = panel.AddComponent<BannerXMLDownloader>();
		links.AppPanel = appPanel;
		links.AppsContainer = Obj("AppsContainer", panel);
		links.BannerPanel = Obj("Banner", panel, 0, -300);
		links.BannerPanel.AddComponent<BannerPanel>();
		links.BannerPanel.AddComponent<Image>();
		GameObject loading = links.LoadingAnimation = Obj("LoadingAnimation", panel);
		LoadingAnimation spinner = loading.AddComponent<LoadingAnimation>();
		spinner.OuterCircle = Image(Obj("OuterCircle", loading));
		spinner.InnerCircle = Image(Obj("InnerCircle", loading));
		links.NoConnection = Image(Obj("NoConnection", panel));
		GameObject bar = Obj("ButtonsBar", panel, 0, 300);
		ButtonsBar buttons = bar.AddComponent<ButtonsBar>();
		buttons.twitterButton = Image(Obj("TwitterButton", bar, -100, 0));
		buttons.facebookButton = Image(Obj("FacebookButton", bar, 100, 0));
		Image(Obj("CloseButton", panel, 800, 450));
		return panel;
	}
}
