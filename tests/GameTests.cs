/*
 * Plays the example scene through its text commands and checks the game's fields after each step:
 * start, fading lights, cashing out, game over and replay. Each test builds its own Scene, and
 * time passes only through wait commands.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job, through the example's scene and commands; the delays are fixed before Play.
public class GameTests
{
	private readonly Scene scene = new Scene();
	private GameManager game => scene.game;

	private void Play(float delay)
	{
		// Equal ends fix the delay, replacing the (2, 4) pair that Scene gives every light.
		game.delayPerLight = Enumerable.Repeat(new Vector2(delay, delay), 10).ToArray();
		scene.Command("play");
	}

	private void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			scene.Command(command);
		}
	}

	private float Level(int index)
	{
		// The red channel is the level: 1 when fully lit, 0 at the black offColor.
		return game.lightSlots[index].GetComponent<Renderer>().material.color.r;
	}

	private bool AllLit()
	{
		return Enumerable.Range(0, 10).All(i => Level(i) == 1);
	}

	[Fact]
	public void StartAndPlay()
	{
		Assert.True(game.preGameUI.activeSelf);
		Play(2);
		Assert.False(game.preGameUI.activeSelf);
		Assert.True(AllLit());
		Assert.Equal("Goodies: 0", game.pointsText.text);
		Assert.Equal("Next Light eta 02 sec", game.countdownText.text);
	}

	[Fact]
	public void LightsGoOut()
	{
		Play(2);
		Run("wait 1");
		// With 2 s delays, the top light is expected to be mid-fade after 1 s and out after 2.5 s,
		// having fired PlayAnim once.
		Assert.InRange(Level(9), 0.3f, 0.7f);
		Run("wait 1.5");
		Assert.Equal(0, Level(9));
		Assert.Equal(1, game.lightSlots[9].GetComponent<Animator>().triggers["PlayAnim"]);
		Assert.InRange(Level(8), 0.5f, 0.99f);
		Assert.StartsWith("Next Light eta", game.countdownText.text);
		Run("wait 7");
		Assert.Equal(0, Level(6));
		Assert.Equal("You're on your own now, good luck", game.countdownText.text);
	}

	[Fact]
	public void CashOut()
	{
		Play(2);
		Run("hover", "press");
		Assert.Equal("Goodies: 10", game.pointsText.text);
		Assert.Equal("+10", game.additionPointsText.text);
		Assert.InRange(game.additionPointsText.alpha, 0.9f, 1f);
		// A second press within the next second is expected to add nothing, by which time the +10
		// has faded to alpha 0 and its y is back at 0.
		Run("wait 1", "press");
		Assert.Equal(0, game.additionPointsText.alpha);
		Assert.Equal(0, game.additionPointsText.rectTransform.anchoredPosition.y);
		Assert.Equal("Goodies: 10", game.pointsText.text);
		Run("wait 4", "hover", "press");
		Assert.Equal("Goodies: 40", game.pointsText.text);
		Assert.True(AllLit());
	}

	[Fact]
	public void GameOver()
	{
		Play(1);
		Run("wait 15", "hover", "press");
		Assert.Equal("Awww mayyyn", game.countdownText.text);
		Assert.Contains("at least you got 0 goodies", scene.Screen());
		// ContainsKey rather than a zero count, because the Animator stub creates a trigger's key
		// only when the trigger is first set.
		Assert.False(game.cacheOutButton.GetComponent<Animator>().triggers.ContainsKey("Pressed"));
		Assert.Equal("Goodies: 0", game.pointsText.text);
	}

	[Fact]
	public void PlayAgain()
	{
		Play(1);
		Run("hover", "press", "wait 15", "again");
		Assert.Equal("Goodies: 0", game.pointsText.text);
		Assert.True(AllLit());
		Assert.False(game.postGameUI.activeSelf);
	}
}
