using UnityEngine;

public class LabelEraseNewLine : MonoBehaviour {

	private UILabel label;
	private string text;

	// Use this for initialization
	private void Start () {
		label = gameObject.GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	private void Update () {
		if(label == null)return;
		
		// Strips newlines every frame, so text assigned later is also flattened.
		label.text = label.text.Replace("\n", string.Empty);
	}
}
