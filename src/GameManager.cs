/*
 * Runs a fading-lights game in which lights in lightSlots go out one at a time from the highest
 * index down, each after a random whole-second delay taken from delayPerLight for that index.
 * Clicking the cash-out button awards pointsPerLight for the current index, relights every slot
 * and restarts the countdown. When the index passes 0 the game stops and the post-game panel shows
 * points and run count. Both coroutines run through MEC Timing, and each is killed before being
 * restarted so only one of each runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using MEC;

public class GameManager : MonoBehaviour
{
	private const float GAME_UPDATE_TIME_STEP = 0.1f;

	public LightSource[] lightSlots;
	public int[] pointsPerLight;
	public Vector2[] delayPerLight;

	public D3Button cacheOutButton;
	public TMP_Text countdownText;
	public TMP_Text pointsText;
	public TMP_Text additionPointsText;
	private RectTransform additionPointsRectTransform;
	private float additionPointsRectTransformOriginalY;

	[Header("Pre Game")]
	public GameObject preGameUI;
	public Button play;

	[Header("Post Game")]
	public GameObject postGameUI;
	public TMP_Text postGameScore;
	public Button playAgain;

	public bool IsGameRunning { get; private set; }
	private int points;
	private int run;
	/// <summary>
	/// Index of the highest lit light: slots 0 to this value are lit, and -1 means the game is
	/// over.
	/// </summary>
	private int currentAliveStatus;

	private CoroutineHandle gameCoroutinHandle;
	private CoroutineHandle additionalPointsCoroutineHandle;

	private Camera mainCamera;

	// Start is called before the first frame update
	void Start()
	{
		mainCamera = Camera.main;

		additionPointsRectTransform = additionPointsText.rectTransform;
		additionPointsRectTransformOriginalY = additionPointsRectTransform.anchoredPosition.y;

		cacheOutButton.onClick += OnButtonClicked;
		playAgain.onClick.AddListener(StartPlaying);
		play.onClick.AddListener(StartPlaying);

		preGameUI.SetActive(true);
	}

	private void StartPlaying()
	{
		preGameUI.SetActive(false);
		postGameUI.SetActive(false);

		run = 0;

		additionPointsText.alpha = 0;

		UpdatePoints(0);
		// Lighting every slot also sets IsGameRunning, which the coroutine loop needs in order to
		// run at all.
		UpdateGameState(lightSlots.Length - 1);

		Timing.KillCoroutines(additionalPointsCoroutineHandle);
		Timing.KillCoroutines(gameCoroutinHandle);

		gameCoroutinHandle = Timing.RunCoroutine(HandleLightSourceState());
	}

	private void OnButtonClicked()
	{
		// Read before the reset below, so the reward depends on how many lights were still lit.
		int additionalPoints = pointsPerLight[currentAliveStatus];

		run += 1;

		additionPointsText.text = string.Format("+{0}", additionalPoints);

		Timing.KillCoroutines(additionalPointsCoroutineHandle);
		additionalPointsCoroutineHandle = Timing.RunCoroutine(AnimateAdditionalPoints());

		UpdatePoints(points + additionalPoints);
		UpdateGameState(lightSlots.Length - 1);

		Timing.KillCoroutines(gameCoroutinHandle);
		gameCoroutinHandle = Timing.RunCoroutine(HandleLightSourceState());
	}

	private IEnumerator<float> AnimateAdditionalPoints()
	{
		float timer = 0;
		float delta = 0;

		Vector2 anchoredPosition = Vector2.zero;

		// Clamp01 makes delta exactly 1 after one second, which ends the loop.
		while (delta != 1)
		{
			timer += Time.deltaTime;

			delta = Mathf.Clamp01(timer / 1);

			anchoredPosition.y = Mathf.Lerp(additionPointsRectTransformOriginalY, 0, delta);

			additionPointsRectTransform.anchoredPosition = anchoredPosition;

			additionPointsText.alpha = 1 - delta;

			// Yielding negative infinity in MEC waits a single frame.
			yield return float.NegativeInfinity;
		}
	}

	private IEnumerator<float> HandleLightSourceState()
	{
		while (IsGameRunning)
		{
			Vector2 delayFromTo = delayPerLight[currentAliveStatus];

			float delaySeconds = UnityEngine.Random.Range(delayFromTo.x, delayFromTo.y);

			// For example, a range of (2, 5) might give 3.4, which rounds up to 4, so the loop
			// below runs about 40 steps of 0.1 s.
			delaySeconds = Mathf.CeilToInt(delaySeconds);

			float initialDelaySeconds = delaySeconds;

			while (delaySeconds > 0)
			{
				// The countdown is shown only while more than six lights remain lit.
				if (currentAliveStatus > 5)
				{
					countdownText.text = string.Format("Next Light eta {0:00} sec", delaySeconds);
				}
				else
				{
					countdownText.text = "You're on your own now, good luck";
				}

				// The ratio falls from 1 toward 0, fading the current light toward offColor.
				UpdateCurrentIntensity(delaySeconds / initialDelaySeconds);

				delaySeconds -= GAME_UPDATE_TIME_STEP;

				yield return Timing.WaitForSeconds(GAME_UPDATE_TIME_STEP);
			}

			lightSlots[currentAliveStatus].PlayAnimation();

			// Reaching -1 sets IsGameRunning to false, which ends the outer loop.
			UpdateGameState(currentAliveStatus - 1);
		}
	}

	private void UpdateCurrentIntensity(float delta)
	{
		lightSlots[currentAliveStatus].UpdateMaterial(delta);
	}

	private void UpdateGameState(int newAliveState)
	{
		currentAliveStatus = newAliveState;

		for (int i = 0; i < lightSlots.Length; i++)
		{
			LightSource light = lightSlots[i];

			// Slots at or below the current index are fully lit; the others are off.
			var weights = i <= currentAliveStatus ? 1 : 0;

			light.UpdateMaterial(weights);
		}

		IsGameRunning = currentAliveStatus != -1;

		cacheOutButton.interactable = IsGameRunning;

		if (!IsGameRunning)
		{
			countdownText.text = "Awww mayyyn";

			postGameUI.SetActive(true);
			postGameScore.text = string.Format("Awww mayyyn, you've managed to let the vending machine die. But hey, at least you got {0} goodies and let saved it {1} times.", points, run);
		}
	}

	private void UpdatePoints(int newPoints)
	{
		points = newPoints;

		pointsText.text = string.Format("Goodies: {0}", points);
	}
}
