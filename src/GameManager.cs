/*
 * Holds shared game settings with no logic: selected unit, player team, UI and camera flags, and
 * camera speed.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	public CharacterStats selectedUnit;
	public int playerTeam;
	public GameObject unitControls;
	public bool doubleClick;
	public bool overUIElement;
	public GameObject cameraMover;
	public bool ignorePlayer;
	public float cameraSpeed = .3f;
}
