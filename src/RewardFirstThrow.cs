/*
 * Holds the constants for a first-launch install report: the web API endpoint to post to and the
 * key that marks the first launch.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

public class RewardFirstThrow : MonoBehaviour {
    // 初回起動時に利用するCF-WebAPI用のURL
	public const string URL_INSERT_CF_APP_INSTALL_DATA = "http://203.0.113.10:8080/reward/rest/user/insert_install_info";

    // 初回起動を識別できるキー
	public const string INSERT_CF_APP_INSTALL_KEY = "com.obveza.firstlogin";

	private JsonOperation operation;
}
