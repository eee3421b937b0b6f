/*
 * The data one scene hands the next. The host makes one such object as an asset and hands it to
 * every scene: the menu writes the mission settings, the mission writes the return flags.
 */
using UnityEngine;

public class CrossLevelControl : MonoBehaviour {

	// Same order as ShipController.MissionType, so one converts to the other by value.
	public enum MissionType {combat, sniper, convoy, protect, pirate, classic};
	public MissionType missionType;
	public int missionIndex;

	public int shipsToDestroy;
	public int torpedaAmmount;
	public bool allowLight;
	public bool allowMedium;
	public bool allowHeavy;
	public bool isNight;
	public bool hasMines;
	public bool hasIcebergs;
	public int environment;
	public string missionDescription;

	public bool startBackToClassicAnimation;
	public bool startBackToWorldMapAnimation;
	public bool showRankUpMenu;
}
