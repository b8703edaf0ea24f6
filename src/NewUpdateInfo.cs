/*
 * Popup that announces a new app version: Awake keeps the first instance and fills its texts from
 * LocaleManager, ShowUpdateInfo refreshes them and shows UpdateInfo, and CloseUpdateInfo shrinks
 * UpdatePanel to zero while a matching 0.25 s wait hides UpdateInfo afterwards.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityApp.Foundation;

public class NewUpdateInfo : MonoBehaviour
{

	public static NewUpdateInfo Instance;
	public static Vector3 V_0_0_0 = new Vector3 (0, 0, 0);
	public static bool isOpen;
	public string BUNDLE_VERSION;
	public GameObject UpdateInfo;
	public GameObject UpdatePanel;
	public Text newupdateText;
	public Text newCharacterText;

	void Awake ()
	{
		if (Instance == null) {
			Instance = this;
			UpdateUIText ();
		}
		// The key joins identifier and version, so isNewUpdate reports true once per installed
		// version; every instance sets it, not only the first.
		BUNDLE_VERSION = Application.identifier + "-" + Application.version;
	}

	void UpdateUIText ()
	{
		newupdateText.text = LocaleManager.Translate ("newupdate");
		newCharacterText.text = LocaleManager.Translate ("new_char");
	}

	// Use this for initialization
	void Start ()
	{

	}

	public void ShowUpdateInfo ()
	{
		UpdateUIText ();

		isOpen = true;
		UpdateInfo.SetActive (true);
	}

	public void CloseUpdateInfo ()
	{
		StartCoroutine (Actions._ZoomTo (UpdatePanel, V_0_0_0, 0.25f));
		StartCoroutine (_CloseAll (0.25f));
		// Cleared at once, while the closing animation is still running.
		isOpen = false;
	}

	IEnumerator _CloseAll (float duration)
	{
		float t = 0.0f;
		while (t < 1) {
			t += Time.deltaTime / duration;
			yield return null;
		}
		UpdateInfo.SetActive (false);
	}

	/// <summary>
	/// Marks this version as seen on the first call, which alone returns true.
	/// </summary>
	public bool isNewUpdate ()
	{
		if (PlayerPrefs.GetInt (BUNDLE_VERSION) == 0) {
			PlayerPrefs.SetInt (BUNDLE_VERSION, 1);
			return true;
		} else {
			return false;
		}
	}

}
