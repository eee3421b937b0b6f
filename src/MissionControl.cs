using UnityEngine;

public class MissionControl : MonoBehaviour {

	public int torpedaAmmount;
	public int platformHealth;
	public int shipsToDestroy;
	public int shipsDestroyed;

	public bool civilianHit;
	public bool civilianHijacked;
	public bool convoyLeft;
}
