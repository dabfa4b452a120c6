/*
 * Gives GameControllerSingleton through the generic Singleton base, with no members.
 */
using UnityEngine;

public class GameControllerSingleton : Singleton<GameControllerSingleton> {
	
}
