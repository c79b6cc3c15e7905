/*
 * On every collision enter, stay and exit, reports this object's local position to
 * CatManager.CollisionBuilding and then resets it to zero. Each report therefore carries only the
 * displacement since the previous reset.
 */
using UnityEngine;

public class CollisionCheck2DAnimal : MonoBehaviour {

	[SerializeField]
	private CatManager catManager;

	void OnCollisionEnter2D(Collision2D col)
	{
		CheckCollision();
	}

	void OnCollisionStay2D(Collision2D col)
	{
		CheckCollision();
	}

	void OnCollisionExit2D(Collision2D col)
	{
		CheckCollision();
	}

	/// <summary>
	/// Checks the collision.
	/// </summary>
	private void CheckCollision()
	{
		catManager.CollisionBuilding(transform.localPosition);
		transform.localPosition = Vector3.zero;
	}
}
