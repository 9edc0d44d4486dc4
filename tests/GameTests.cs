/*
 * Drives the game with the same Play.Command lines and Engine frames as the console loop, then
 * checks the Engine.Draw text and component fields. Each test rebuilds the level table and reloads
 * Title, because GameObject.level and Time.timeScale are static and carry over between tests. A
 * frame is 1/60 s, so Engine.Run(seconds) runs seconds × 60 frames, and Press adds one frame after
 * its command.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {

	static Girl Girl => GameObject.Find("Girl").GetComponent<Girl>();
	/// <summary>
	/// FindObjectsOfType scans only active objects in the level, so the removed template never
	/// counts.
	/// </summary>
	static Imp[] Imps() => Object.FindObjectsOfType(typeof(Imp)).Cast<Imp>().ToArray();
	static Vector3 At(string name) => GameObject.Find(name).transform.position;

	static void Press(string command) {
		Play.Command(command);
		Engine.Run(0);
	}

	/// <summary>
	/// LoadLevel only records the name; the Run(0) frame clears the level and builds Title.
	/// </summary>
	static void StartTitle() {
		Play.Levels();
		Application.LoadLevel("Title");
		Engine.Run(0);
	}

	static void StartMain() {
		StartTitle();
		Press("GameControler.playGame");
	}

	static Imp[] WaitForImps() {
		// Steps single frames until an imp exists, giving up after 200 and then returning an empty
		// array.
		for (int frame = 0; frame < 200 && Imps().Length == 0; frame++) Engine.Run(0);
		return Imps();
	}

	[Fact]
	public void PlayOpensMainAndUnknownButtonsDoNothing() {
		StartTitle();
		Press("Nobody.playGame");
		Press("GameControler.nothing");
		Assert.Equal("Title", Engine.Draw());
		Press("GameControler.playGame");
		// Girl at Position6 and power 3 from sprites[devilPower - 1]; the template and the
		// inactive PausedModal are not drawn.
		Assert.Equal("Main\n  Girl (0.00, -3.00)\n  DevilPower (0.00, 0.00) power 3\n  TXT_HUD_NumberOfImps (0.00, 0.00) 0", Engine.Draw());
	}

	[Fact]
	public void GirlWalksToAnotherPositionAndEveryFifthMoveLowersThePower() {
		StartMain();
		// Stopping the respawner keeps imps out of this walking test.
		GameObject.Find("RespawnControler").SetActive(false);
		Girl.waitingTime = 1;
		// 1.1 s is 66 frames, past the one-second wait.
		Engine.Run(1.1f);
		Assert.NotEqual(6, Girl.position);
		Girl.waitingTime = 60;
		Engine.Run(30);
		Assert.True(Girl.transform.position == At("Position" + Girl.position));
		Girl.waitingTime = 0;
		Engine.Run(4 / 60f);
		Assert.Contains("DevilPower (0.00, 0.00) power 2", Engine.Draw());
		Engine.Run(10 / 60f);
		Assert.Contains("DevilPower (0.00, 0.00) power 1", Engine.Draw());
	}

	[Fact]
	public void OneOrTwoImpsAppearAtFreePositionsAfterTheWaitingTime() {
		StartMain();
		Engine.Run(1.9f);
		Assert.Empty(Imps());
		var imps = WaitForImps();
		Assert.InRange(imps.Length, 1, 2);
		var positions = imps.Select(imp => imp.transform.parent.gameObject.name).ToArray();
		Assert.DoesNotContain("Position6", positions);
		Assert.Equal(positions.Length, positions.Distinct().Count());
		Assert.All(imps, imp => Assert.True(imp.transform.position == imp.transform.parent.position));
	}

	[Fact]
	public void PauseStopsTimeAndGirlUntilUnpausedAndRestartOpensTitle() {
		StartMain();
		Girl.waitingTime = 0.5f;
		Engine.Run(1);
		Girl.waitingTime = 100;
		Press("GameControler.pauseGame");
		var walking = Girl.transform.position;
		Engine.Run(5);
		Assert.Contains("PausedModal", Engine.Draw());
		Assert.True(Girl.transform.position == walking);
		Assert.Empty(Imps());
		Press("GameControler.unPauseGame");
		Assert.DoesNotContain("PausedModal", Engine.Draw());
		Assert.False(Girl.transform.position == walking);
		Press("GameControler.pauseGame");
		Press("GameControler.restart");
		Assert.Equal("Title", Engine.Draw());
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ImpWalksTowardsTheGirlAndStopsWhilePaused() {
		StartMain();
		var imp = WaitForImps()[0];
		float Distance() => Vector3.Distance(imp.transform.position, At("Girl"));
		var start = Distance();
		Engine.Run(1);
		// 60 frames at 0.02 units per frame bring the imp 1.2 units closer, checked to three
		// decimals.
		Assert.Equal(start - 60 * 0.02f, Distance(), 3);
		Press("GameControler.pauseGame");
		var paused = Distance();
		Engine.Run(1);
		Assert.Equal(paused, Distance());
		Press("GameControler.unPauseGame");
		Assert.True(Distance() < paused);
	}

	[Fact]
	public void ClickingAnImpExpurgesIt() {
		StartMain();
		var imp = WaitForImps()[0];
		var at = imp.transform.position;
		// Offsets of 0.4 stay inside the 0.5 box that Engine.Click tests.
		var click = $"click {at.x + 0.4f} {at.y - 0.4f}";
		// Play.Command runs no frame itself, so between these commands the imp stays where at was
		// read and every click lands on it.
		Play.Command("click 0 0");
		Play.Command("GameControler.pauseGame");
		Play.Command(click);
		// A click while paused leaves the count at 0.
		Assert.Contains("TXT_HUD_NumberOfImps (0.00, 0.00) 0", Engine.Draw());
		foreach (var command in new[] { "GameControler.unPauseGame", click, click, "GameControler.pauseGame", "GameControler.unPauseGame" }) Play.Command(command);
		Assert.Contains("TXT_HUD_NumberOfImps (0.00, 0.00) 1", Engine.Draw());
		Assert.Equal("expurge", imp.GetComponent<AudioSource>().clip.name);
		// After one more frame the imp has not moved and is no longer among the active imps.
		Engine.Run(0);
		Assert.True(imp.transform.position == at);
		Assert.DoesNotContain(imp, Imps());
	}

	[Fact]
	public void AnImpReachingTheGirlRaisesThePowerAndAtFiveTheGameIsOver() {
		StartMain();
		Girl.devilPower = 4;
		var imp = WaitForImps()[0];
		Press($"click {imp.transform.position.x} {imp.transform.position.y}");
		// Up to 1000 frames, stopping once devilPower leaves 4.
		for (int frame = 0; frame < 1000 && Girl.devilPower == 4; frame++) Engine.Run(0);
		Assert.Contains("DevilPower (0.00, 0.00) power 5", Engine.Draw());
		Assert.All(Imps(), other => Assert.True(other.GetComponent<BoxCollider2D>().enabled));
		Engine.Run(0);
		// The level switch shows only after this extra frame, since LoadLevel just records the
		// name.
		Assert.Equal("GameOver\n  TXT_NumberOfImps (0.00, 0.00) 1", Engine.Draw());
		Press("GameOverControler.restart");
		Assert.Equal("Title", Engine.Draw());
	}
}
