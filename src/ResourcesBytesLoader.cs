using UnityEngine;

/// <summary>
/// Shows one help or tutorial sheet: Set loads the image stored under Resources at the given
/// path and puts it on the sheet's renderer, drawn inside uiPanel when one is given.
/// </summary>
public class ResourcesBytesLoader : MonoBehaviour
{
	// 表示するパネル
	public UIPanel uiPanel;
	// 画像を表示するレンダラー
	public SpriteRenderer spriteRenderer;

	public void Set(string resourcesPath)
	{
		// パネルの中に描画する
		if (uiPanel != null)
		{
			spriteRenderer.transform.parent = uiPanel.transform;
		}

		spriteRenderer.sprite = Resources.Load(resourcesPath, typeof(Sprite)) as Sprite;
	}
}
