using UnityEngine;

/// <summary>
/// Base of the mini-games: fades the game in, and its close button keeps the game's state and
/// tells the controller the game was cancelled.
/// </summary>
public class Game_Base : MonoBehaviour {

	public void FadeIn() {
		GetComponent<CanvasGroup>().alpha = 0;
		LeanTween.value(gameObject, UpdateFadeIn, 0f, 1f, GlobalSetting.Config.GameFadeIn);
	}

	public void UpdateFadeIn(float val) {
		GetComponent<CanvasGroup>().alpha = val;
	}

	public virtual void SaveGameData() {
	}

	public void BtnCloseClick() {
		SaveGameData();
		GT.SendMSG2Ctrl("Game_Cancel");
	}
}
