/*
 * Runs a sliding-tile picture puzzle on Unity UI. Init builds a fixed list of levels. Play resets
 * the HUD and starts GameLoop, which builds the board through Reset and GenerateTiles, plays the
 * intro, then advances the clock each frame until every tile sits on its own position. Taps go
 * from OnTileTouchDown through CheckTile to SwapTile, which keep curTileList, the child order
 * under m_tileInstantiateImage and correctCount in step. On a solve, records and scores are
 * stored, and PlayPassAnimation slides the next board in by calling Play again. The enableTouch
 * flag is shared by taps, swaps, the hint peek and the animations, so none of them starts while
 * another holds it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameScene : OGBaseScene {
	public GameObject m_gameWorld;
	public GameObject m_bgPenal;
	public GameObject m_tileTemplateImage;
	public GameObject m_tileInstantiateImage;
	public GameObject m_boardImage;
	public GameObject m_frameTemplateImage;
	public GameObject m_frameInstantiateImage;
	public GameObject m_titleText;
	public GameObject m_timerText;
	public GameObject m_hintBtn;
	public GameObject m_coinImage;
	public GameObject m_coinText;
	public GameObject m_stepText;
	public GameObject m_loginFbBtn;
	public GameObject m_inviteFbBtn;
	public GameObject m_inviteFbtext;
	/// <summary>
	/// Init's level table reads entries 0 to 2, so at least three colors must be assigned.
	/// </summary>
	public Color[] m_BgColors;
	/// <summary>
	/// Reset picks entry 0 to 3 by level number, so four colors are read.
	/// </summary>
	public Color[] m_BoardColors;
	public AudioClip m_shiftSFX;
	public AudioClip m_wrongTapSFX;
	public AudioClip m_passSFX;
	public AudioClip m_swishSFX;

	/// <summary>
	/// Copy of the solved board that PlayPassAnimation slides off to the left while the next board
	/// slides in. It is destroyed at the end of that animation.
	/// </summary>
	private GameObject tileInstantiateClone;

	private int m_curScore;
	private int m_curCoinsEarned;
	/// <summary>
	/// Captured once in Init. GenerateTiles and PlayPassAnimation place the board, the frame and
	/// the clone back here, because the slide-in moves the tile container.
	/// </summary>
	private Vector3 m_tileInstantiateImageInitPos;
	
	/// <summary>
	/// Share of the 2272-unit reference height that the board fills. At 0.5 the board is always
	/// 1136 units tall, and the tile size follows from the row count.
	/// </summary>
	private float screenHeightRatio = 0.5f;
	
	/// <summary>
	/// Set by SetupNewGame and OnPauseGame, and cleared by the first tile tap or by OnResumeGame.
	/// While it is set, GameLoop neither advances the clock nor refreshes the timer and step
	/// labels.
	/// </summary>
	private bool isTimerPaused;
	/// <summary>
	/// Gate for tile taps and the hint press. It is cleared when a move, a peek or the intro starts
	/// and set again when that ends, so a second tap is ignored until the first has finished.
	/// </summary>
	private bool enableTouch;
	/// <summary>
	/// Number of board positions whose tile number equals the position index. The level is solved
	/// when this reaches the tile count.
	/// </summary>
	private int correctCount;
	
	private List<Level> allLevelList;
	private Level curLevel;
	/// <summary>
	/// Tiles in board order, row by row from the top-left. The tile whose number is Count-1 is the
	/// empty slot.
	/// </summary>
	private List<Tile> curTileList;
	
	/// <summary>
	/// Time spent on this level only. The copy in GameDb is advanced alongside it and is set back
	/// to 0 after a solve has been reported.
	/// </summary>
	private float curLevelAccumTimeInSecond;
	private int curLevelStepCount;

	public GameObject m_FBPhotoTemplateImage;
	public GameObject m_FBPhotoInstantiateImage;
	public GameObject m_startText;
	public GameObject m_endText;
	public GameObject m_flagImage;
	
	public GameObject m_hintTutorialPanel;
	/// <summary>
	/// Set true while PlayHintAnimation fades in, then cleared. The next tap on the panel, through
	/// OnTutorialPanelDown, sets it again and ends the wait.
	/// </summary>
	private bool isTutorialPanelTouch;
	
	public GameObject m_gameTutorialPanel;
	public GameObject m_handImage;
	/// <summary>
	/// Which of the three first-level tutorial moves is expected. OnTileTouchDown advances it, and
	/// that ends the matching OneStepGameTutorial loop.
	/// </summary>
	private int tutorialStep;
	
	/// <summary>
	/// True between a hint press that started a peek and its release, so a release without an
	/// accepted press does nothing.
	/// </summary>
	private bool isHintTouch;

	/// <summary>
	/// Rebuilds the progress strip of player markers each time the view is enabled.
	/// </summary>
	protected override void OnViewEnable () {
		StartCoroutine("ResetLeaderBoardUser");
	}

	/// <summary>
	/// Removes board tiles and frames, so a hidden scene keeps no old board.
	/// </summary>
	protected override void OnViewDisable () {
		DestroyTiles();
	}

    public override void Init () {
		if (OGKey.EnableGameLogs) { Debug.Log("GameScene.Init() completed."); }

		// Both lists are created here, so Init must run before Play or any board code.
		allLevelList = new List<Level>();
		curTileList = new List<Tile>();

		// Each level lists tile numbers row by row from the top-left. The largest number,
		// width*height-1, is the empty slot, and a position is correct when it holds its own
		// index. Here the 2x2 grid reads 2,0 over 3,1, with the blank at position 2.
		Level rec0101_01 = new Level();
		rec0101_01.tileWidth = 2;
		rec0101_01.tileHeight = 2;
		rec0101_01.InitNumber = new int[]{2, 0, 3, 1};
		rec0101_01.isShowNumber = true;
		rec0101_01.bgColor = m_BgColors[0];
		allLevelList.Add(rec0101_01);

		// 2x3 levels with numbers drawn on the tiles. In this first one only tiles 4 and 5 are out
		// of place, so GenerateTiles starts it with correctCount 4, and one tap on position 5
		// solves it.
		Level rec0102_01 = new Level();
		rec0102_01.tileWidth = 2;
		rec0102_01.tileHeight = 3;
		rec0102_01.InitNumber = new int[]{0, 1, 2, 3, 5, 4};
		rec0102_01.isShowNumber = true;
		rec0102_01.bgColor = m_BgColors[0];
		allLevelList.Add(rec0102_01);

		Level rec0102_02 = new Level();
		rec0102_02.tileWidth = 2;
		rec0102_02.tileHeight = 3;
		rec0102_02.InitNumber = new int[]{0, 1, 3, 4, 2, 5};
		rec0102_02.isShowNumber = true;
		rec0102_02.bgColor = m_BgColors[0];
		allLevelList.Add(rec0102_02);

		Level rec0102_03 = new Level();
		rec0102_03.tileWidth = 2;
		rec0102_03.tileHeight = 3;
		rec0102_03.InitNumber = new int[]{0, 1, 4, 2, 3, 5};
		rec0102_03.isShowNumber = true;
		rec0102_03.bgColor = m_BgColors[0];
		allLevelList.Add(rec0102_03);

		Level rec0102_04 = new Level();
		rec0102_04.tileWidth = 2;
		rec0102_04.tileHeight = 3;
		rec0102_04.InitNumber = new int[]{2, 0, 4, 1, 3, 5};
		rec0102_04.isShowNumber = true;
		rec0102_04.bgColor = m_BgColors[0];
		allLevelList.Add(rec0102_04);

		Level rec0102_05 = new Level();
		rec0102_05.tileWidth = 2;
		rec0102_05.tileHeight = 3;
		rec0102_05.InitNumber = new int[]{1, 3, 0, 4, 2, 5};
		rec0102_05.isShowNumber = true;
		rec0102_05.bgColor = m_BgColors[0];
		allLevelList.Add(rec0102_05);

		Level rec0102_06 = new Level();
		rec0102_06.tileWidth = 2;
		rec0102_06.tileHeight = 3;
		rec0102_06.InitNumber = new int[]{5, 0, 3, 1, 2, 4};
		rec0102_06.isShowNumber = true;
		rec0102_06.bgColor = m_BgColors[0];
		allLevelList.Add(rec0102_06);

		Level rec0102_07 = new Level();
		rec0102_07.tileWidth = 2;
		rec0102_07.tileHeight = 3;
		rec0102_07.InitNumber = new int[]{1, 5, 0, 2, 4, 3};
		rec0102_07.isShowNumber = true;
		rec0102_07.bgColor = m_BgColors[0];
		allLevelList.Add(rec0102_07);

		Level rec0102_08 = new Level();
		rec0102_08.tileWidth = 2;
		rec0102_08.tileHeight = 3;
		rec0102_08.InitNumber = new int[]{0, 2, 3, 1, 4, 5};
		rec0102_08.isShowNumber = true;
		rec0102_08.bgColor = m_BgColors[1];
		allLevelList.Add(rec0102_08);

		Level rec0102_09 = new Level();
		rec0102_09.tileWidth = 2;
		rec0102_09.tileHeight = 3;
		rec0102_09.InitNumber = new int[]{2, 1, 0, 4, 3, 5};
		rec0102_09.isShowNumber = true;
		rec0102_09.bgColor = m_BgColors[1];
		allLevelList.Add(rec0102_09);

		Level rec0102_10 = new Level();
		rec0102_10.tileWidth = 2;
		rec0102_10.tileHeight = 3;
		rec0102_10.InitNumber = new int[]{5, 4, 2, 3, 0, 1};
		rec0102_10.isShowNumber = true;
		rec0102_10.bgColor = m_BgColors[1];
		allLevelList.Add(rec0102_10);

		// List entries 11 to 20 repeat the arrangements and background colors of entries 1 to 10,
		// but with isShowNumber false, so ShowCurImage leaves the number labels empty.
		Level rec0102_11 = new Level();
		rec0102_11.tileWidth = 2;
		rec0102_11.tileHeight = 3;
		rec0102_11.InitNumber = new int[]{0, 1, 2, 3, 5, 4};
		rec0102_11.isShowNumber = false;
		rec0102_11.bgColor = m_BgColors[0];
		allLevelList.Add(rec0102_11);

		Level rec0102_12 = new Level();
		rec0102_12.tileWidth = 2;
		rec0102_12.tileHeight = 3;
		rec0102_12.InitNumber = new int[]{0, 1, 3, 4, 2, 5};
		rec0102_12.isShowNumber = false;
		rec0102_12.bgColor = m_BgColors[0];
		allLevelList.Add(rec0102_12);

		Level rec0102_13 = new Level();
		rec0102_13.tileWidth = 2;
		rec0102_13.tileHeight = 3;
		rec0102_13.InitNumber = new int[]{0, 1, 4, 2, 3, 5};
		rec0102_13.isShowNumber = false;
		rec0102_13.bgColor = m_BgColors[0];
		allLevelList.Add(rec0102_13);

		Level rec0102_14 = new Level();
		rec0102_14.tileWidth = 2;
		rec0102_14.tileHeight = 3;
		rec0102_14.InitNumber = new int[]{2, 0, 4, 1, 3, 5};
		rec0102_14.isShowNumber = false;
		rec0102_14.bgColor = m_BgColors[0];
		allLevelList.Add(rec0102_14);

		Level rec0102_15 = new Level();
		rec0102_15.tileWidth = 2;
		rec0102_15.tileHeight = 3;
		rec0102_15.InitNumber = new int[]{1, 3, 0, 4, 2, 5};
		rec0102_15.isShowNumber = false;
		rec0102_15.bgColor = m_BgColors[0];
		allLevelList.Add(rec0102_15);

		Level rec0102_16 = new Level();
		rec0102_16.tileWidth = 2;
		rec0102_16.tileHeight = 3;
		rec0102_16.InitNumber = new int[]{5, 0, 3, 1, 2, 4};
		rec0102_16.isShowNumber = false;
		rec0102_16.bgColor = m_BgColors[0];
		allLevelList.Add(rec0102_16);

		Level rec0102_17 = new Level();
		rec0102_17.tileWidth = 2;
		rec0102_17.tileHeight = 3;
		rec0102_17.InitNumber = new int[]{1, 5, 0, 2, 4, 3};
		rec0102_17.isShowNumber = false;
		rec0102_17.bgColor = m_BgColors[0];
		allLevelList.Add(rec0102_17);

		Level rec0102_18 = new Level();
		rec0102_18.tileWidth = 2;
		rec0102_18.tileHeight = 3;
		rec0102_18.InitNumber = new int[]{0, 2, 3, 1, 4, 5};
		rec0102_18.isShowNumber = false;
		rec0102_18.bgColor = m_BgColors[1];
		allLevelList.Add(rec0102_18);

		Level rec0102_19 = new Level();
		rec0102_19.tileWidth = 2;
		rec0102_19.tileHeight = 3;
		rec0102_19.InitNumber = new int[]{2, 1, 0, 4, 3, 5};
		rec0102_19.isShowNumber = false;
		rec0102_19.bgColor = m_BgColors[1];
		allLevelList.Add(rec0102_19);

		Level rec0102_20 = new Level();
		rec0102_20.tileWidth = 2;
		rec0102_20.tileHeight = 3;
		rec0102_20.InitNumber = new int[]{5, 4, 2, 3, 0, 1};
		rec0102_20.isShowNumber = false;
		rec0102_20.bgColor = m_BgColors[1];
		allLevelList.Add(rec0102_20);

		// 3x3 levels fill list entries 21 to 35, for 36 levels in all. That matches the four color
		// bands in Reset.
		Level rec0201_01 = new Level();
		rec0201_01.tileWidth = 3;
		rec0201_01.tileHeight = 3;
		rec0201_01.InitNumber = new int[]{0, 1, 2, 6, 3, 4, 7, 5, 8};
		rec0201_01.isShowNumber = false;
		rec0201_01.bgColor = m_BgColors[2];
		allLevelList.Add(rec0201_01);

		Level rec0201_02 = new Level();
		rec0201_02.tileWidth = 3;
		rec0201_02.tileHeight = 3;
		rec0201_02.InitNumber = new int[]{0, 1, 2, 4, 5, 7, 3, 6, 8};
		rec0201_02.isShowNumber = false;
		rec0201_02.bgColor = m_BgColors[2];
		allLevelList.Add(rec0201_02);

		Level rec0201_03 = new Level();
		rec0201_03.tileWidth = 3;
		rec0201_03.tileHeight = 3;
		rec0201_03.InitNumber = new int[]{0, 1, 2, 7, 4, 5, 3, 6, 8};
		rec0201_03.isShowNumber = false;
		rec0201_03.bgColor = m_BgColors[2];
		allLevelList.Add(rec0201_03);

		Level rec0201_04 = new Level();
		rec0201_04.tileWidth = 3;
		rec0201_04.tileHeight = 3;
		rec0201_04.InitNumber = new int[]{0, 1, 2, 6, 3, 5, 4, 7, 8};
		rec0201_04.isShowNumber = false;
		rec0201_04.bgColor = m_BgColors[2];
		allLevelList.Add(rec0201_04);

		Level rec0201_05 = new Level();
		rec0201_05.tileWidth = 3;
		rec0201_05.tileHeight = 3;
		rec0201_05.InitNumber = new int[]{0, 1, 2, 6, 7, 5, 3, 4, 8};
		rec0201_05.isShowNumber = false;
		rec0201_05.bgColor = m_BgColors[2];
		allLevelList.Add(rec0201_05);

		Level rec0201_06 = new Level();
		rec0201_06.tileWidth = 3;
		rec0201_06.tileHeight = 3;
		rec0201_06.InitNumber = new int[]{1, 2, 5, 0, 6, 4, 3, 7, 8};
		rec0201_06.isShowNumber = false;
		rec0201_06.bgColor = m_BgColors[0];
		allLevelList.Add(rec0201_06);

		Level rec0201_07 = new Level();
		rec0201_07.tileWidth = 3;
		rec0201_07.tileHeight = 3;
		rec0201_07.InitNumber = new int[]{3, 0, 1, 6, 2, 5, 7, 4, 8};
		rec0201_07.isShowNumber = false;
		rec0201_07.bgColor = m_BgColors[0];
		allLevelList.Add(rec0201_07);

		Level rec0201_08 = new Level();
		rec0201_08.tileWidth = 3;
		rec0201_08.tileHeight = 3;
		rec0201_08.InitNumber = new int[]{2, 0, 1, 5, 3, 4, 6, 7, 8};
		rec0201_08.isShowNumber = false;
		rec0201_08.bgColor = m_BgColors[0];
		allLevelList.Add(rec0201_08);

		Level rec0201_09 = new Level();
		rec0201_09.tileWidth = 3;
		rec0201_09.tileHeight = 3;
		rec0201_09.InitNumber = new int[]{2, 0, 1, 6, 7, 8, 3, 4, 5};
		rec0201_09.isShowNumber = false;
		rec0201_09.bgColor = m_BgColors[0];
		allLevelList.Add(rec0201_09);

		Level rec0201_10 = new Level();
		rec0201_10.tileWidth = 3;
		rec0201_10.tileHeight = 3;
		rec0201_10.InitNumber = new int[]{3, 4, 5, 0, 1, 2, 7, 6, 8};
		rec0201_10.isShowNumber = false;
		rec0201_10.bgColor = m_BgColors[0];
		allLevelList.Add(rec0201_10);

		Level rec0201_11 = new Level();
		rec0201_11.tileWidth = 3;
		rec0201_11.tileHeight = 3;
		rec0201_11.InitNumber = new int[]{3, 4, 5, 7, 6, 8, 0, 1, 2};
		rec0201_11.isShowNumber = false;
		rec0201_11.bgColor = m_BgColors[0];
		allLevelList.Add(rec0201_11);

		Level rec0201_12 = new Level();
		rec0201_12.tileWidth = 3;
		rec0201_12.tileHeight = 3;
		rec0201_12.InitNumber = new int[]{6, 7, 8, 2, 1, 0, 3, 5, 4};
		rec0201_12.isShowNumber = false;
		rec0201_12.bgColor = m_BgColors[0];
		allLevelList.Add(rec0201_12);

		Level rec0201_13 = new Level();
		rec0201_13.tileWidth = 3;
		rec0201_13.tileHeight = 3;
		rec0201_13.InitNumber = new int[]{7, 6, 8, 5, 4, 3, 2, 1, 0};
		rec0201_13.isShowNumber = false;
		rec0201_13.bgColor = m_BgColors[0];
		allLevelList.Add(rec0201_13);

		Level rec0201_14 = new Level();
		rec0201_14.tileWidth = 3;
		rec0201_14.tileHeight = 3;
		rec0201_14.InitNumber = new int[]{6, 7, 8, 5, 4, 3, 1, 2, 0};
		rec0201_14.isShowNumber = false;
		rec0201_14.bgColor = m_BgColors[0];
		allLevelList.Add(rec0201_14);

		Level rec0201_15 = new Level();
		rec0201_15.tileWidth = 3;
		rec0201_15.tileHeight = 3;
		rec0201_15.InitNumber = new int[]{8, 6, 7, 5, 4, 3, 0, 1, 2};
		rec0201_15.isShowNumber = false;
		rec0201_15.bgColor = m_BgColors[0];
		allLevelList.Add(rec0201_15);

		// Sync levelBestTimeInSecond and levelBestNumOfStep lists with levels available
		if (OG.Datastore.GameDb.levelBestTimeInSecond.Count < allLevelList.Count) {
			// Pads with -1, the "no record yet" value that GameLoop tests, so lists saved when
			// there were fewer levels can still be indexed by any level. For example, 20 stored
			// entries and 36 levels add 16.
			for (int missing = allLevelList.Count-OG.Datastore.GameDb.levelBestTimeInSecond.Count, ii=0; ii < missing; ii++) {
				OG.Datastore.GameDb.levelBestTimeInSecond.Add(-1);
			}
		}
		if (OG.Datastore.GameDb.levelBestNumOfStep.Count < allLevelList.Count) {
			for (int missing = allLevelList.Count-OG.Datastore.GameDb.levelBestNumOfStep.Count, ii=0; ii < missing; ii++) {
				OG.Datastore.GameDb.levelBestNumOfStep.Add(-1);
			}
		}

		// Board layout code later puts the containers back at this starting position.
		m_tileInstantiateImageInitPos = m_tileInstantiateImage.GetComponent<RectTransform>().anchoredPosition;
    }

	public void ShowGameWorld() {
		m_gameWorld.SetActive(true);
	}

	public void HideGameWorld() {
		m_gameWorld.SetActive(false);
	}

	private void SetupNewGame () {
		m_curCoinsEarned = 0;
		// Wraps the stored level into range. A stored value equal to the level count, 36 here,
		// starts level 0 again.
		m_curScore = OG.Datastore.GameDb.lastScore % allLevelList.Count;

		m_titleText.GetComponent<Text>().text = m_curScore.ToString();

		curLevelAccumTimeInSecond = 0;
		curLevelStepCount = 0;

		// The timer label stays hidden on level 0, where the tutorial runs.
		m_timerText.SetActive(false);
		if (m_curScore != 0) {
			m_timerText.SetActive(true);
			m_timerText.GetComponent<Text>().text = "0'00";
		}

		m_stepText.GetComponent<Text>().text = string.Format("{0} steps", curLevelStepCount);

		m_coinImage.SetActive(false);
		m_coinText.GetComponent<Text>().text = string.Format("{0}", OG.Datastore.GameDb.TotalCoins);

		// The hint button is only shown once PlayHintAnimation has run and set this flag.
		if (!OG.Datastore.GameDb.hasPlayHintAnimation) {
			m_hintBtn.SetActive(false);
		} else {
			m_hintBtn.SetActive(true);
		}

		m_inviteFbBtn.SetActive(false);
		m_inviteFbtext.SetActive(false);
		m_loginFbBtn.SetActive(false);
		// Facebook prompts appear once highscore reaches 5: a login button when not logged in and
		// Facebook is enabled, otherwise an invite button when no friends are known. OnResumeGame
		// repeats the same test.
		if (OG.Datastore.GameDb.highscore >= 5) {
			if (!OG.Facebook.IsAppLoggedIn && OGKey.EnableOGFacebook) {
				m_loginFbBtn.SetActive(true);
			} else {
				if (OG.Facebook.Db.friends == null || OG.Facebook.Db.friends.Count == 0) {
					m_inviteFbBtn.SetActive(true);
					m_inviteFbtext.SetActive(true);
				}
			}
		}

		m_gameTutorialPanel.SetActive(false);
		m_hintTutorialPanel.SetActive(false);

		// Counted on every Play, including the one PlayPassAnimation makes after each solved
		// level.
		OG.Datastore.GameDb.numOfRetries++;

		// The clock stays stopped until the first tile tap clears this flag in OnTileTouchDown.
		isTimerPaused = true;
	}

	// Make new board.
	IEnumerator Reset () {
		// Destroy only removes objects at the end of the frame, so the wait lets the old tiles go
		// before new ones are made under the same parent.
		DestroyTiles();
		yield return new WaitForEndOfFrame();

		correctCount = 0;
		enableTouch = true;

		// Level objects are shared, so the color written here stays on the entry in allLevelList.
		// Levels 0-10 use board color 0, 11-20 color 1, 21-30 color 2 and 31-35 color 3.
		curLevel = allLevelList[m_curScore];
		if (m_curScore >= 0 && m_curScore <= 10) {
			curLevel.tileColor = m_BoardColors[0];
		} else if (m_curScore >= 11 && m_curScore <= 20) {
			curLevel.tileColor = m_BoardColors[1];
		} else if (m_curScore >= 21 && m_curScore <= 30) {
			curLevel.tileColor = m_BoardColors[2];
		} else if (m_curScore >= 31 && m_curScore <= 35) {
			curLevel.tileColor = m_BoardColors[3];
		} else {
			curLevel.tileColor = m_BoardColors[0];
		}

		GenerateTiles(curLevel.tileWidth, curLevel.tileHeight);
		yield return new WaitForEndOfFrame();
		ShowGameWorld();
	}
		
	IEnumerator GameLoop() {
		// Reset, then the intro, must finish before the loop starts counting, because both build
		// and show the board the loop checks.
		Singleton<OGEngineDmz>.Instance.GameScene_GameStart();

		yield return StartCoroutine("Reset");

		yield return StartCoroutine("PlayStartAnimation");

		// Started without waiting, so the hand animation runs alongside the loop, and
		// OnTileTouchDown advances it.
		if (m_curScore == 0) {
            StartCoroutine("PlayGameTutorialAnimation");
        }

		// Started with a wait, so on the first level past 10 the clock loop does not begin until
		// the hint panel is dismissed.
		if (m_curScore > 10 && !OG.Datastore.GameDb.hasPlayHintAnimation) {
			yield return StartCoroutine("PlayHintAnimation");
		}

		// Game Loop
		while (true) {
			// Timer count up
			if (!isTimerPaused) {
				curLevelAccumTimeInSecond += Time.deltaTime;
				OG.Datastore.GameDb.curLevelAccumTimeInSecond += Time.deltaTime;
				// The first field is the whole seconds, cut off. The second is the
				// fractional part in hundredths, also cut off, e.g. 3.25 s shows as 3'25s.
				m_timerText.GetComponent<Text>().text = string.Format("{0}'{1:00}s", (int)curLevelAccumTimeInSecond, (int)(100 * curLevelAccumTimeInSecond) % 100);
				m_stepText.GetComponent<Text>().text = string.Format("{0} steps", curLevelStepCount);
			}

			if (isGameOver()) {
				// Best time and best step count keep the lower value, and the -1 padding from Init
				// is always replaced. For example, a best of 12.4 s and a new 9.8 s store 9.8.
				if (OG.Datastore.GameDb.levelBestTimeInSecond[m_curScore] == -1 || OG.Datastore.GameDb.levelBestTimeInSecond[m_curScore] > curLevelAccumTimeInSecond) {
					OG.Datastore.GameDb.levelBestTimeInSecond[m_curScore] = curLevelAccumTimeInSecond;
				}
				if (OG.Datastore.GameDb.levelBestNumOfStep[m_curScore] == -1 || OG.Datastore.GameDb.levelBestNumOfStep[m_curScore] > curLevelStepCount) {
					OG.Datastore.GameDb.levelBestNumOfStep[m_curScore] = curLevelStepCount;
				}
				// Stores the next level index, capped at the level count. After the last level,
				// 35, the value passed is 36, the number PlayPassAnimation compares lastScore
				// against to show the closing alert.
				OG.Datastore.GameDb.SetScore(Math.Min(m_curScore + 1, allLevelList.Count));

				// Pushes the new level when no leaderboard user has the player's Facebook id, or
				// when that user's "Level" score is below the level just reached.
				if (OG.LeaderBoard.Db.users.Find(x => x.facebookId == OG.Facebook.Db.me.id) == null ||
				    OG.LeaderBoard.Db.users.Find(x => x.facebookId == OG.Facebook.Db.me.id)
				    .scores.Find(x => x.key.Contains("Level")).score < m_curScore + 1) {
					OG.LeaderBoard.PushScore("Level", m_curScore + 1);
				}

				if (OG.Datastore.GameDb.lastIsNewHighscore) {
					// The 900 cap applies only to the logged value; the analytics event gets the
					// raw time.
					if (OGKey.EnableGameLogs) { Debug.LogFormat("HighScore! level = {0}, AccumTime = {1}", m_curScore, Math.Min(900, OG.Datastore.GameDb.curLevelAccumTimeInSecond)); }
					OG.GoogleAnalytics.BasicEvent("InGame", "HighScore", "Level"+m_curScore, OG.Datastore.GameDb.curLevelAccumTimeInSecond);
				}
				// Cleared only after the log and analytics calls above have read it.
				OG.Datastore.GameDb.curLevelAccumTimeInSecond = 0;

				// Saves locally first, then uploads as well when the remote config flag asks for
				// it.
				Singleton<OGDatastore>.Instance.SaveGameDbToDisk();
				if (OG.Remote.Config.OGParseSaveDataImmediately) {
					OG.ParseAnalytics.SaveGameDataToServer();
				}

				// PlayPassAnimation calls Play, so the next level's GameLoop is already running
				// when the end hooks below are called for this one.
				yield return StartCoroutine("PlayPassAnimation");

				Singleton<OGEngineDmz>.Instance.GameScene_OnGameEnd();
				OG.EngineDmz.GameMgr_GameOverAfterSetScore();

				break;
			}

			// Wait some time for update
			yield return new WaitForEndOfFrame();
		}
	}

	public void Idle() {

	}

	public void SetHighscoreLabel(int highscore) {
	}

	public void SetCoinsTotalLabel(int coinsTotal) {
	}

	public void SetInUseCharacter(CharacterDb character) {
	}

	/// <summary>
	/// SetupNewGame must run first, because it picks m_curScore, which Reset in GameLoop reads. The
	/// friend-score poller is only started when not logged in.
	/// </summary>
	public void Play() {
		SetupNewGame();

		if (!OG.Facebook.Db.isAppLoggedIn) {
			StartCoroutine("LeaderBoardChecker");
		}

		StartCoroutine("GameLoop");
	}

	public void EndGame() {
		og.GameMgr.GameOver(m_curScore, m_curCoinsEarned);
	}

	/// <summary>
	/// Cancels every tween and every coroutine on this component, including GameLoop,
	/// LeaderBoardChecker, UsingCoins and the tutorial.
	/// </summary>
	public void StopGame() {
		LeanTween.cancelAll();
		StopAllCoroutines();
	}
	
	public void OnPauseGame() {
		isTimerPaused = true;
	}

	/// <summary>
	/// Besides restarting the clock, redoes the Facebook prompts from SetupNewGame and rebuilds the
	/// markers when the login button is shown.
	/// </summary>
	public void OnResumeGame() {
		isTimerPaused = false;

		m_inviteFbBtn.SetActive(false);
		m_inviteFbtext.SetActive(false);
		m_loginFbBtn.SetActive(false);
		if (OG.Datastore.GameDb.highscore >= 5) {
			if (!OG.Facebook.IsAppLoggedIn && OGKey.EnableOGFacebook) {
				StartCoroutine("ResetLeaderBoardUser");
				m_loginFbBtn.SetActive(true);
			} else {
				if (OG.Facebook.Db.friends == null || OG.Facebook.Db.friends.Count == 0) {
					m_inviteFbBtn.SetActive(true);
					m_inviteFbtext.SetActive(true);
				}
			}
		}
	}

	private void GenerateTiles(int width, int height) {
		// Layout uses a reference space 2272 units tall, with the width scaled by the screen's
		// aspect ratio. screenMin is its bottom-left corner relative to the centre.
		Vector3 screenRange = new Vector3(2272 * ((float)Screen.width/(float)Screen.height), 2272);
		Vector3 screenMin = new Vector3(-screenRange.x / 2, -screenRange.y / 2);

		int tileCount = 0;
		float frameOffset = 10;

		m_frameInstantiateImage.GetComponent<RectTransform>().anchoredPosition = m_tileInstantiateImageInitPos;
		// Tile side is 0.5*2272/height. For 2x3 that is 378.67, giving a board 757.3 by 1136, with
		// the frame 10 units larger in each direction.
		m_frameInstantiateImage.GetComponent<RectTransform>().sizeDelta = new Vector2(width * (screenHeightRatio*screenRange.y/height)+frameOffset, height * (screenHeightRatio*screenRange.y/height)+frameOffset);
		m_boardImage.GetComponent<RectTransform>().anchoredPosition = m_tileInstantiateImageInitPos;
		m_boardImage.GetComponent<RectTransform>().sizeDelta = new Vector2(width * (screenHeightRatio*screenRange.y/height), height * (screenHeightRatio*screenRange.y/height));

		// Templates are switched on so their clones start active, and switched off again at the
		// end.
		m_tileTemplateImage.SetActive(true);
		m_frameTemplateImage.SetActive(true);

		// Rows run from the top (ii = height-1, largest y) downward and columns left to right, so
		// tileCount is the row-major index from the top-left that curTileList and CheckTile use.
		for (int ii = height - 1; ii >= 0; ii--) {
			for (int jj = 0; jj < width; jj++) {
				// Tile
				GameObject instantiateObject = Instantiate(m_tileTemplateImage) as GameObject;
				instantiateObject.GetComponent<RectTransform>().SetParent(m_tileInstantiateImage.transform);
				// Tiles are named by their number, frames by their position.
				instantiateObject.name = "Tile Image " + curLevel.InitNumber[tileCount];
				instantiateObject.transform.localScale = Vector3.one;
				instantiateObject.transform.localPosition = Vector3.zero;

				float tempTileSize = 0.0f;
				// Centres the board. For 2x3 the columns sit at x -189.3 and 189.3, and the rows
				// at y 378.7, 0 and -378.7 from top to bottom.
				instantiateObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(
					-screenHeightRatio*screenRange.y * width/height / 2 + (jj + 0.5f) * screenHeightRatio*screenRange.y / height,
					(1-screenHeightRatio)*screenRange.y / 2 + screenMin.y + (ii + 0.5f) * screenHeightRatio*screenRange.y / height);
				tempTileSize = screenHeightRatio*screenRange.y/height;
				instantiateObject.GetComponent<Image>().color = curLevel.tileColor;
				instantiateObject.GetComponent<RectTransform>().sizeDelta = Vector2.one * tempTileSize;
				instantiateObject.transform.FindChild("Number Image").GetComponent<RectTransform>().sizeDelta = Vector2.one * tempTileSize;
				instantiateObject.transform.FindChild("Number Text").GetComponent<RectTransform>().sizeDelta = 0.3f * Vector2.one * tempTileSize;

				// Store tile object to curTileList
				Tile tempTile = new Tile();
				tempTile.tileGameObject = instantiateObject;
				tempTile.number = curLevel.InitNumber[tileCount];
				// Builds the starting correctCount that SwapTile later adjusts.
				if (tempTile.number == tileCount) {
					correctCount++;
				}
				curTileList.Add(tempTile);

				// Frame
				GameObject frameObject = Instantiate(m_frameTemplateImage) as GameObject;
				frameObject.GetComponent<RectTransform>().SetParent(m_frameInstantiateImage.transform);
				frameObject.name = "Frame Image " + tileCount;
				frameObject.transform.localScale = Vector3.one;
				frameObject.GetComponent<RectTransform>().anchoredPosition = instantiateObject.GetComponent<RectTransform>().anchoredPosition;
				frameObject.GetComponent<RectTransform>().sizeDelta = instantiateObject.GetComponent<RectTransform>().sizeDelta;

				tileCount++;
			}
		}

		// Tiles get the solved picture and are made transparent at once, ready for
		// PlayStartAnimation to fade them in.
		ShowFinalImage();
		StartCoroutine(HideBoardImage(0));

		m_tileTemplateImage.SetActive(false);
		m_frameTemplateImage.SetActive(false);
	}
	
	private void DestroyTiles () {
		foreach (Transform child in m_tileInstantiateImage.transform) {
			Destroy(child.gameObject);
		}

		foreach (Transform child in m_frameInstantiateImage.transform) {
			Destroy(child.gameObject);
		}

		curTileList.Clear();
	}

	/// <summary>
	/// The step is counted first and taken back on a wrong tap. The blank is looked for to the
	/// right, left, below and above, in that order. Side neighbours must share the row: with width
	/// 2, index 2 follows index 1 in the list but lies in the next row, so it is rejected. Vertical
	/// neighbours at ±tileWidth only need to be in range.
	/// </summary>
	private void CheckTile(int tileIndex) {
		curLevelStepCount++;

		if ((tileIndex + 1 < curTileList.Count) && ((tileIndex + 1)/curLevel.tileWidth == tileIndex/curLevel.tileWidth) && curTileList[tileIndex+1].number == curTileList.Count-1) {
			Singleton<OGAudioMgr>.Instance.PlaySfx(m_shiftSFX);
			StartCoroutine(SwapTile(tileIndex, tileIndex+1));
		} else if ((tileIndex - 1 >= 0) && ((tileIndex - 1)/curLevel.tileWidth == tileIndex/curLevel.tileWidth) && curTileList[tileIndex-1].number == curTileList.Count-1) {
			Singleton<OGAudioMgr>.Instance.PlaySfx(m_shiftSFX);
			StartCoroutine(SwapTile(tileIndex, tileIndex-1));
		} else if (tileIndex + curLevel.tileWidth < curTileList.Count && curTileList[tileIndex+curLevel.tileWidth].number == curTileList.Count-1) {
			Singleton<OGAudioMgr>.Instance.PlaySfx(m_shiftSFX);
			StartCoroutine(SwapTile(tileIndex, tileIndex+curLevel.tileWidth));
		} else if (tileIndex - curLevel.tileWidth >= 0 && curTileList[tileIndex-curLevel.tileWidth].number == curTileList.Count-1) {
			Singleton<OGAudioMgr>.Instance.PlaySfx(m_shiftSFX);
			StartCoroutine(SwapTile(tileIndex, tileIndex-curLevel.tileWidth));
		} else {
			// No SwapTile runs here, so touch has to be re-enabled directly.
			Singleton<OGAudioMgr>.Instance.PlaySfx(m_wrongTapSFX);
			curLevelStepCount--;

			enableTouch = true;
		}
	}

	/// <summary>
	/// The list is swapped first, then the sibling indices are set so the child order under the
	/// container matches list order. OneStepGameTutorial reads tiles through GetChild and depends
	/// on this.
	/// </summary>
	IEnumerator SwapTile(int tileIndex1, int tileIndex2) {
		Tile temp = curTileList[tileIndex1];
		curTileList[tileIndex1] = curTileList[tileIndex2];
		curTileList[tileIndex2] = temp;

		curTileList[tileIndex1].tileGameObject.transform.SetSiblingIndex(tileIndex1);
		curTileList[tileIndex2].tileGameObject.transform.SetSiblingIndex(tileIndex2);

		// For each of the two positions, add 1 if the tile now there matches, or subtract 1 if the
		// tile that just left it had matched. Numbers are distinct, so at most one applies per
		// position. In level 0, {2,0,3,1}, swapping positions 0 and 2 brings tile 2 home and
		// raises the count from 0 to 1.
		if (curTileList[tileIndex1].number == tileIndex1) {
			correctCount += 1;
		} else if (curTileList[tileIndex2].number == tileIndex1) {
			correctCount -= 1;
		}
		
		if (curTileList[tileIndex2].number == tileIndex2) {
			correctCount += 1;
		} else if (curTileList[tileIndex1].number == tileIndex2) {
			correctCount -= 1;
		}

		// Each tile tweens to the other's position over 0.1 s, and the wait matches that length.
		LeanTween.moveLocal(curTileList[tileIndex1].tileGameObject, curTileList[tileIndex2].tileGameObject.GetComponent<RectTransform>().anchoredPosition, 0.1f);
		LeanTween.moveLocal(curTileList[tileIndex2].tileGameObject, curTileList[tileIndex1].tileGameObject.GetComponent<RectTransform>().anchoredPosition, 0.1f);
		yield return new WaitForSeconds(0.1f);

		// Touch stays off after a solve, so no tap interrupts GameLoop's pass animation.
		if (!isGameOver()) {
			enableTouch = true;
		}
	}

	private bool isGameOver() {
		// Solved only when every position counts as correct.
		if (correctCount == curLevel.InitNumber.Length) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Spends the peek balance in milliseconds. Each frame adds the elapsed time times 1000, cut to
	/// an integer: a 0.0167 s frame adds 16. When TotalCoins reaches 0 or below, it shows the video
	/// offer, sets spent equal to earned, and stops.
	/// </summary>
	IEnumerator UsingCoins () {
		m_coinImage.SetActive(true);
		LeanTween.scaleX(m_coinImage, 1, 0.1f).setEase(LeanTweenType.easeOutBack);
		while (true) {
			OG.Datastore.GameDb.totalCoinsSpent += (int)(Time.deltaTime*1000);
			m_coinText.GetComponent<Text>().text = string.Format("PEEK\n{0}ms", OG.Datastore.GameDb.TotalCoins);
			if (OG.Datastore.GameDb.TotalCoins <= 0) {
				ShowWatchVideoAlert();
				OG.Datastore.GameDb.totalCoinsSpent = OG.Datastore.GameDb.totalCoinsEarned;
				m_coinText.GetComponent<Text>().text = string.Format("PEEK\n{0}ms", OG.Datastore.GameDb.TotalCoins);
				break;
			}

			yield return new WaitForEndOfFrame();
		}
		LeanTween.scaleX(m_coinImage, 0, 0.1f).setEase(LeanTweenType.easeInBack);
		m_coinImage.SetActive(false);
	}

	private void ShowWatchVideoAlert() {
		OnPauseGame();

		// The daily video count is reset when numOfDaysActive has grown since the last reset.
		if (OG.Stats.db.numOfDaysActive > OG.Datastore.GameDb.lastWatchVideoNumOfDaysActive) {
			OG.Datastore.GameDb.lastWatchVideoNumOfDaysActive = OG.Stats.db.numOfDaysActive;
			OG.Datastore.GameDb.numOfVideoWatched = 0;
			OG.Datastore.SaveGameDbToDisk();
		}

		// Pauses the clock first. Button index 1 is "Watch video", which shows an ad only if one
		// is available and fewer than 4 have been watched. Any other choice resumes the game.
		OG.NativeHelper.ShowAlert("Peek Over", "Watch a video & earn " + OG.Remote.Config.OGAdMgrVideoAdIncentCoins + "ms of peeking?", "No, thanks.", "Watch video", delegate(int index) {
			if (index == 1) {
				if (OG.AdMgr.HasVideo() && OG.Datastore.GameDb.numOfVideoWatched < 4) {
					OG.AdMgr.ShowVideo();
				} else {
					OG.NativeHelper.ShowAlert("Available Later", "Video Ads Available Later.", "Okay");
				}
			} else {
				OnResumeGame();
			}
		});
	}

	/// <summary>
	/// After a half-second pause, the blank tile is made fully transparent and then fades in its
	/// picture piece and tile color over 0.4 s, completing the image.
	/// </summary>
	IEnumerator PlayPassAnimation () {
		yield return new WaitForSeconds(0.5f);
		curTileList.Find(x => x.number == curTileList.Count-1).tileGameObject.transform.Find("Number Image").GetComponent<Image>().color = new Color(1, 1, 1, 0);
		curTileList.Find(x => x.number == curTileList.Count-1).tileGameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
		LeanTween.alpha(curTileList.Find(x => x.number == curTileList.Count-1).tileGameObject.transform.Find("Number Image").GetComponent<RectTransform>(), 1, 0.4f);
		LeanTween.color(curTileList.Find(x => x.number == curTileList.Count-1).tileGameObject.GetComponent<RectTransform>(), curLevel.tileColor, 0.4f);
		yield return new WaitForSeconds(0.5f);
		// Past the last level there is no next board, so the picture stays and a closing alert is
		// shown.
		if (OG.Datastore.GameDb.lastScore == allLevelList.Count) {
			ShowFinalImage();
			StartCoroutine(HideBoardImage(0.4f));
			yield return new WaitForSeconds(0.4f);
			StartCoroutine("UpdateLeaderBoardUser");

			OG.NativeHelper.ShowAlert(
				"99 Levels Coming Soon",
				"Thanks for loving our game. We are working hard to build the game to 99 levels! Any feedbacks us to improve on for now?",
				"Later", "I would suggest ...", delegate(int index) {
					if (index == 1) {
						OG.RateUs.ShowAlertToFeedback();
					}
				});
		} else {
			// Destroy the previous board clone
			if (tileInstantiateClone != null) {
				Destroy(tileInstantiateClone);
			}
			yield return new WaitForEndOfFrame();

			Singleton<OGAudioMgr>.Instance.PlaySfx(m_passSFX);

			ShowFinalImage();
			StartCoroutine(HideBoardImage(0.4f));
			yield return new WaitForSeconds(0.4f);
			StartCoroutine("UpdateLeaderBoardUser");

			// The clone copies the container with its solved tiles and sits just above the
			// original in sibling order, at the starting position.
			tileInstantiateClone = Instantiate(m_tileInstantiateImage) as GameObject;
			tileInstantiateClone.transform.SetParent(m_tileInstantiateImage.transform.parent);
			tileInstantiateClone.transform.localScale = Vector3.one;
			tileInstantiateClone.transform.SetSiblingIndex(m_tileInstantiateImage.transform.GetSiblingIndex()+1);
			tileInstantiateClone.GetComponent<RectTransform>().anchoredPosition = m_tileInstantiateImageInitPos;

			yield return new WaitForSeconds(0.5f);

			// Play sets up the next level. Its Reset clears and refills the original container
			// while the clone still shows the old picture.
			Play();
			yield return new WaitForEndOfFrame();

			Singleton<OGAudioMgr>.Instance.PlaySfx(m_swishSFX);
			// The original container is moved 2272 units to the right, then both slide left over
			// 0.3 s: the clone out to -2272 and the new board in to 0.
			m_tileInstantiateImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(2272, m_tileInstantiateImage.GetComponent<RectTransform>().anchoredPosition.y);
			LeanTween.moveLocalX(tileInstantiateClone, -2272, 0.3f).setEase(LeanTweenType.easeInOutSine);
			LeanTween.moveLocalX(m_tileInstantiateImage, 0, 0.3f).setEase(LeanTweenType.easeInOutSine);

			yield return new WaitForSeconds(0.5f);

			Destroy(tileInstantiateClone);
			yield return new WaitForEndOfFrame();
			// Runs a frame after the clone is destroyed, so its sprites are no longer referenced.
			Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// Locks touch for the whole intro. Tiles fade in showing the solved picture, then ShowCurImage
	/// swaps in the scrambled one and unlocks touch.
	/// </summary>
	IEnumerator PlayStartAnimation() {
		enableTouch = false;
		yield return new WaitForSeconds(1.0f);
		StartCoroutine(ShowBoradImage(0.4f));
		yield return new WaitForSeconds(0.4f);
		ShowCurImage();
		enableTouch = true;
	}

	IEnumerator ResetLeaderBoardUser () {
		// Destroy is deferred to the end of the frame, so the wait clears old markers before new
		// ones are laid out.
		foreach (Transform child in m_FBPhotoInstantiateImage.transform) {
			Destroy(child.gameObject);
		}
		yield return new WaitForEndOfFrame();

		Vector3 screenRange = new Vector3(2272 * ((float)Screen.width/(float)Screen.height), 2272);
		Vector3 screenMin = new Vector3(-screenRange.x / 2, -screenRange.y / 2);

		// The start and end labels sit at 5% and 95% of the width. The end label shows Count-1, 35
		// here.
		m_startText.GetComponent<RectTransform>().anchoredPosition = new Vector2(screenMin.x + screenRange.x * 0.05f, m_startText.GetComponent<RectTransform>().anchoredPosition.y);
		m_startText.GetComponent<Text>().text = "00";
		m_endText.GetComponent<RectTransform>().anchoredPosition = new Vector2(screenMin.x + screenRange.x * 0.95f, m_endText.GetComponent<RectTransform>().anchoredPosition.y);
		m_endText.GetComponent<Text>().text = string.Format("{0}", allLevelList.Count-1);
		m_flagImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(screenMin.x + screenRange.x * 0.95f, m_flagImage.GetComponent<RectTransform>().anchoredPosition.y);

		m_FBPhotoTemplateImage.SetActive(true);

		if (OG.Facebook.IsGetReadPermission) {
			if (OG.Facebook.Db.friends != null && OG.Facebook.Db.friends.Count != 0) {
				foreach (OGLeaderBoardUser LBUser in OG.LeaderBoard.Db.users) {
					// Skips the player's own entry and any user without a "Level" score. Markers
					// are named by Facebook id so UpdateLeaderBoardUser can find them again.
					if (OG.Facebook.Db.me.id == LBUser.facebookId || LBUser.scores.Find(x => x.key.Contains("Level")) == null) {
						continue;
					}

					GameObject FBPhotoImage = Instantiate(m_FBPhotoTemplateImage) as GameObject;
					FBPhotoImage.GetComponent<RectTransform>().SetParent(m_FBPhotoInstantiateImage.transform);
					FBPhotoImage.name = LBUser.facebookId;
					FBPhotoImage.transform.localScale = Vector3.one;

					FBPhotoImage.GetComponent<Image>().color = new Color(240.0f/255, 137.0f/255, 58.0f/255);

					Sprite headImage = OG.Facebook.GetSpriteOfUserPicture(LBUser.facebookId);
					if (headImage != null) {
						FBPhotoImage.transform.Find("Head Image").GetComponent<Image>().sprite = headImage;
					}

					FBPhotoImage.transform.Find("Name Text").GetComponent<Text>().text = LBUser.name;

					// Marker x is the left edge plus 5%, plus progress times 90% of the width,
					// where progress is score divided by the level count. With a score of 18 of
					// 36, progress is 0.5 and the marker sits at the centre, labelled max(0,
					// score-1) as two digits, "17".
					float score = OG.LeaderBoard.Db.users.Find(x => x.facebookId == FBPhotoImage.name).scores.Find(x => x.key.Contains("Level")).score;
					float progress = score/allLevelList.Count;
					score = Math.Max(0, score-1);
					FBPhotoImage.transform.Find("Level Text").GetComponent<Text>().text = score.ToString("00");

					FBPhotoImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(screenMin.x + screenRange.x * 0.05f + progress * screenRange.x * 0.9f, m_FBPhotoTemplateImage.GetComponent<RectTransform>().anchoredPosition.y);
				}
			}

			// When the leaderboard has the player, its "Level" score is passed to SetScore, and
			// lastScore is then set back to the level in play.
			OGLeaderBoardUser MeLBUser = OG.LeaderBoard.Db.users.Find(x => x.facebookId == OG.Facebook.Db.me.id);
			if (MeLBUser != null) {
				OG.Datastore.GameDb.SetScore(MeLBUser.scores.Find(x => x.key.Contains("Level")).score);
				OG.Datastore.GameDb.lastScore = m_curScore;
			}
			// The player's marker is named by their own id; UpdateLeaderBoardUser checks for this
			// name to choose its path.
			GameObject MeFBPhotoImage = Instantiate(m_FBPhotoTemplateImage) as GameObject;
			MeFBPhotoImage.GetComponent<RectTransform>().SetParent(m_FBPhotoInstantiateImage.transform);
			MeFBPhotoImage.name = OG.Facebook.Db.me.id;
			MeFBPhotoImage.transform.localScale = Vector3.one;
			
			Sprite MeheadImage = OG.Facebook.GetSpriteOfUserPicture(OG.Facebook.Db.me.id);
			if (MeheadImage != null) {
				MeFBPhotoImage.transform.Find("Head Image").GetComponent<Image>().sprite = MeheadImage;
			}

			MeFBPhotoImage.transform.Find("Name Text").GetComponent<Text>().text = "You";

			float MeScore = OG.Datastore.GameDb.highscore;
			float meProgress = OG.Datastore.GameDb.highscore/(float)allLevelList.Count;
			MeScore = Math.Max(0, MeScore-1);
			MeFBPhotoImage.transform.Find("Level Text").GetComponent<Text>().text = MeScore.ToString("00");
			
			MeFBPhotoImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(screenMin.x + screenRange.x * 0.05f + meProgress * screenRange.x * 0.9f, m_FBPhotoTemplateImage.GetComponent<RectTransform>().anchoredPosition.y);
		} else {
			// Without read permission, a single marker is built for the player, with the same
			// position formula.
			GameObject FBPhotoImage = Instantiate(m_FBPhotoTemplateImage) as GameObject;
			FBPhotoImage.GetComponent<RectTransform>().SetParent(m_FBPhotoInstantiateImage.transform);
			FBPhotoImage.name = "FB Photo Image";
			FBPhotoImage.transform.localScale = Vector3.one;

			FBPhotoImage.transform.Find("Name Text").GetComponent<Text>().text = "You";

			float score = OG.Datastore.GameDb.highscore;
			float progress = OG.Datastore.GameDb.highscore/(float)allLevelList.Count;
			score = Math.Max(0, score-1);
			FBPhotoImage.transform.Find("Level Text").GetComponent<Text>().text = score.ToString("00");

			FBPhotoImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(screenMin.x + screenRange.x * 0.05f + progress * screenRange.x * 0.9f, m_FBPhotoTemplateImage.GetComponent<RectTransform>().anchoredPosition.y);
		}

		m_FBPhotoTemplateImage.SetActive(false);
		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Moves existing markers instead of rebuilding them. The Facebook path is taken only when a
	/// marker named by the player's id exists; otherwise the first child is treated as the lone
	/// player marker built by ResetLeaderBoardUser.
	/// </summary>
	IEnumerator UpdateLeaderBoardUser () {
		Vector3 screenRange = new Vector3(2272 * ((float)Screen.width/(float)Screen.height), 2272);
		Vector3 screenMin = new Vector3(-screenRange.x / 2, -screenRange.y / 2);
		
		if (OG.Facebook.IsGetReadPermission && m_FBPhotoInstantiateImage.transform.FindChild(OG.Facebook.Db.me.id) != null) {
			foreach (Transform child in m_FBPhotoInstantiateImage.transform) {
				GameObject FBPhotoImage = child.gameObject;
				// Skips the player's own marker and any marker with no matching leaderboard user.
				if (OG.Facebook.Db.me.id == FBPhotoImage.name || OG.LeaderBoard.Db.users.Find(x => x.facebookId == FBPhotoImage.name) == null) {
					continue;
				}

				float score = OG.LeaderBoard.Db.users.Find(x => x.facebookId == FBPhotoImage.name).scores.Find(x => x.key.Contains("Level")).score;
				float progress = score/allLevelList.Count;
				score = Math.Max(0, score-1);
				FBPhotoImage.transform.Find("Level Text").GetComponent<Text>().text = score.ToString("00");

				// Slides to the new x over 0.5 s, using the same 5%/90% formula as
				// ResetLeaderBoardUser.
				LeanTween.moveLocalX(FBPhotoImage, screenMin.x + screenRange.x * 0.05f + progress * screenRange.x * 0.9f, 0.5f);
			}

			GameObject MeFBPhotoImage = m_FBPhotoInstantiateImage.transform.FindChild(OG.Facebook.Db.me.id).gameObject;
			float MeScore = OG.Datastore.GameDb.highscore;
			float meProgress = OG.Datastore.GameDb.highscore/(float)allLevelList.Count;
			MeScore = Math.Max(0, MeScore-1);
			MeFBPhotoImage.transform.Find("Level Text").GetComponent<Text>().text = MeScore.ToString("00");
			LeanTween.moveLocalX(MeFBPhotoImage, screenMin.x + screenRange.x * 0.05f + meProgress * screenRange.x * 0.9f, 0.5f);
		} else {
			GameObject FBPhotoImage = m_FBPhotoInstantiateImage.transform.GetChild(0).gameObject;

			float score = OG.Datastore.GameDb.highscore;
			float progress = OG.Datastore.GameDb.highscore/(float)allLevelList.Count;
			score = Math.Max(0, score-1);
			FBPhotoImage.transform.Find("Level Text").GetComponent<Text>().text = score.ToString("00");

			LeanTween.moveLocalX(FBPhotoImage, screenMin.x + screenRange.x * 0.05f + progress * screenRange.x * 0.9f, 0.5f);
		}
		
		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Polls every 5 seconds. With read permission and no friends, it shows the invite prompt.
	/// Otherwise it requests friends' scores until the user list is filled, then rebuilds the
	/// markers, hides the invite prompt and stops.
	/// </summary>
	IEnumerator LeaderBoardChecker() {
		bool isDownloading = false;
		while (true) {
			if (OG.Facebook.Db.isGetReadPermission) {
				if (OG.Facebook.Db.friends == null || OG.Facebook.Db.friends.Count == 0) {
					m_inviteFbBtn.SetActive(true);
					m_inviteFbtext.SetActive(true);
				} else if (!isDownloading || OG.LeaderBoard.Db.users == null || OG.LeaderBoard.Db.users.Count == 0) {
					isDownloading = true;
					OG.LeaderBoard.GetFbFriendsScore(50);
				} else {
					while (OG.LeaderBoard.Db.users.Count == 0) {
						yield return new WaitForSeconds(5.0f);
					}
					StartCoroutine("ResetLeaderBoardUser");
					m_inviteFbBtn.SetActive(false);
					m_inviteFbtext.SetActive(false);
					break;
				}
			}
			
			yield return new WaitForSeconds(5.0f);
		}
	}

	/// <summary>
	/// Sets the panel and dialog alpha to 0 and the coin scale to 0 before activating, so nothing
	/// shows before the fades. It fades the panel to 0.75, shows the dialog and coin, then waits
	/// for a tap before fading everything out in reverse.
	/// </summary>
	IEnumerator PlayHintAnimation() {
		isTutorialPanelTouch = true;
		LeanTween.alpha(m_hintTutorialPanel.GetComponent<RectTransform>(), 0, 0.0f);
		LeanTween.alpha(m_hintTutorialPanel.transform.Find("Dialog Image").GetComponent<RectTransform>(), 0, 0.0f);
		m_hintTutorialPanel.transform.Find("Coin Image").transform.localScale = new Vector3(0, 1, 1);
		m_hintTutorialPanel.transform.Find("Dialog Image").GetComponentInChildren<Text>().text = string.Empty;
		yield return new WaitForEndOfFrame();

		m_hintTutorialPanel.SetActive(true);
		LeanTween.alpha(m_hintTutorialPanel.GetComponent<RectTransform>(), 0.75f, 0.5f);
		yield return new WaitForSeconds(0.5f);

		LeanTween.alpha(m_hintTutorialPanel.transform.Find("Dialog Image").GetComponent<RectTransform>(), 1, 0.5f);
		yield return new WaitForSeconds(0.5f);

		m_hintTutorialPanel.transform.Find("Dialog Image").GetComponentInChildren<Text>().text = "Press & Hold to peek the final image!\n First 15s is free!";
		m_hintTutorialPanel.transform.Find("Coin Image").transform.localScale = new Vector3(0, 1, 1);
		LeanTween.scaleX(m_hintTutorialPanel.transform.Find("Coin Image").gameObject, 1, 0.1f).setEase(LeanTweenType.easeOutBack);
		yield return new WaitForSeconds(0.1f);

		// Taps made during the fade-in find the flag already true and change nothing; the wait
		// begins only here.
		isTutorialPanelTouch = false;
		while (!isTutorialPanelTouch) {
			yield return new WaitForEndOfFrame();
		}
		LeanTween.scaleX(m_hintTutorialPanel.transform.Find("Coin Image").gameObject, 0, 0.1f).setEase(LeanTweenType.easeInBack);
		m_hintTutorialPanel.transform.Find("Dialog Image").GetComponentInChildren<Text>().text = string.Empty;
		LeanTween.alpha(m_hintTutorialPanel.transform.Find("Dialog Image").GetComponent<RectTransform>(), 0, 0.5f);
		yield return new WaitForSeconds(0.5f);

		LeanTween.alpha(m_hintTutorialPanel.GetComponent<RectTransform>(), 0, 0.5f);
		yield return new WaitForSeconds(0.5f);
		m_hintTutorialPanel.SetActive(false);

		// Marks the hint as shown, adds 15000 to totalCoinsEarned, reveals the hint button and
		// saves, so the panel is not played again.
		OG.Datastore.GameDb.hasPlayHintAnimation = true;
		OG.Datastore.GameDb.totalCoinsEarned += 15000;
		m_hintBtn.SetActive(true);
		OG.Datastore.SaveGameDbToDisk();
	}

	public void OnTutorialPanelDown () {
		if (isTutorialPanelTouch) {
			return;
		}
		isTutorialPanelTouch = true;
	}

	/// <summary>
	/// The three moves, from position 0 to 2, 1 to 0 and 3 to 1, each slide a tile into the blank
	/// and together solve level 0's {2,0,3,1}.
	/// </summary>
	IEnumerator PlayGameTutorialAnimation() {
		m_gameTutorialPanel.SetActive(true);
		tutorialStep = 0;
		
		yield return StartCoroutine(OneStepGameTutorial(0, 2, 0));

		yield return StartCoroutine(OneStepGameTutorial(1, 0, 1));

		yield return StartCoroutine(OneStepGameTutorial(3, 1, 2));

		m_gameTutorialPanel.SetActive(false);
	}

	/// <summary>
	/// Shows the hand at the source tile, moves it to the target over 0.5 s, fades it out and jumps
	/// back. This repeats until a tap changes tutorialStep. Positions add the container offset to
	/// the tile's, with tiles found by child index.
	/// </summary>
	IEnumerator OneStepGameTutorial(int fromTile, int toTile, int stepIndex) {
		m_handImage.GetComponent<RectTransform>().anchoredPosition = 
			m_tileInstantiateImage.GetComponent<RectTransform>().anchoredPosition 
				+ m_tileInstantiateImage.transform.GetChild(fromTile).GetComponent<RectTransform>().anchoredPosition;
		m_handImage.GetComponent<Image>().color = new Color(1, 1, 1, 0);

		while (tutorialStep == stepIndex) {
			LeanTween.alpha(m_handImage.GetComponent<RectTransform>(), 1, 0.2f);
			yield return new WaitForSeconds(0.2f);
			LeanTween.moveLocal(m_handImage,
				m_tileInstantiateImage.GetComponent<RectTransform>().anchoredPosition
					+ m_tileInstantiateImage.transform.GetChild(toTile).GetComponent<RectTransform>().anchoredPosition, 0.5f);
			yield return new WaitForSeconds(0.5f);
			LeanTween.alpha(m_handImage.GetComponent<RectTransform>(), 0, 0.2f);
			yield return new WaitForSeconds(0.5f);
			m_handImage.GetComponent<RectTransform>().anchoredPosition = 
				m_tileInstantiateImage.GetComponent<RectTransform>().anchoredPosition 
					+ m_tileInstantiateImage.transform.GetChild(fromTile).GetComponent<RectTransform>().anchoredPosition;
		}
	}

	public void OnTileTouchDown(GameObject tileImage) {
		if (!enableTouch) {
			return;
		}
		// Locks touch at once, so a second tap cannot start while this move is checked or
		// animated.
		enableTouch = false;

		// The tapped object's index in curTileList is its board position.
		int tileIndex = curTileList.FindIndex(x => x.tileGameObject == tileImage);

		// First level tutorial
		if (m_curScore == 0) {
			// On level 0, only positions 0, 1 and 3 are accepted, in that order; other taps unlock
			// touch and are dropped. After the third, tutorialStep is 3 and no tap is restricted.
			if ((tutorialStep == 0 && tileIndex != 0) || (tutorialStep == 1 && tileIndex != 1) || (tutorialStep == 2 && tileIndex != 3)) {
				enableTouch = true;
				return;
			} else {
				LeanTween.cancel(m_handImage);
				m_handImage.GetComponent<Image>().color = new Color(1, 1, 1, 0);
				tutorialStep++;
			}
		}

		// Timer resume
		if (isTimerPaused) {
			isTimerPaused = false;
		}

		CheckTile(tileIndex);
	}

	public void OnPauseTextTouchDown() {
		og.GameMgr.PlayUIButtonClickSfx();
		og.GameMgr.PopupPauseScene();
	}
	
	public void OnRetryBtnTouchDown() {
		og.GameMgr.PlayUIButtonClickSfx();
		// Reports a game over with the stored score and coins, then starts a new Play.
		og.GameMgr.GameOver(OG.Datastore.GameDb.lastScore, OG.Datastore.GameDb.lastCoinsEarned);
		og.GameMgr.Play();
	}

	public void OnHintTextTouchDown() {
		// Refused while a move or animation holds touch. With no balance left it offers a video
		// instead. Otherwise it starts spending, locks tile taps and shows the solved picture
		// until release.
		if (!enableTouch) {
			return;
		}

		og.GameMgr.PlayUIButtonClickSfx();

		if (OG.Datastore.GameDb.TotalCoins <= 0) {
			ShowWatchVideoAlert();
			return;
		}

		LeanTween.cancel(m_coinImage);
		StartCoroutine("UsingCoins");
		enableTouch = false;
		isHintTouch = true;
		ShowFinalImage();
	}
	
	public void OnHintTextTouchUp () {
		if (!isHintTouch) {
			return;
		}

		// Stops spending, shrinks the coin image and returns to the scrambled picture.
		// ShowCurImage re-enables touch.
		LeanTween.cancel(m_coinImage);
		StopCoroutine("UsingCoins");
		LeanTween.scaleX(m_coinImage, 0, 0.1f).setEase(LeanTweenType.easeInBack);
		isHintTouch = false;
		ShowCurImage();
	}

	// Final picture
	private void ShowFinalImage () {
		// Gives each position the piece for index+1, which shows the solved picture. The
		// level-specific path comes first, for example level 5, position 0 gives
		// "Sprites/Game/005/Lv005_01". Resources.Load returns null when it is missing, and then
		// the grid-size set is used, such as "Sprites/Game/2x3_01". Number labels are cleared.
		int index = 0;
		foreach (Tile tempTile in curTileList) {
			tempTile.tileGameObject.GetComponent<Image>().color = curLevel.tileColor;
			tempTile.tileGameObject.transform.Find("Number Image").GetComponent<Image>().sprite = Resources.Load<Sprite>(String.Format("Sprites/Game/{0:000}/Lv{0:000}_{1:00}", m_curScore, index + 1));
			if (tempTile.tileGameObject.transform.Find("Number Image").GetComponent<Image>().sprite == null) {
				tempTile.tileGameObject.transform.Find("Number Image").GetComponent<Image>().sprite = Resources.Load<Sprite>(String.Format("Sprites/Game/{0}x{1}_{2:00}", curLevel.tileWidth, curLevel.tileHeight, index + 1));
			}
			tempTile.tileGameObject.transform.Find("Number Image").GetComponent<Image>().color = Color.white;
			tempTile.tileGameObject.GetComponentInChildren<Text>().text = string.Empty;
			index++;
		}
	}

	// Current picture
	private void ShowCurImage () {
		// Gives each tile the piece for its own number, hides the blank tile and its piece with
		// transparent colors, and labels tiles with number+1 only when isShowNumber is set. It
		// re-enables touch, which PlayStartAnimation and the hint release rely on.
		int index = 0;
		foreach (Tile tempTile in curTileList) {
			tempTile.tileGameObject.GetComponent<Image>().color = (tempTile.number != curTileList.Count - 1) ? curLevel.tileColor : Color.clear;
			tempTile.tileGameObject.transform.Find("Number Image").GetComponent<Image>().sprite = Resources.Load<Sprite>(String.Format("Sprites/Game/{0:000}/Lv{0:000}_{1:00}", m_curScore, tempTile.number + 1));
			if (tempTile.tileGameObject.transform.Find("Number Image").GetComponent<Image>().sprite == null) {
				tempTile.tileGameObject.transform.Find("Number Image").GetComponent<Image>().sprite = Resources.Load<Sprite>(String.Format("Sprites/Game/{0}x{1}_{2:00}", curLevel.tileWidth, curLevel.tileHeight, tempTile.number + 1));
			}
			tempTile.tileGameObject.transform.Find("Number Image").GetComponent<Image>().color = (tempTile.number != curTileList.Count - 1) ? Color.white : Color.clear;
			tempTile.tileGameObject.GetComponentInChildren<Text>().text = (curLevel.isShowNumber && tempTile.number != curTileList.Count-1) ? string.Format("{0}", tempTile.number+1) : string.Empty;
			index++;
		}
		enableTouch = true;
	}

	IEnumerator HideBoardImage(float time) {
		// The board and frames vanish at once, while the tiles fade over the given time.
		LeanTween.alpha(m_boardImage.GetComponent<RectTransform>(), 0, 0);
		foreach (Transform temp in m_frameInstantiateImage.transform) {
			LeanTween.alpha(temp.GetComponent<RectTransform>(), 0, 0);
		}
		foreach (Tile tile in curTileList) {
			LeanTween.alpha(tile.tileGameObject.GetComponent<RectTransform>(), 0, time);
		}
		yield return new WaitForEndOfFrame();
	}

	IEnumerator ShowBoradImage(float time) {
		// The tiles fade in first; the board and frames appear at once only after the wait.
		foreach (Tile tile in curTileList) {
			LeanTween.alpha(tile.tileGameObject.GetComponent<RectTransform>(), 1, time);
		}
		yield return new WaitForSeconds(time);
		LeanTween.alpha(m_boardImage.GetComponent<RectTransform>(), 1, 0);
		foreach (Transform temp in m_frameInstantiateImage.transform) {
			LeanTween.alpha(temp.GetComponent<RectTransform>(), 1, 0);
		}
	}

	public void OnFBInviteBtnDown () {
		OG.Facebook.SendInviteRequest("Invite Your Friends!", "Invite", null, OGFacebook.FacebookFriendSeleter.AppNonUser);
	}

	public void LoginFbButtonClicked () {
		// The callback is registered before the login call, so the result reaches
		// OnReadPermissionLoginCompleteDelegate.
		OG.Facebook.onReadPermissionLoginCompleteDelegate = OnReadPermissionLoginCompleteDelegate;
		OG.Facebook.ReadPermissionLogin();
	}

	void OnReadPermissionLoginCompleteDelegate () {
		// On success, hides the login button and offers invites, where index 1 is "Add Friends.".
		// On failure, the button stays visible for another try.
		if (OG.Facebook.IsGetReadPermission) {
			OG.NativeHelper.ShowAlert("Facebook Login Successful", "Your friends will appear shortly after they sign in facebook in their games too! Add more friends now?",
			                         "Later", "Add Friends.",
			                         delegate(int index) {
				if (index == 1) {
					OG.Facebook.SendInviteRequest("Invite Your Friends!", "Invite", null, OGFacebook.FacebookFriendSeleter.AppNonUser);
				}
			});
			m_loginFbBtn.SetActive(false);
		} else {
			OG.NativeHelper.ShowAlert("Facebook Login Unsuccessful",
			                         "Sorry, we couldn't login to your Facebook account for now. Please check your internet connection or try again later.",
			                         "Okay.");
			m_loginFbBtn.SetActive(true);
		}
	}
}
