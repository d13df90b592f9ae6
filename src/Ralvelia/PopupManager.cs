using UnityEngine;

namespace Ralvelia
{
	// The news pop-up: while it is up (DRAWING_POPUP) RGame takes no input; a tap anywhere closes it.
	public class PopupManager : MonoBehaviour
	{
		public static bool DRAWING_POPUP = false;
		private static string popup_text = string.Empty;

		public static void ShowPopup(string text)
		{
			if (GameObject.Find("PopupManager") == null) new GameObject("PopupManager").AddComponent<PopupManager>();
			popup_text = text;
			DRAWING_POPUP = true;
			Debug.Log("POPUP: " + text);
		}

		void OnGUI()
		{
			if (DRAWING_POPUP && GUI.Button(new Rect(0, 0, Screen.width, Screen.height), popup_text))
			{
				DRAWING_POPUP = false;
			}
		}
	}
}
