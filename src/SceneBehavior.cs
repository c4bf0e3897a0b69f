using UnityEngine;

/// <summary>
/// Starts the scene: the player needs Init before its first Update.
/// </summary>
public class SceneBehavior : MonoBehaviour {
	public PlayerControls Player;

	void Start () {
		Player.Init();
	}//end Start
}//end SceneBehavior class
