/*
 * Checks that a bullet in the Game scene flies at 250 along x and is gone after three seconds, and
 * that the singleton's Instance creates one shared instance.
 */
using UnityEngine;
using Xunit;

public class OtherTests : Play {

	[Fact]
	public void BulletFliesAlongItsFacingAndIsRemovedAfterThreeSeconds() {
		Run("scene Game");
		Assert.Equal(new Vector3(250f, 0f, 0f), Find<Rigidbody>("Bullet").velocity);
		Run("wait 2.9");
		Assert.NotNull(GameObject.Find("Bullet"));
		Run("wait 0.2");
		Assert.Null(GameObject.Find("Bullet"));
	}

	[Fact]
	public void SingletonGivesTheOneInstanceCreatingItWhenThereIsNone() {
		GameControllerSingleton instance = GameControllerSingleton.Instance;
		Assert.Same(instance, GameControllerSingleton.Instance);
		Assert.Equal(1, Count("GameControllerSingleton"));
	}
}
