/*
 * Once the Title scene has loaded, the object is shown only while the camera viewport starts at
 * the bottom edge and spans the full height.
 */
using UnityEngine;

public class iOSBackground : MonoBehaviour
{
	[SerializeField] private Camera activeCheckCamera = null;
	[SerializeField] private GameObject activeCheckObject = null;
	
	private bool titleOkFlag = false;

	// Update is called once per frame
	void Update ()
	{
		if ( ( activeCheckCamera == null ) || ( activeCheckObject == null ) )
		{
			return;
		}

		if( !titleOkFlag && ( Application.loadedLevelName == "Title" ) )
		{
			titleOkFlag = true;
		}

		if( !titleOkFlag )
		{
			return;
		}

		activeCheckObject.SetActive( ( activeCheckCamera.rect.y == 0.0f )&&( activeCheckCamera.rect.height==1.0f));
	}
}
