/*
 * Checks the right-hand aim stick: a left-side touch leaves it idle, a right-side finger moves it
 * by its drag, a long drag stops at length one, and lifting clears it a frame later.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JoystickTests {

	[Fact]
	public void AimStickFollowsAFingerOnItsOwnHalfOnly() {
		Game game = new Game();
		game.Do("press Play");
		Joystick aim = GameMaster.GM.HeroWeaponScript.JoystickRightScript;
		game.Do("touch 1 300 300");
		Assert.Equal(0, aim.tapCount);
		Assert.Equal(Vector2.zero, aim.position);
		game.Do("touch 2 1000 400");
		game.Do("touch 2 1030 360");
		Assert.Equal(1, aim.tapCount);
		// A drag of 30, -40 pixels from where the finger went down reads as 0.3, -0.4.
		Assert.Equal(0.3f, aim.position.x, 3);
		Assert.Equal(-0.4f, aim.position.y, 3);
		game.Do("touch 2 1600 400");
		Assert.Equal(1f, aim.position.magnitude, 3);
		game.Do("lift 2");
		game.Do("frames 1");
		Assert.Equal(0, aim.tapCount);
		Assert.Equal(Vector2.zero, aim.position);
	}
}
