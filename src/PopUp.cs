using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popup prefab: a title, a message and one button whose action is carried out by name. The
/// close button only closes it.
/// </summary>
public class PopUp : MonoBehaviour {

	public Text titleTxt;
	public Text messageTxt;
	public Text buttonTxt;

	private string action;

	public void setPopUp(string title, string message, string buttonText, string action) {
		titleTxt.text = title;
		messageTxt.text = message;
		buttonTxt.text = buttonText;
		this.action = action;
	}

	/// <summary>
	/// The button: carries out the action, then closes the popup. "ok" only closes it.
	/// </summary>
	public void OnButton() {
		GameController gameController = FindObjectOfType<GameController>();
		GamePlayController gamePlay = FindObjectOfType<GamePlayController>();
		if (action == "quit") {
			Application.Quit();
		} else if (action == "energyPurchase") {
			// As the message says: 1 energy for 100 cash, and only if the cash covers it.
			if (gameController.buyFromCash(100)) {
				gameController.EnergyAdd(1);
			}
		} else if (action == "nocash") {
			gameController.OpenMenu("GameStore");
		} else if (action == "addreward") {
			// The popup's message names 100 cash; the ad code that opens it adds none itself.
			gameController.UpdateCash(100);
		} else if (action == "continuegame") {
			// Undoes OnContinue: the countdown stops and the level comes back.
			gamePlay.StopCoroutine("WaitCall");
			gamePlay.ContinueObj.SetActive(false);
			gamePlay.ControllerObj.SetActive(true);
			gamePlay.ActivateEnemies();
		} else if (action == "review") {
			Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
			PlayerPrefs.SetString("Review", "Done");
		} else if (action == "sens") {
			// The first-level hint held the level paused until now.
			gamePlay.setPauseStatus(false);
		}
		OnClose();
	}

	public void OnClose() {
		Destroy(gameObject);
	}
}
