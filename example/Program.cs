// Does the engine's part: builds the scene in code, delivers the engine's messages, lets time pass
// frame by frame and prints what the screen shows. Reads one command a line from standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using MEC;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Building the scene also delivers Awake to every object and Start to the game, so the first
// printed screen already shows the pre-game state.
Scene scene = new Scene();
Console.WriteLine(scene.Screen());
string line;
// ReadLine gives null at the end of input, which ends the loop; every line, even one that matches
// no command, is followed by a fresh screen.
while ((line = Console.ReadLine()) != null)
{
	scene.Command(line);
	Console.WriteLine(scene.Screen());
}

public class Scene
{
	public readonly GameManager game;
	private readonly List<GameObject> objects = new List<GameObject>();

	public Scene()
	{
		game = Add().AddComponent<GameManager>();
		// The three arrays run in parallel: index i holds light i's source, points and delay pair,
		// and index 0 is the bottom light that Screen prints first.
		game.lightSlots = new LightSource[10];
		game.pointsPerLight = new int[10];
		game.delayPerLight = new Vector2[10];
		for (int i = 0; i < 10; i++)
		{
			GameObject light = Add();
			// Screen reads the red channel as the level, so this white starts a light at 1.00 and
			// the black offColor means 0.00.
			light.AddComponent<Renderer>().material.color = new Color(1, 1, 1, 1);
			light.AddComponent<Animator>();
			game.lightSlots[i] = light.AddComponent<LightSource>();
			game.lightSlots[i].offColor = new Color(0, 0, 0, 1);
			// Points fall from the bottom up: light 0 gets 100, light 9 gets 100 - 90 = 10.
			game.pointsPerLight[i] = 100 - 10 * i;
			game.delayPerLight[i] = new Vector2(2, 4);
		}

		GameObject button = Add();
		button.AddComponent<Collider>();
		button.AddComponent<Animator>();
		game.cacheOutButton = button.AddComponent<D3Button>();
		game.countdownText = new TMP_Text();
		game.pointsText = new TMP_Text();
		game.additionPointsText = new TMP_Text();
		game.additionPointsText.rectTransform.anchoredPosition = new Vector2(0, 40);
		game.postGameScore = new TMP_Text();
		game.preGameUI = new GameObject();
		game.play = new Button();
		game.postGameUI = new GameObject();
		// Only the post-game panel starts hidden, since activeSelf defaults to true, so before
		// play only the play command has an effect.
		game.postGameUI.SetActive(false);
		game.playAgain = new Button();

		Time.deltaTime = 1f / 60;
		// Awake reaches the objects in creation order, the game first, then the ten lights, then
		// the button, all before Start.
		objects.ForEach(gameObject => gameObject.SendMessage("Awake"));
		game.gameObject.SendMessage("Start");
	}

	private GameObject Add()
	{
		objects.Add(new GameObject());
		return objects[objects.Count - 1];
	}

	public void Command(string line)
	{
		// An empty line leaves no words, so command is null and matches nothing.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string command = words.FirstOrDefault();
		if (command == "play" && game.preGameUI.activeSelf)
		{
			game.play.onClick.Invoke();
		}
		else if (command == "again" && game.postGameUI.activeSelf)
		{
			game.playAgain.onClick.Invoke();
		}
		else if (command == "hover" || command == "leave" || command == "press")
		{
			game.cacheOutButton.gameObject.SendMessage(command == "hover" ? "OnMouseEnter" : command == "leave" ? "OnMouseExit" : "OnMouseDown");
		}
		else if (command == "wait" && words.Length > 1 && float.TryParse(words[1], out float seconds))
		{
			// At 60 frames a second, wait 1.5 runs 90 frames and advances Timing's local time by
			// 1.5 s; a missing, unparsable or negative number passes no time.
			for (int frame = 0; frame < Math.Round(seconds * 60); frame++)
			{
				Timing.Update();
			}
		}
	}

	public string Screen()
	{
		Animator button = game.cacheOutButton.GetComponent<Animator>();
		TMP_Text addition = game.additionPointsText;
		string panel = game.preGameUI.activeSelf ? "pre-game" : game.postGameUI.activeSelf ? "post-game: " + game.postGameScore.text : "none";
		// A light whose animation never played shows a count of 0, because GetValueOrDefault
		// covers the missing key.
		return string.Join("\n",
			"lights (level/PlayAnim), bottom first: " + string.Join(" ", game.lightSlots.Select(light => $"{light.GetComponent<Renderer>().material.color.r:0.00}/{light.GetComponent<Animator>().triggers.GetValueOrDefault("PlayAnim")}")),
			"countdown: " + game.countdownText.text,
			"points: " + game.pointsText.text,
			$"addition: {addition.text} alpha {addition.alpha:0.00} y {addition.rectTransform.anchoredPosition.y:0.0}",
			$"button: Hovering {button.bools.GetValueOrDefault("Hovering")}, Pressed {button.triggers.GetValueOrDefault("Pressed")}",
			"panel: " + panel,
			"");
	}
}
