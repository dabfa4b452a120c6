using UnityEngine;

/// <summary>
/// The in-game store. Gold goes through the GameController, so the header counts it up.
/// </summary>
public class StoreManager : MonoBehaviour {

	public void addCoins(int value) {
		FindObjectOfType<GameController>().UpdateGold(value);
	}
}
