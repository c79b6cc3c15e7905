/*
 * Copies uiLabel's text into textMesh every frame, mirroring the label.
 */
using UnityEngine;

public class InputName : MonoBehaviour {
	public UILabel textMesh;
	public UILabel uiLabel;
	void Start () {
	}

	void Update () {
		UpdateInput();
	}

	private void UpdateInput() {
		textMesh.text = uiLabel.text;
	}
}
