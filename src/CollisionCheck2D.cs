/*
 * Forwards 2D collision enter and exit events to stationaryMove, ignoring any body tagged
 * "Animal".
 */
using UnityEngine;

/// <summary>
/// 押し出し判定を確認するスクリプト
/// </summary>
public class CollisionCheck2D : MonoBehaviour {

	[SerializeField]
	private StationaryMove stationaryMove;

	void OnCollisionEnter2D(Collision2D col)
	{
		if(col.rigidbody.tag=="Animal"){
			return;
		}

		stationaryMove.OnCollisionEnter2D(null);
	}
	
	void OnCollisionExit2D(Collision2D col)
	{
		if(col.rigidbody.tag=="Animal"){
			return;
		}

		stationaryMove.OnCollisionExit2D(null);
	}
}
