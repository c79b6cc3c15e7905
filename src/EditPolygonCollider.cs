/*
 * Copies the inspector-edited polyPoints array onto the object's PolygonCollider2D on every
 * inspector change; the property looks up the collider once and caches it.
 */
using UnityEngine;
 
 public class EditPolygonCollider : MonoBehaviour
{
	PolygonCollider2D		mPolygonCollider2D;
	private	PolygonCollider2D	polygonCollider2D {
		get
		{
			if (mPolygonCollider2D == null)
			{
				mPolygonCollider2D = gameObject.GetComponent<PolygonCollider2D>();
			}
			return mPolygonCollider2D;
		}
	}

	public	Vector2[]	polyPoints	= new Vector2[3];

	void OnValidate()
	{
		polygonCollider2D.points	= polyPoints;
	}
}
