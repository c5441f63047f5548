using UnityEngine;

/// <summary>
/// The main scene, as far as the field scene, the store and the share call it.
/// </summary>
public class MainScene : MonoBehaviour {
	public GameData MyGameData;
	public int LangCode;

	public GameObject GemText;
	public GameObject AlramWindow;
	public GameObject AlramText;

	void Awake() {
		LangCode = SecurityPlayerPrefs.GetInt("djsdj", 0);
	}

	/// <summary>
	/// The store page of this app, in that language. Any other code, -1 among them, gives English.
	/// </summary>
	public static string GetAppLink(int LangCode) {
		string Lang = "en";
		if(LangCode == 1) {
			Lang = "ko";
		} else if(LangCode == 2) {
			Lang = "ja";
		} else if(LangCode == 3) {
			Lang = "zh";
		}
		return "https://play.google.com/store/apps/details?id=" + Application.identifier + "&hl=" + Lang;
	}

	public void OnClickShowAlram(string Text, string Title, string Button) {
		AlramText.GetComponent<UILabel>().text = Text;
		AlramWindow.SetActive(true);
	}

	public void UpdateValueRelated() {
		GemText.GetComponent<UILabel>().text = (SecurityPlayerPrefs.GetInt("FreeGem", 0) + SecurityPlayerPrefs.GetInt("PayGem", 0)).ToString();
	}
}
