/*
 * Drives the player's death state from two notifications: when the player is destroyed it sets the
 * Animator's "hasDead" flag and moves the object to yvalueend, and play-again clears the flag and
 * moves it back to yvaluebegin.
 */
using UnityEngine;

public class PlayerAnimatorController : MonoBehaviour {

	private Animator animatorController;

	public float yvaluebegin;

	public float yvalueend;

	// Use this for initialization
	void Start () {
		animatorController = this.GetComponent<Animator> ();

		NotificationCenter.defaultCenter.addListener (OnPlayerDestroyed, NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.addListener (OnPressedPlayAgain, NotificationType.OnPressedPlayAgain);
	}

	void OnDestroy() {
		// Unregisters the same handlers and notification types that Start registered.
		NotificationCenter.defaultCenter.removeListener (OnPlayerDestroyed, NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.removeListener (OnPressedPlayAgain, NotificationType.OnPressedPlayAgain);
	}

	private void OnPlayerDestroyed(Notification note) {
		animatorController.SetBool ("hasDead", true);

		// Vector3 is a struct, so the position is copied, only y is changed, and the copy is
		// written back, keeping x and z.
		Vector3 tempPos = this.transform.localPosition;
		tempPos.y = yvalueend;
		this.transform.localPosition = tempPos;
	}

	private void OnPressedPlayAgain(Notification note) {
		animatorController.SetBool ("hasDead", false);

		Vector3 tempPos = this.transform.localPosition;
		tempPos.y = yvaluebegin;
		this.transform.localPosition = tempPos;
	}
}
