using UnityEngine;

/// <summary>
/// On each animal. TimetoAlert puts the animal on alert; the flag is all there is of its AI here.
/// </summary>
public class Enemy_Controller : MonoBehaviour {

	public bool isAlert;

	public void TimetoAlert() {
		isAlert = true;
	}
}
