/*
 * Runs one round of a tilt-to-answer word game. The chosen card's colours and texts are applied,
 * an optional tutorial plays, and a clock intro animates. A loop then shows random words from the
 * card's list until time runs out or the list is used up. A tilt arriving through OnPhoneTilt
 * records the shown word's result and releases the loop, and the countdown only runs while a word
 * is on screen. At time-up the coroutines stop, the state becomes GameEnded, and result rows and a
 * score are built from resultsDictionary; gameState is shared by all these steps and also decides
 * what back and pause do.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using Localization.Core;

/// <summary>
/// UnityEvent carrying a bool that DeviceTilt receives as upTilt.
/// </summary>
public class DeviceTiltEvent : UnityEvent<bool> { }

/// <summary>
/// Holds a coroutine until the singleton's tiltedPhone flag turns true; the flag is read afresh
/// every frame, so GameBehaviour must clear it after each word.
/// </summary>
public class WaitForDeviceTilt : CustomYieldInstruction
{
	public override bool keepWaiting => !GameplayManager.Instance.tiltedPhone;
}

/// <summary>
/// Manage the general workflow of the gameplay on Intro Velrazo.
/// </summary>
public class GameplayManager : ExpiringSingleton<GameplayManager>
{
	[Space (10)]
	public GameState gameState;
	[Space (10)]
	public bool tiltedPhone = false;

	#region Game Configuration
	/// <summary>
	/// PlayerPrefs key under which SetTime stores the round length and LoadTime reads it back.
	/// </summary>
	const string GAME_TIME = "GAME_TIME";

	/// <summary>
	/// Round length in seconds; Start replaces this value with the stored one, or with 60 when none
	/// is stored.
	/// </summary>
	float m_gameTime = 30;
	public float GameTime => m_gameTime;
	/// <summary>
	/// Seconds left in the running round; ResetAll sets it to m_gameTime, DoCountdown lowers it,
	/// and ShowRandomWord forces it to 0 when the word list is exhausted.
	/// </summary>
	float timeLeft = 60;
	public Animator clockAnimator;
	public Animator miniClockAnimator;
	public GameObject gamePlayCanvas;

	[Space (10)]
	[Header("Results")]
	[SerializeField] Transform resultsHolder;
	[SerializeField] GameObject resultPrefab;

	public Color successColor;
	public Color failColor;
	[Space (8)]
	[Space (10)]

	[Header("Word Response")]

	[SerializeField] Animator wordResponseAnim;
	public GameObject thumbsUp, thumbsDown;
	public Image wordResponseColor;
	[Space (10)]

	[Header("Guessing")]
	[SerializeField] Animator wordGuezzAnim;

	public Text timer;
	public Text currentWord;

	public LocalizedObject rightWrongLocRef;

	[Space (10)]
	[Header("Tutorial")]
	public GameObject tutorialCanvas;
	public Animator tutorialAnimator;

    [Space (10)]
    [Header ("General")]

	public Image globalBackground;
	public Image globalBGPattern;
    public LocalizedObject globalCatTitle;
	public LocalizedObject globalHint;
	public LocalizedObject globalDescription;

    public GameObject[] cards;
	public Scrollbar resultsScrollbar;
	public VelrazoBackground kZZBackground;
    public Image clockShadow;
	public Image reactiveImg;
	public Image reactiveCorner;
	public Image reactiveShadow;
	#endregion

	[Space (10)]
    [Header("Windows")]
	public CanvasGroup gameCoverWindow;
	[Space (10)]
	public GameObject modalWindow;
	public GameObject cardWindow;

	public VelrazoBackground KBG;

    [Space (8)]
	public UnityEvent OnGameFinish;
	[Space (8)]
	public UnityEvent OnDeviceUp;
	[Space (8)]
    public UnityEvent OnDeviceDown;

	/// <summary>
	/// Start subscribes DeviceTilt to this event, so each invocation carries the tilt direction
	/// into the round.
	/// </summary>
	public DeviceTiltEvent OnPhoneTilt = new DeviceTiltEvent();
	/// <summary>
	/// Static, so the tutorial plays on the first PrepareGame only and is skipped for later rounds
	/// while the app runs, even with a new instance.
	/// </summary>
	public static bool showTutorial = true;

	Coroutine gameCoroutine, timeCoroutine, prepareCoroutine;

	[Space (8)]
	Dictionary<int, bool> resultsDictionary = new Dictionary<int, bool>();
	/// <summary>
	/// Index of the word on screen, which DeviceTilt writes its result to.
	/// </summary>
	int lastDictionaryIndex;
	// Set when every word has been shown, so the word left on screen was already answered.
	bool allWordsShown;

	/// <summary>
	/// Last whole second the mini clock ticked for; DoCountdown compares the rounded time left
	/// against it.
	/// </summary>
	int highestMiniCNumber;
	GameState lastStoredState;
	public GameCard selectedGameCard;

	[SerializeField] SFXObject badAnswerSFX;
	[SerializeField] SFXObject goodAnswerSFX;

	public string badWordKey = "Feed_Whoops";
	public string goodWordKey = "Feed_Super";

	/// <summary>
	/// Persists the length at once, but it only affects the next round, because ResetAll copies it
	/// into timeLeft when GameBehaviour starts.
	/// </summary>
	public void SetTime (float newTime)
	{
		m_gameTime = newTime;
		PlayerPrefs.SetFloat (GAME_TIME, m_gameTime);
		PlayerPrefs.Save ();
	}

	void LoadTime ()
	{
		m_gameTime = PlayerPrefs.GetFloat (GAME_TIME, 60f);
	}

	void Start()
	{
		OnPhoneTilt.AddListener (DeviceTilt);
		// Ensures every OnGameFinish stops the match coroutines and switches to GameEnded.
		OnGameFinish.AddListener (DefaultEndGameEvents);
		LoadTime ();
	}

	void Update ()
	{
		// On the results screen only, the down arrow shows when the results list is taller than
		// 800 units and the scrollbar value is at least 0.2. For example, a list 1200 tall at
		// value 0.5 shows the arrow; otherwise the arrow is hidden.
		if (gameState == GameState.GameEnded)
		{
			Debug.Log (resultsHolderScroll.rect.height);
			if (resultsHolderScroll.rect.height > 800)
			{
				if (resultsScrollbar.value >= 0.2f)
					downArrow.SetActive (true);
				else
					downArrow.SetActive (false);
			}
			else
				downArrow.SetActive (false);
		}
	}

    #region Game Flow
    public void BeginMatch()
	{
		// The handle is kept so the end-of-game and back paths can stop the loop.
		gameCoroutine = StartCoroutine (GameBehaviour());
	}

	public void MiniTutGo()
	{
		DeactivateCanvasGroup (gameCoverWindow);
		PrepareGame ();
	}

    /// <summary>
    /// Shows the cover window, paints the shared UI with the selected card's category colours, and
    /// sets its title, description and hint keys. It leaves active only the card object at the
    /// card's indexID, which must be a valid index into cards.
    /// </summary>
    public void DecorateAll()
    {
		ActivateCanvasGroup (gameCoverWindow);

		globalBackground.color = selectedGameCard.kCard.m_categoryData.BGColor;
		globalBGPattern.color = selectedGameCard.kCard.m_categoryData.BGTextureColor;
		reactiveImg.color = selectedGameCard.kCard.m_categoryData.MainColor;
		reactiveCorner.color = selectedGameCard.kCard.m_categoryData.DetailColor;
		reactiveShadow.color = selectedGameCard.kCard.m_categoryData.ShadowColor;
		clockShadow.color = selectedGameCard.kCard.m_categoryData.ShadowColor;

        string[] args = {string.Empty};

		globalCatTitle.ChangeLocalizedValue (selectedGameCard.titleKey, args);
		globalDescription.ChangeLocalizedValue (selectedGameCard.descriptionKey, args);
		globalHint.ChangeLocalizedValue (selectedGameCard.hintKey, args);

        for (int x = 0; x < cards.Length; x++)
        {
			cards [x].SetActive (false);
        }

		cards[selectedGameCard.indexID].SetActive (true);		
    }

	/// <summary>
	/// Opens the tutorial canvas. On the first call it also enters OnTutorial and routes device
	/// tilts to the tutorial animator; otherwise it stays in StandBy and jumps the tutorial to its
	/// LastSlide state.
	/// </summary>
	public void PrepareGame()
	{
		tutorialCanvas.SetActive (true);
		gameState = GameState.StandBy;

        if (showTutorial)
        {
			gameState = GameState.OnTutorial;

			AccelerometerHandler.Instance.OnDeviceDown.AddListener (TutorialTriggerDown);
			AccelerometerHandler.Instance.OnDeviceUp.AddListener (TutorialTriggerUp);

			showTutorial = false;
		}
        else
        {
			tutorialAnimator.Play ("LastSlide");
		}
	}

	/// <summary>
	/// Unhooks the tutorial tilt listeners first, so tilts during the match no longer drive the
	/// tutorial animator, then starts the clock intro that leads into BeginMatch.
	/// </summary>
	public void GameplayInit()
	{
		RemoveEventsFromTut ();

		tutorialCanvas.SetActive (false);
		gamePlayCanvas.SetActive (true);
		clockAnimator.gameObject.SetActive (true);
		clockAnimator.speed = 1;
		resultsWindow.SetActive (false);
		prepareCoroutine = StartCoroutine (WaitToStartMatch ());
	}

	/// <summary>
	/// Tilts are ignored in StandBy. Only while ShowingWord does a tilt record its direction for
	/// the current word and set tiltedPhone, ending the wait in GameBehaviour; in every other state
	/// the up or down event still fires.
	/// </summary>
	public void DeviceTilt (bool upTilt)
	{
		if (gameState == GameState.StandBy)
			return;

		if (gameState == GameState.ShowingWord)
		{
			wordResponseAnim.gameObject.SetActive (true);
			SetWordResult (lastDictionaryIndex, upTilt);
			tiltedPhone = true;
		}

		if (upTilt)
			OnDeviceUp.Invoke ();
		else
			OnDeviceDown.Invoke ();
	}

	public IEnumerator WaitToStartMatch()
	{
		clockAnimator.SetTrigger("Begin");

		// normalizedTime reaches 1 once the current state on layer 0 has played through, so the
		// match starts only after the intro.
		yield return new WaitUntil (() => clockAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f);

		BeginMatch ();
	}

	/// <summary>
	/// Each pass shows one word, waits 0.2 s, starts the countdown, waits for a tilt, stops the
	/// countdown, then waits 1.1 s for the disappear animation. The pause checks sit between these
	/// steps, so a pause takes effect at the next one.
	/// </summary>
	IEnumerator GameBehaviour()
	{
		miniClockAnimator.gameObject.SetActive (true);
		highestMiniCNumber = (int)timeLeft;

		gameState = GameState.StandBy;
		// Resets time, results and flags for a fresh round before the first word.
		ResetAll ();

		// When the word list runs out, ShowRandomWord sets timeLeft to 0 and the countdown started
		// below ends the round on its next pass.
		while (timeLeft > 0)
		{
			Debug.Log ("Game behaviour loop should be running");

			while (gameState == GameState.GamePaused)
			{
				Debug.Log ("Game should be paused");
				yield return new WaitForEndOfFrame ();
			}

			wordGuezzAnim.SetTrigger ("Appear");
			gameState = GameState.OnTransition;

			//Appear
			ShowRandomWord ();

            yield return new WaitForSeconds (0.2f);

            while (gameState == GameState.GamePaused)
            {
				Debug.Log ("Game should be paused");
				yield return new WaitForEndOfFrame ();
			}

            gameState = GameState.ShowingWord;

			Debug.Log ("GameState = ShowingWord was triggered");

			// A fresh countdown runs for each word and is stopped after the tilt, so the clock is
			// frozen during transitions while timeLeft carries over between words.
			timeCoroutine = StartCoroutine (DoCountdown ());

			yield return new WaitForDeviceTilt ();

			while (gameState == GameState.GamePaused)
			{
				Debug.Log ("Game should be paused");
				yield return new WaitForEndOfFrame ();
			}

			//Disappear
			gameState = GameState.OnTransition;
			Debug.Log ("GameState = OnTransition was triggered");
			// Cleared before the next word; otherwise the next WaitForDeviceTilt would finish at
			// once.
			tiltedPhone = false;
			StopCoroutine (timeCoroutine);
			wordGuezzAnim.SetTrigger ("Disappear");

			// Leaves time for the disappear animation before the next word appears.
			yield return new WaitForSeconds (1.1f);

		}

		Debug.Log ("Game ended");
	}

	/// <summary>
	/// Each unpaused frame it shows the rounded time, subtracts the frame time, and ticks the mini
	/// clock whenever the rounded value drops below the last ticked second. For example, starting
	/// from 60, the tick comes once timeLeft rounds to 59, and highestMiniCNumber becomes 59.
	/// </summary>
	IEnumerator DoCountdown()
	{
		while (true)
		{
			yield return new WaitUntil (() => gameState != GameState.GamePaused);
			timer.text = Mathf.Round (timeLeft).ToString ();
			timeLeft -= Time.deltaTime;

			if (highestMiniCNumber > (int) Mathf.Round (timeLeft))
			{
				miniClockAnimator.SetTrigger ("tick");
				highestMiniCNumber = (int) Mathf.Round (timeLeft);
			}

			// At zero or below, OnGameFinish runs DefaultEndGameEvents, which stops this countdown
			// and the round loop, and the result rows are built right after.
			if (timeLeft <= 0)
            {
				OnGameFinish.Invoke ();
				ShowResults ();
			}


			yield return null;
		}
	}

	/// <summary>
	/// Stops the round loop and countdown if they were started, marks the game ended, and sets the
	/// tick label to the Feed_TimeUp text with 0 shown.
	/// </summary>
	void DefaultEndGameEvents ()
	{
		if (gameCoroutine != null)
			StopCoroutine (gameCoroutine);

		if (timeCoroutine != null)
			StopCoroutine (timeCoroutine);

		gameState = GameState.GameEnded;
        Debug.Log("Game Ended Lul");

        string[] args = { string.Empty };

        ChangeTextOnTick.Instance.localizationRef.ChangeLocalizedValue("Feed_TimeUp", args);
        ChangeTextOnTick.Instance.numLabel.text = "0";
    }

	/// <summary>
	/// Redraws a random index until one not yet in resultsDictionary comes up; the count check
	/// guarantees one exists, so the loop ends. With 10 words and 9 shown, each draw has a 1 in 10
	/// chance. An empty list ends the round on the first call.
	/// </summary>
	void ShowRandomWord()
	{
		if (resultsDictionary.Count >= selectedGameCard.gameCardData.wordList.Count)
        {
			timeLeft = 0;
			allWordsShown = true;
			return;
        }

		int rnd = UnityEngine.Random.Range(0, selectedGameCard.gameCardData.wordList.Count);

		while(resultsDictionary.ContainsKey(rnd)) {
			rnd = UnityEngine.Random.Range(0, selectedGameCard.gameCardData.wordList.Count);
		}

		string word = selectedGameCard.gameCardData.wordList[rnd];

		// Starts as true; DeviceTilt overwrites it with the tilt direction.
		resultsDictionary.Add (rnd, true);
		lastDictionaryIndex = rnd;
		currentWord.text = word;
    }

	#endregion

	#region Results and Endgame Behaviour

	/// <summary>
	/// Clears the old result rows, then adds one row per answered word in dictionary order. The
	/// word still on screen at time-up is unanswered, so its row, the last one, is destroyed.
	/// </summary>
	public void ShowResults()
	{
		foreach (Transform child in resultsHolder)
        {
			Destroy (child.gameObject);
        }

		foreach (KeyValuePair<int, bool> kvp in resultsDictionary)
        {
		  	GameObject newResult = Instantiate (resultPrefab, resultsHolder, false);

		  	ResultBlock resultBlock = newResult.GetComponent<ResultBlock> ();

            // true, which a word keeps unless a tilt with upTilt false overwrites it, gets
            // failColor; false gets successColor, matching what SetFinalScore counts.
            if (kvp.Value.Equals (true))
				resultBlock.SetValues (failColor, selectedGameCard.gameCardData.wordList[kvp.Key]);
            else
				resultBlock.SetValues (successColor, selectedGameCard.gameCardData.wordList[kvp.Key]);
		}

		// Destroy only takes effect at the end of the frame, so the old rows are still counted
		// here. New rows are appended last, so the last child is still the newest row.
		if (!allWordsShown)
			Destroy (resultsHolder.GetChild (resultsHolder.childCount - 1).gameObject);
	}

	public void ShowBadWordResponse ()
	{
		// Feedback only appears while a word is showing; tilts in any other state give none.
		if (gameState != GameState.ShowingWord)
			return;

		string [] args = { string.Empty };
		rightWrongLocRef.ChangeLocalizedValue (badWordKey, args);

		wordResponseColor.color = failColor;
		thumbsUp.SetActive (false);
		thumbsDown.SetActive (true);

		badAnswerSFX.Play ();
	}

    public void ShowGoodWordResponse ()
	{
		// Same ShowingWord guard as the bad response, here with successColor, thumbs up and the
		// good sound.
		if (gameState != GameState.ShowingWord)
			return;

		string[] args = { string.Empty };
		rightWrongLocRef.ChangeLocalizedValue (goodWordKey, args);
		wordResponseColor.color = successColor;
		thumbsUp.SetActive (true);
		thumbsDown.SetActive (false);

		goodAnswerSFX.Play ();
	}


	#endregion

	#region Backbutton behaviour
	/// <summary>
	/// Back returns to start from StandBy and to the card menu from GameEnded; in every other state
	/// it pauses, even when the game is already paused.
	/// </summary>
	public void BackButtonBehaviour()
	{
		Debug.Log ("Back button pressed" + gameState);

		if (gameState == GameState.StandBy)
		{
			Debug.Log ("IS STANDBY");
			GoBackToStart (false);
		}
		else if (gameState == GameState.GameEnded)
		{
			Debug.Log ("Go back to main");
			GoBackToInitMenu ();
			kZZBackground.ResetToDefaultColor ();
		}
		else
		{
			Debug.Log ("Do Pause");
			PauseGameplay (true);
		}
	}

	/// <summary>
	/// Freezes or resumes the clock animator and shows or hides the modal; the round loop and
	/// countdown halt on the GamePaused state itself.
	/// </summary>
	public void PauseGameplay(bool pause)
	{
        if (pause)
        {
            Debug.Log("LAST STORED STATE: " + lastStoredState);
			// Saved before the state switches to GamePaused, so unpausing restores the exact
			// state. A second pause keeps the state saved by the first.
			if (gameState != GameState.GamePaused)
				lastStoredState = gameState;
			Debug.Log ("Saved State: " + lastStoredState);
			clockAnimator.speed = 0;
        }
        else
        {
			Debug.Log ("Unpause then...");
			clockAnimator.speed = 1;
        }

		modalWindow.SetActive (pause);
		gameState = pause ? GameState.GamePaused : lastStoredState;
	}

	public void GoBackToStart (bool fromModal)
	{
		// A later unpause then restores StandBy instead of the state saved when the pause began.
		if (fromModal)
			lastStoredState = GameState.StandBy;

		gamePlayCanvas.SetActive (false);
		Debug.Log ("SHOULD CLOSE");
		modalWindow.SetActive (false);
		generalTutorialWindow.SetActive (false);
		tutorialCanvas.SetActive (false);

        gameCoverWindow.alpha = 0;
        gameCoverWindow.interactable = false;
        gameCoverWindow.blocksRaycasts = false;
		clockAnimator.GetComponent<CanvasGroup> ().alpha = 0;

		// Stopping all three coroutines keeps the abandoned round from running on or firing
		// OnGameFinish.
		if (gameCoroutine != null)
			StopCoroutine(gameCoroutine);

		if (prepareCoroutine != null)
			StopCoroutine(prepareCoroutine);

		if (timeCoroutine != null)
			StopCoroutine (timeCoroutine);

        miniClockAnimator.gameObject.SetActive (false);
		ActivateCanvasGroup (gameCoverWindow);

	}

	/// <summary>
	/// Same teardown as GoBackToStart, but it reopens the card window and calls FadeBGMusic(false)
	/// instead of re-showing the cover.
	/// </summary>
	public void GoBackToInitMenu ()
	{
		gamePlayCanvas.SetActive (false);
		modalWindow.SetActive (false);
		generalTutorialWindow.SetActive (false);
		tutorialCanvas.SetActive (false);

		gameCoverWindow.alpha = 0;
		gameCoverWindow.interactable = false;
		gameCoverWindow.blocksRaycasts = false;
		clockAnimator.GetComponent<CanvasGroup> ().alpha = 0;


        if (gameCoroutine != null)
            StopCoroutine(gameCoroutine);

        if (prepareCoroutine != null)
            StopCoroutine(prepareCoroutine);

        if (timeCoroutine != null)
            StopCoroutine(timeCoroutine);


        miniClockAnimator.gameObject.SetActive(false);

		cardWindow.SetActive (true);
		SoundManager.Instance.FadeBGMusic (false);

    }

	/// <summary>
	/// Picks uniformly among the active GameCard objects found, since the int Range excludes its
	/// upper bound, and selects it after closing the card window; at least one must exist.
	/// </summary>
	public void SelectRandomCard()
    {
        GameCard[] gc = GameObject.FindObjectsOfType<GameCard>();
		cardWindow.SetActive (false);
		gc [UnityEngine.Random.Range (0, gc.Length)].Selected ();
	}

	public void GoBackToCardsMenu()
	{
        DeactivateCanvasGroup (gameCoverWindow);
        KBG.ResetToDefaultColor();
		cardWindow.SetActive (true);

		SoundManager.Instance.FadeBGMusic (false);
	}

	public void SetGameStateToTransition()
	{
		gameState = GameState.OnTransition;
	}

	#endregion

	#region Tutorial Behaviour

	/// <summary>
	/// Each tutorial handler sets one animator trigger and resets the opposite one, so a trigger
	/// left unconsumed by an earlier tilt cannot fire later.
	/// </summary>
	void TutorialTriggerDown()
	{
		tutorialAnimator.SetTrigger ("TiltUpward");
		tutorialAnimator.ResetTrigger ("TiltDownward");
	}

	void TutorialTriggerUp()
	{
		tutorialAnimator.SetTrigger ("TiltDownward");
		tutorialAnimator.ResetTrigger ("TiltUpward");
	}

	public void RemoveEventsFromTut ()
	{
        // Removes the listeners PrepareGame added, checking each event field for null first.
        if (AccelerometerHandler.Instance.OnDeviceDown != null)
            AccelerometerHandler.Instance.OnDeviceDown.RemoveListener(TutorialTriggerDown);

        if (AccelerometerHandler.Instance.OnDeviceUp != null)
            AccelerometerHandler.Instance.OnDeviceUp.RemoveListener(TutorialTriggerUp);
    }

	#endregion

	#region Utilities

    public GameObject resultsWindow;
	public GameObject downArrow;
	public RectTransform resultsHolderScroll;
    public GameObject generalTutorialWindow;

	/// <summary>
	/// Assigning through the indexer overwrites, so a second tilt on the same word replaces the
	/// first result.
	/// </summary>
	void SetWordResult (int key, bool newValue)
	{
		resultsDictionary [key] = newValue;
	}

	public Text finalScoreTxt;

	/// <summary>
	/// The score is the number of results that are false; for example, 6 words shown with 2 set
	/// false by a tilt gives 2.
	/// </summary>
	public void SetFinalScore()
	{
		int finalScore = 0;
		foreach (KeyValuePair<int, bool> kvp in resultsDictionary)
        {
			if (kvp.Value.Equals (false))
				finalScore++;
		}

		finalScoreTxt.text = finalScore.ToString ();
	}

	/// <summary>
	/// Retriggers the word animation, hides the clock and gameplay canvas, then goes through
	/// PrepareGame, which skips the tutorial once showTutorial is false.
	/// </summary>
	public void RestartGame()
	{
		wordGuezzAnim.SetTrigger ("Restart");
        clockAnimator.gameObject.SetActive(false);
		gamePlayCanvas.gameObject.SetActive (false);

		PrepareGame ();
    }

	public void ActivateCanvasGroup (CanvasGroup cg)
	{
		cg.alpha = 1;
		cg.interactable = true;
		cg.blocksRaycasts = true;
	}

	public void DeactivateCanvasGroup (CanvasGroup cg)
	{
		cg.alpha = 0;
		cg.interactable = false;
		cg.blocksRaycasts = false;
	}

	/// <summary>
	/// Runs at the start of each GameBehaviour; the mini clock starts from the rounded full length.
	/// </summary>
	void ResetAll()
	{
		timeLeft = m_gameTime;
		resultsDictionary.Clear ();
		allWordsShown = false;
		highestMiniCNumber = Mathf.RoundToInt(timeLeft);
	}

	/// <summary>
	/// True once the clock's current state on layer 0 is 99% through.
	/// </summary>
	bool ClockAnimFinished()
	{
		if (clockAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
			return true;

		return false;
	}

	#endregion
}
