/*
 * Hosts one GameController and runs a timed session. PlayGame resets the clock and the HUD, then
 * shows the ready display. That display's callback starts the controller at the session's level.
 * Update counts play time and ends the game on timeout unless the controller declines. Pausing
 * sets mGamePlaying false, which stops Update entirely. The controller's pauseTime only freezes
 * the clock, while the HUD keeps refreshing. OnGameEnd stops the controller and reports the HUD
 * score to GameSession.
 */
using UnityEngine;

public class PlayPage : MonoBehaviour {

    public HUDDisplay mHUDDisplay;
    public ReadyDisplay mReadyDisplay;

    public GameObject mPauseDisplay;
    public GameObject mGameContentPanel;
    public GameController mGameController;

    bool mGamePlaying = false;
    string mGameContentPrefab;

    protected float mPlayingTime;

    public PlayPage () {
    }

    void Awake () {
    }

    void Start() {
        // Moves the inspector-assigned controller into the content panel and zeroes its offsets so
        // it spans exactly its anchors, then links it back to this page.
        mGameController.transform.SetParent(mGameContentPanel.transform);

        RectTransform rt = (RectTransform) mGameController.transform;
        rt.offsetMax = new Vector2(0, 0);
        rt.offsetMin = new Vector2(0, 0);

        mGameController.playPage = this;
    }

    public string gameContent {
        set {
            mGameContentPrefab = value;
        }
        get {
            return mGameContentPrefab;
        }
    }

    public void LoadGameContent (string prefabpath) {
        if(mGameController != null) {
            Destroy(mGameController.gameObject);
            mGameController = null;
        }

        mGameContentPrefab = prefabpath;
        // Stores the path so OnGameRestart can load the same prefab again. The new controller gets
        // this page before any score or time call.
        mGameController = LoadUIPrefab(mGameContentPanel.transform, mGameContentPrefab).GetComponent<GameController>();
        mGameController.playPage = this;
    }

    public void UnloadGameContent() {
        if(mGameController != null) {
            Destroy(mGameController.gameObject);
            mGameController = null;
        }
    }

    public void PlayGame() {
        InitGame();
        OnGameReady();
    }

    public bool IsPlaying() {
        return mGamePlaying;
    }

    void InitGame() {
        mGamePlaying = false;
        mPlayingTime = 0f;

        mPauseDisplay.SetActive(false);

        InitHUDDisplay();
    }

    void InitHUDDisplay() {
        // Sets the maximum before time so the first remaining-time text is correct.
        mHUDDisplay.maxTime = mGameController.OnGetGameMaxTime();
        mHUDDisplay.time = 0;
        mHUDDisplay.enablePause = false;
        mHUDDisplay.score = 0;
    }

    private void OnGameReady() {
        mReadyDisplay.gameObject.SetActive(true);
        // OnGameReadyEnd is handed over as the callback, so play starts only when ReadyDisplay
        // invokes it.
        mReadyDisplay.OnReadyStart(2, OnGameReadyEnd);
    }

    private void OnGameReadyEnd() {
        OnGameStart();
    }

    void Update() {
        if(!mGamePlaying) {
            return;
        }
        // While pauseTime is set, the clock holds but the HUD is still refreshed.
        if(!mGameController.pauseTime) {
            mPlayingTime += Time.deltaTime;
        }
        mHUDDisplay.time = mPlayingTime;

        // If the controller declines to end, the HUD is pinned to its maximum each frame while
        // play goes on.
        if(mHUDDisplay.maxTime <= mHUDDisplay.time) {
            if (mGameController.OnGameEndWhenTimeOut()) {
                OnGameEnd();
            } else {
                mHUDDisplay.time = mHUDDisplay.maxTime;
            }
        }
    }

    public void OnGameRestart() {
        mPauseDisplay.SetActive(false);
        Destroy(mGameController.gameObject);
        // Reloads the stored prefab path, then runs the full ready sequence again.
        LoadGameContent(mGameContentPrefab);
        PlayGame();
    }

    public void OnGameResume() {
        AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
        mPauseDisplay.SetActive(false);
        mGamePlaying = true;
        mGameController.OnGameResume();
    }

    public void OnGamePause() {
        AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
        mGamePlaying = false;
        mGameController.OnGamePause();
        mPauseDisplay.SetActive(true);
    }

    public void OnGameExit() {
        AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
        GameSession.shared().GameExit();
    }

    public void OnGameStart() {
        mGamePlaying = true;
        mHUDDisplay.enablePause = true;

        // Uses the current session game's level when there is one, otherwise level 1.
        if (GameSession.shared().currentGame != null) {
            mGameController.OnGameStart(GameSession.shared().currentGame.gamelevel);

        } else {
            mGameController.OnGameStart(1);
        }
    }

    public void OnGameEnd() {
        mGamePlaying = false;
        mGameController.OnGameStop();
        GameSession.shared().SetGameResult(mHUDDisplay.score);
    }

    public void AddScore(int score) {
        mHUDDisplay.score += score;
        // Floors the total at 0: a score of 30 plus -50 becomes 0.
        if(mHUDDisplay.score < 0) {
            mHUDDisplay.score = 0;
        }
    }

    public void SetScore(int score) {
        mHUDDisplay.score = score;
    }

    public GameObject LoadUIPrefab(Transform parent, string prefabpath) {
        // Looks under a Prefabs folder in Resources, and returns null with a warning when nothing
        // is found. A loaded prefab gets zero offsets so it spans its anchors in the parent.
        Object targetprefab = Resources.Load("Prefabs/" + prefabpath, typeof(GameObject));

        if (targetprefab != null) {
            GameObject obj = Instantiate(
                targetprefab,
                new Vector3(0, 0, 0),
                Quaternion.identity,
                parent
            ) as GameObject;

            RectTransform rt = (RectTransform)obj.transform;
            rt.offsetMin = new Vector2(0, 0);
            rt.offsetMax = new Vector2(0, 0);

            return obj;
        } else {
            Debug.LogWarning(">>> There is no " + prefabpath + " prefab.");
            return null;
        }
    }
}
