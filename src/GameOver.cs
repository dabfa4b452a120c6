/*
 * Holds a GameController reference, GameC, set in the Inspector.
 */
using UnityEngine;

public class GameOver : MonoBehaviour {

	public GameController GameC;

}
