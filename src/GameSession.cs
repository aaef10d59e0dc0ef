/*
 * Tracks the active play session: a list of queued games, the index of the one being played,
 * whether its scene is loaded, and the scene to return to on exit. StartGameList resets the list,
 * queues one game and advances to it by loading the intro scene. PlayGame then loads the game
 * scene. SetGameResult scores the finished game, updates its best and the brain score, logs the
 * record, unloads the game and opens the result scene. Scenes load additively, so the returning
 * scene stays present and is shown again through its animation.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class GameScore{
    public int mScore;
    public float mBrainRate;
    public int mBrainScore;

}

public class GameSession 
{
    
    static GameSession instance = null;
    private List<BrainGame> mGameList = new List<BrainGame>();
    int mCurrentGameIndex = 0;
    private bool mIsGameLoaded;
    /// <summary>
    /// Kept from the last StartGameList call that passed one; GameExit and GotoMain show it again.
    /// </summary>
    BaseScene mReturnSceneOnExit;

    public static GameSession shared()
    {
        if( instance == null )
        {
            instance = new GameSession();
        }
        return instance;
    }
    
    public void StartGameList(string gamename)
    {
        StartGameList(mReturnSceneOnExit, gamename);
    }
    
    public void StartGameList(BaseScene returnSceneOnExit, string gamename)
    {
        Clear();
        
        mReturnSceneOnExit = returnSceneOnExit;
        
        mGameList.Add(BrainGame.Find(gamename));
        
        // Clear leaves the index at -1, so with one game the test -1 < 0 holds and the index moves
        // to 0 before the intro scene loads.
        shared().ShowNextGameIntro();
        
        Debug.Log("> " + mGameList.Count() + " Games are ready.");
    }

    public bool IsExistNextGame()
    {
        // With the single game queued by StartGameList, index 0 is also the last, so this returns
        // false.
        return mCurrentGameIndex < mGameList.Count - 1;
    }
    
    public void ShowNextGameIntro()
    {
        if (mCurrentGameIndex < mGameList.Count - 1)
        {
            ++mCurrentGameIndex;
            SceneManager.LoadScene("GameIntroScene", LoadSceneMode.Additive);    
        }
        else
        {
            Debug.LogError(">>> there is no game!!!!!");
        }
    }
    
    public void Clear()
    {
        mCurrentGameIndex = -1;
        mGameList.Clear();
    }
    
    public void AddGame(BrainGame game)
    {
        mGameList.Add(game);
    }

    public BrainGame currentGame{
        get {
            // Returns null only for an empty list; otherwise it reads the list at
            // mCurrentGameIndex, which stays -1 until ShowNextGameIntro advances it.
            if (mGameList.Count == 0)
                return null;
            return mGameList[mCurrentGameIndex];
        }
    }
    
    public void PlayGame()
    {
        // 게임 플레이 카운트
        GameManager.instance.gameData.AddPlayCount(1);
        GameManager.instance.gameData.Save();
        // The play count is saved before the analytics events are sent, and then the game scene
        // loads.
        Analytics.CustomEvent("GameStatus", new Dictionary<string, object>
        {
            { "playcount", GameManager.instance.gameData.playCount},
        });
        Analytics.CustomEvent("PlayGame", new Dictionary<string, object>
        {
            { "gameid", currentGame.mGameID},
        });
        LoadGame();
    }
    
    public void LoadGame()
    {
        // The flag stops the game scene from loading twice. Because the scene name comes from
        // currentGame, unloading has to happen before the current game changes.
        if (!mIsGameLoaded)
        {
            SceneManager.LoadScene(currentGame.mSceneName, LoadSceneMode.Additive); 
            mIsGameLoaded = true;
        }
    }
    
    public void UnloadGame()
    {
        if (mIsGameLoaded)
        {
            SceneManager.UnloadSceneAsync(currentGame.mSceneName); 
            mIsGameLoaded = false;
        }
    }
    
    public void GameExit()
    {
        UnloadGame();
        mReturnSceneOnExit.ShowAnimation();
    }

    public void GotoMain()
    {
        mReturnSceneOnExit.ShowAnimation();
    }
    
    public void NextGame()
    {
        ShowNextGameIntro();
    }
    
    // 게임 결과셋팅 및 메인 텍스트 설정.
    public void SetGameResult(int score)
    {
        if (currentGame != null)
        {
            currentGame.mGameScore = score;
            // The level bonus is 5% per level. At level 3 a score of 200 gets 15%, a truncated
            // bonus of 30 and a final score of 230.
            currentGame.mLevelBonusRate = currentGame.gamelevel * 5;
            currentGame.mLevelBonusScore = (int)(score * (currentGame.mLevelBonusRate / 100f));
            currentGame.mFinalScore = currentGame.mGameScore + currentGame.mLevelBonusScore;

            // 이전 최고기록보다 높다면 게임 최고점수 갱신.
            if (currentGame.mFinalScore > currentGame.highscore)
            {
                // The best is updated before CalAndSaveBrainScore so this new high counts in the
                // brain-score totals; the result screen's OnAnimationEnd reads and clears the
                // flag.
                currentGame.highscore = currentGame.mFinalScore;
                currentGame.mIsNewHighScore = true;
            }
            else
            {
                currentGame.mIsNewHighScore = false;
            }
            
            // 두뇌능력 항목 저장:
            CalAndSaveBrainScore();
            
            // 결과 저장
                // 1. 결과 기록 파일 + 저장
                SaveGameRecord(currentGame);
        }

        // 결과창으로 이동
        UnloadGame();
        SceneManager.LoadScene("GameResultScene", LoadSceneMode.Additive);
    }
    
    // 결과 저장
    public void SaveGameRecord(BrainGame game)
    {
        GameRecord record = new GameRecord();
        record.version = Application.version;
        record.gameid = game.mGameID;
        record.level = game.gamelevel;
        record.score = game.mGameScore;
        record.bonusscore = game.mLevelBonusScore;
        record.finalscore = game.mFinalScore;
        record.timestamp = GameUtils.GetTimeStamp();
        GameRecordManager.shared().AddGameRecordToFile(record);
    }
    
    // 전체 두뇌능력지표 게사
    public void CalAndSaveBrainScore()
    {
        List<BrainGame> gameList = BrainGame.shared().getGameList();

        BrainScoreRecord currentBrainScore = new BrainScoreRecord();
        currentBrainScore.version = Application.version;
        currentBrainScore.timestamp = GameUtils.GetTimeStamp();
        
        // Sums every game's best score, not this round's, and splits each one into ability totals
        // by the game's rates. For example, a best of 1000 with a memory rate of 0.3 adds 300 to
        // memory, truncated per game; the total is stored only if it beats the saved best.
        foreach (BrainGame game in gameList)
        {
            int score = game.highscore;
            
            currentBrainScore.brainscore += score;
            currentBrainScore.memory += (int)(score * game.mBrainElement.memoryRate);
            currentBrainScore.concentration += (int)(score * game.mBrainElement.concentrationRate);
            currentBrainScore.judgment += (int)(score * game.mBrainElement.judgmentRate);
            currentBrainScore.solving += (int)(score * game.mBrainElement.solvingRate);
            currentBrainScore.perception += (int)(score * game.mBrainElement.perceptionRate);
            currentBrainScore.calculation += (int)(score * game.mBrainElement.calculationRate);
        }

        // Save result data and check it has new highscore
        GameRecordManager.shared().AddHighBrainScoreToFile(currentBrainScore);
    }
    
    public int highBrainScore
    {
        get { return GameUtils.LoadValidateValue("highbrainscore", 0); }
        set { GameUtils.SaveValidateValue("highbrainscore", value); }
    }
}
