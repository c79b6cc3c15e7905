/*
 * Editor helper that works only when the set box is ticked in the inspector: OnValidate clears the
 * box and resizes the object's first two BoxCollider2D components into a cross. The first becomes
 * wide and minSizeXY tall, the second minSizeXY wide and tall.
 */
using UnityEngine;

 public class EditBoxCollider : MonoBehaviour {
    BoxCollider2D	boxCollider2DX;
    BoxCollider2D	boxCollider2DY;

	public Vector2	baseSize	= new Vector2( 211.0f, 106.0f );
	public Vector2	magnification	= new Vector2( 1.0f, 1.0f );

	Vector2	baseMagnification	= new Vector2( 0.75f, 0.75f );

	public float 	minSizeXY = 21;
	public bool		set	= false;

	void OnValidate()
	{
		if ( set == true ){
			// Clearing the flag makes it act as a one-shot button, so later inspector edits don't
			// resize again.
			set = false;

			if( boxCollider2DX == null || boxCollider2DY == null ){
				BoxCollider2D[] col = gameObject.GetComponents<BoxCollider2D>();
				if( col != null && col.Length >= 2){
					boxCollider2DX = col[0];
					boxCollider2DY = col[1];
				}
			}

			if( boxCollider2DX != null && boxCollider2DY != null ){
				// With the defaults the cross arms are 211 × 1 × 0.75 = 158.25 wide and 106 × 1 ×
				// 0.75 = 79.5 tall, each 21 thick.
				boxCollider2DX.size = new Vector2( (baseSize.x * magnification.x * baseMagnification.x), minSizeXY);
				boxCollider2DY.size = new Vector2( minSizeXY, (baseSize.y * magnification.y * baseMagnification.y) );
			}
        }
    }
}
