using UnityEngine;

/// <summary>
/// Breathing animation: the object's scale swells and shrinks slowly. Removing the component
/// stops it (the login bonus does so once a day's icon is stamped).
/// </summary>
public class BreathMove : MonoBehaviour
{
	//拡大率の幅
	public float amplitude = 0.05f;
	//1秒あたりの角速度
	public float speed = 3f;

	private Vector3 baseScale;
	private float timer = 0f;

	void Start()
	{
		baseScale = transform.localScale;
	}

	void Update()
	{
		timer += Time.deltaTime;
		transform.localScale = baseScale * (1f + amplitude * (float)System.Math.Sin(timer * speed));
	}

	void OnDestroy()
	{
		transform.localScale = baseScale;
	}
}
