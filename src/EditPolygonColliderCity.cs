/*
 * Builds a diamond-shaped PolygonCollider2D from a base tile size, scaled by magnification and a
 * fixed 0.9 factor. The rebuild runs in OnValidate when set is ticked in the inspector, or from
 * code through Set, which stores a new magnification and forces the rebuild.
 */
using UnityEngine;

public class EditPolygonColliderCity : MonoBehaviour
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

	public	Vector2	baseSize	= new Vector2( 211.0f, 106.0f );
	public	Vector2	magnification	= new Vector2( 1.0f, 1.0f );
	
	readonly Vector2	baseMagnification	= new Vector2( 0.9f, 0.9f );

	public	bool		set	= false;

	void OnValidate()
	{
		if ( set == true ){
			set = false;

			Vector2[] polyPoints	= new Vector2[ 4 ];

			if( polyPoints != null && polyPoints.Length >= 4 )
			{
				// Half sizes are used because the points are offsets from the center. With the
				// defaults, sizeX = 211 × 0.9 × 0.5 = 94.95 and sizeY = 106 × 0.9 × 0.5 = 47.7.
				float sizeX = baseSize.x * magnification.x * baseMagnification.x * 0.5f;
				float sizeY = baseSize.y * magnification.y * baseMagnification.y * 0.5f;

				// Points run top, right, bottom, left around the center.
				polyPoints[ 0 ]	= new Vector2(		    0.0f,  sizeY );
				polyPoints[ 1 ]	= new Vector2(  sizeX,		   0.0f);
				polyPoints[ 2 ]	= new Vector2(		    0.0f, -sizeY);
				polyPoints[ 3 ]	= new Vector2( -sizeX,		   0.0f);
			}

			polygonCollider2D.points = polyPoints;
        }
    }

	public	void	Set( Vector2 newMagnification )
	{
		magnification	= newMagnification;
		// The flag has to be raised first, otherwise OnValidate returns without changing the
		// collider.
		set				= true;
		OnValidate();
	}
}
