using UnityEngine;

/// <summary>
/// Enemy bike as the player sees it: pushed aside by its side propeller, recoiling after ramming the
/// player from behind, and wrecked when the player is destroyed by it.
/// </summary>
public class EnemyBehaviour : MonoBehaviour {
	public float Force = 10;		// impulse of the side propeller and of the recoil
	public bool Dead;

	public void Destroyed(){
		Dead = true;
	}//end Destroyed

	public void ForceSide(){
// Pushes toward the side of the lane the enemy is on.
		float side = transform.position.x >= 0 ? 1 : -1;
		GetComponent<Rigidbody>().AddForce(new Vector3(side * Force, 0, 0), ForceMode.Impulse);
	}//end ForceSide

	public void HitPlayer(){
// Having rammed the player from behind, it falls back.
		GetComponent<Rigidbody>().AddForce(new Vector3(0, 0, -Force), ForceMode.Impulse);
	}//end HitPlayer
}//end EnemyBehaviour class
