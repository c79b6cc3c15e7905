/*
 * Fits this camera's viewport to the on-screen rectangle between two world transforms as seen by a
 * source camera. It scales the orthographic size by the same height ratio, in the editor as well.
 */
using UnityEngine;

[RequireComponent( typeof( Camera ) )]
[ExecuteInEditMode]
public class UIViewportCustom : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	Camera mCam;

	void Start ()
	{
	 	mCam = GetComponent<Camera>();
		if (sourceCamera == null)
		{
			sourceCamera = Camera.main;
		}
	}
	
	void LateUpdate ()
	{
		if( topLeft != null && bottomRight != null )
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint( topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint( bottomRight.position);

			// With a 1000x800 screen, tl (100,600) and br (500,200) give the rect (0.1, 0.25, 0.4,
			// 0.5).
			Rect r = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

			float sd;

			// A taller-than-wide source viewport measures against the full screen height, and any
			// other against its own pixel height; 400 px over 800 gives size 0.5 × fullSize.
			if( sourceCamera.rect.height > sourceCamera.rect.width )
			{
				sd = Screen.height;
			}
			else
			{
				sd = Screen.height * sourceCamera.rect.height;
			}

			float ratio = ( tl.y - br.y ) / sd;
			float osize = fullSize * ratio;

			if (r != mCam.rect) mCam.rect = r;
			if (mCam.orthographicSize != osize) mCam.orthographicSize = osize;
		}
	}
}
