/*
 * Static slots for device id, country, scene and a shared MonoBehaviour.
 */
using UnityEngine;
using Cross;
using JsonFx.Json;

public class Global : MonoBehaviour
{
	public static MonoBehaviour mono;
	public static SceneManager scene;
	public static string deviceId;
	public static string country;
}
