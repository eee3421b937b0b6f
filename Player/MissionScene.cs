/*
 * Part of the host's stand-in for the Unity player: the "Mission" scene. The periscope stand is
 * turned half round, so the camera and the torpedo gun look along -z: mines and icebergs lie
 * between z 0.5 and -1.5, the ship lane at z -3, MissCatcher at z -5. Torpedoes run at y -1,
 * under everything but the ships' hulls, mines and icebergs.
 */
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the mission scene. MissionControl.Awake reads tower, convoyDestination, icebergField,
	/// environments, mine and crossLevelControl, so all of them are set here.
	/// </summary>
	public static void Mission()
	{
		GameObject stand = Obj("Periscope", null, 0, 0, 2);
		// Turning 180° about y maps a local (x, y, z) to (-x, y, -z). RotateLeft, at local (-1.6,
		// -0.9, 0.5) under the camera, lands at world (1.6, -1.1, 1.5), which is on the view's
		// left because the camera looks along -z.
		stand.transform.localRotation = Quaternion.Euler(0, 180, 0);
		stand.AddComponent<AudioSource>();
		CameraControl periscope = stand.AddComponent<CameraControl>();
		GameObject camera = Obj("Main Camera", stand, 0, -0.2f, 0);
		// The tag makes this camera Camera.main, which Host uses to turn a clicked object's
		// position into a screen point.
		camera.tag = "MainCamera";
		periscope.MyCamera = camera.AddComponent<Camera>();
		// orthographicSize is half the view's height in world units, so an orthographic view here
		// is 2.4 units tall: y -1.4 to 1.0 around the camera at y -0.2.
		periscope.MyCamera.orthographicSize = 1.2f;

		// The controls sit on the camera, half a unit in front of it.
		GameObject gameMenu = Obj("GameMenu", camera);
		Button("RotateLeft", gameMenu, -1.6f, -0.9f, 0.5f, 0.3f, 0.3f);
		Button("RotateRight", gameMenu, 1.6f, -0.9f, 0.5f, 0.3f, 0.3f);
		GameObject fire = Button("FireButton", gameMenu, 1.1f, -0.9f, 0.5f, 0.3f, 0.3f);
		// Labels take viewport coordinates, so this one has no parent; only defaultSprite, which
		// is handed the button's GameObject, ties it to the fire button.
		Label("FireLabel", null, 0, 0, "Fire").gameObject.AddComponent<SpriteButton>().defaultSprite = fire;

		TorpedaStart launcher = stand.AddComponent<TorpedaStart>();
		// One unit below the stand, the gun sits at world (0, -1, 2), the depth the torpedoes run
		// at.
		launcher.TorpedaGun = Obj("TorpedaGun", stand, 0, -1, 0).transform;
		GameObject torpedo = launcher.Torpeda = Picture("Torpeda", null);
		torpedo.AddComponent<Collider>().size = new Vector3(0.05f, 0.05f, 0.1f);
		Torpeda torpedoScript = torpedo.AddComponent<Torpeda>();
		torpedoScript.crossLevelControl = Host.crossLevelControl;
		torpedoScript.smallExplosion = Prefab(Picture("SmallExplosion", null));
		torpedoScript.smallExplosion.AddComponent<explosion>();
		Prefab(torpedo);

		GameObject masterLight = Obj("MasterLight");
		masterLight.AddComponent<Light>();
		masterLight.AddComponent<MasterLightControl>().crossLevelControl = Host.crossLevelControl;

		MissionControl control = Obj("MissionControl").AddComponent<MissionControl>();
		control.crossLevelControl = Host.crossLevelControl;
		// Awake activates only the entry whose index equals the settings' environment. A value of
		// 1 shows PolarSea and hides Sea, and a value outside 0 to 1 shows neither.
		control.environments = new[] { Environment("Sea", false), Environment("PolarSea", true) };
		FogControl fog = Picture("Fog", null, 0, 0.1f, -2).AddComponent<FogControl>();
		fog.minX = -0.5f;
		fog.maxX = 0.5f;
		// Built inactive: Awake shows the tower only in protect missions and the destination only
		// in convoy missions.
		control.tower = Picture("Tower", null, 0, 0.3f, -2.5f, false);
		control.convoyDestination = Obj("ConvoyDestination", null, 1.7f, 0.5f, -3, false);
		control.convoyDestination.AddComponent<Collider>().size = new Vector3(0.2f, 0.4f, 0.4f);
		// Each FireZone is one unit wide: the one at x -1.4 spans -1.9 to -0.9, and the one at 1.4
		// spans 0.9 to 1.9.
		foreach (float x in new[] { -1.4f, 1.4f })
			Obj("FireZone", null, x, 0.5f, -3).AddComponent<Collider>().size = new Vector3(1, 0.4f, 0.4f);
		// The collider spans x -4 to 4 and y -1.5 to -0.5, so a torpedo at y -1 that passes the
		// ship lane within that width reaches it.
		Obj("MissCatcher", null, 0, -1, -5).AddComponent<Collider>().size = new Vector3(8, 1, 0.2f);

		// Awake copies the mine at this y with a random x and z. Its collider then spans y -1.125
		// to -0.975, which holds the torpedo depth of -1.
		control.mine = Picture("Mine", null, 0, -1.05f);
		control.mine.AddComponent<Collider>().size = new Vector3(0.15f, 0.15f, 0.15f);
		control.mine.AddComponent<MineControl>();
		Prefab(control.mine);
		GameObject iceberg = Picture("Iceberg", null, 0, -0.9f);
		// The collider spans y -1.0 to -0.8, and a torpedo's collider spans y -1.025 to -0.975, so
		// the two overlap only from -1.0 to -0.975.
		iceberg.AddComponent<Collider>().size = new Vector3(0.3f, 0.2f, 0.3f);
		IcebergControl drift = iceberg.AddComponent<IcebergControl>();
		drift.icebergSprite_1 = Art("iceberg1");
		drift.icebergSprite_2 = Art("iceberg2");
		drift.mySprite = iceberg;
		control.icebergField = Obj("IcebergField", null, 0, 0, 0, false);
		control.icebergField.AddComponent<IcebergFieldControl>().iceberg = Prefab(iceberg);

		GameObject blastSound = Prefab(Obj("BlastSound"));
		blastSound.AddComponent<AudioSource>();
		GameObject missile = Prefab(Picture("Missile", null));
		missile.AddComponent<explosion>();
		// Ship places each template at (x, 0, -3). Update sends every target at x 2 whatever this
		// gives, so only the civilian's x of 0 is kept, when Awake sends it in pirate missions.
		control.lightShip = Ship("LightShip", ShipController.ShipType.light, 2, blastSound, missile);
		control.mediumShip = Ship("MediumShip", ShipController.ShipType.medium, 2, blastSound, missile);
		control.heavyShip = Ship("HeavyShip", ShipController.ShipType.heavy, 2, blastSound, missile);
		control.pirateShip = Ship("PirateShip", ShipController.ShipType.medium, 2, blastSound, missile);
		control.civilianShip = Ship("CivilianShip", ShipController.ShipType.civilian, 0, blastSound, missile);

		// The mission GUI: ships left, platform health, one icon per torpedo.
		GameObject gui = control.missionGUI = Obj("MissionGUI", camera, 1.2f, 0.9f, 0.5f);
		MissionGUIControl guiControl = gui.AddComponent<MissionGUIControl>();
		// MissionControl ends a mission for lack of torpedoes by this GUI's torpedaAmmount, not
		// its own, and only once no Torpeda(Clone) is left.
		guiControl.missionControl = control.gameObject;
		guiControl.shipsDestroyedText = Label("GUI_Ships_to_destroy", null, 0, 0).gameObject;
		guiControl.shipsDestroyedText.AddComponent<GUIDestroyCounter>().sprite = Picture("GUI_ship", gui, -2.6f, 0);
		guiControl.platformHealthText = Label("GUI_platform_health", null, 0.1f, 0.85f).gameObject;
		guiControl.platformHealthText.SetActive(false);
		guiControl.guiTower = Picture("GUI_tower", gui, -2.6f, -0.15f, 0, false);
		guiControl.guiTorpeda = Prefab(Picture("GUI_torpeda", null));

		GameObject complete = control.missionCompleteMenu = Obj("MissionCompleteMenu", null, 0, 0, 0, false);
		control.resultText = Label("ResultText", complete, 0.4f, 0.6f);
		control.resultText.gameObject.AddComponent<AudioSource>();
		control.resultText.gameObject.AddComponent<AutoType>();
		PauseMenu(camera, gameMenu, complete);
	}

	/// <summary>
	/// Environments are inactive backdrops at z -4, behind the ship lane. Each carries a light
	/// whose iceLevel flag is the second argument.
	/// </summary>
	static GameObject Environment(string name, bool ice)
	{
		GameObject environment = Picture(name, null, 0, 0, -4, false);
		GameObject light = Picture(name + "Light", environment);
		light.AddComponent<Light>();
		light.AddComponent<SpriteLightControl>().iceLevel = ice;
		return environment;
	}

	static GameObject Ship(string name, ShipController.ShipType type, float x, GameObject blastSound, GameObject missile)
	{
		GameObject ship = Obj(name, null, x, 0, -3);
		// The hull is 2.4 tall, spanning y -1.2 to 1.2 around the lane, so it reaches down to the
		// torpedo depth of -1.
		ship.AddComponent<Collider>().size = new Vector3(0.6f, 2.4f, 0.4f);
		ShipController controller = ship.AddComponent<ShipController>();
		controller.shipType = type;
		controller.crossLevelControl = Host.crossLevelControl;
		controller.BlastSound = blastSound;
		controller.missile = missile;
		controller.blast = Picture("Blast", ship, 0, 0, 0, false);
		controller.shootingPoint = Obj("ShootingPoint", ship, 0, 0.2f);
		controller.spriteContainer = Obj("SpriteContainer", ship);
		// Exactly one sprite starts active: LightShip shows LightShipSprite with PirateSprite
		// hidden, and only PirateShip the reverse.
		controller.normalSprite = Picture(name + "Sprite", controller.spriteContainer, 0, 0, 0, name != "PirateShip");
		controller.pirateSprite = Picture("PirateSprite", controller.spriteContainer, 0, 0, 0, name == "PirateShip");
		return Prefab(ship);
	}

	/// <summary>
	/// Builds the pause control. The Yes and No buttons are handed to no field, so scripts reach
	/// them by name.
	/// </summary>
	static void PauseMenu(GameObject camera, GameObject gameMenu, GameObject complete)
	{
		GameObject holder = Obj("PauseControl");
		PauseMenu pause = holder.AddComponent<PauseMenu>();
		pause.buttonSound = holder.AddComponent<AudioSource>();
		pause.gameMenu = gameMenu;
		pause.pauseSprite = Art("pause");
		pause.playSprite = Art("play");
		pause.pauseButton = pause.pauseButtonCollider = Button("PauseButton", camera, -1.8f, 0.9f, 0.5f, 0.2f, 0.2f);
		pause.pauseButton.GetComponent<SpriteRenderer>().sprite = pause.pauseSprite;

		GameObject texts = pause.pauseMenu = Obj("PauseMenuTexts", null, 0, 0, 0, false);
		pause.header = Label("PauseHeader", texts, 0.5f, 0.75f).gameObject;
		pause.headerText = pause.header.guiText;
		pause.restartButtonText = Label("RestartLabel", texts, 0.5f, 0.58f);
		pause.exitButtonText = Label("ExitLabel", texts, 0.5f, 0.42f);
		GameObject sprites = pause.pauseMenuSprites = Obj("PauseMenuSprites", camera, 0, 0, 0.5f, false);
		pause.restartButton = Button("RestartButton", sprites, 0, 0.2f);
		pause.exitButton = Button("ExitButton", sprites, 0, -0.2f);

		GameObject confirm = pause.confirmMenu = Obj("ConfirmMenu");
		ConfirmMenuText confirmTexts = confirm.AddComponent<ConfirmMenuText>();
		confirmTexts.confirmMenuHeaderText = Label("ConfirmHeader", confirm, 0.5f, 0.7f);
		confirmTexts.acceptButtonText = Label("AcceptLabel", confirm, 0.4f, 0.42f);
		confirmTexts.exitButtonText = Label("DeclineLabel", confirm, 0.6f, 0.42f);
		Prefab(confirm);
		GameObject confirmSprites = pause.confirmMenuSprites = Obj("ConfirmMenuSprites", camera, 0, 0, 0.5f, false);
		Button("YesButton", confirmSprites, -0.4f, -0.2f);
		Button("NoButton", confirmSprites, 0.4f, -0.2f);

		// At z 0.4 the loading image sits nearer the camera than the menus at 0.5.
		pause.loadingImage = Picture("LoadingImage", camera, 0, 0, 0.4f, false);
		pause.MissionCompleteMenu = complete;
	}
}
