/*
 * Keeps the player's best brain score and an append-only log of finished games and new brain-score
 * highs. A single lazily created instance restores the best score from PlayerPrefs on first
 * access. This class only appends to its two log files in the persistent data path and never reads
 * them back, so the in-memory lists hold just the records added during the current run.
 * AddHighBrainScoreToFile compares each total against the restored best; only a strictly higher
 * total is logged, stored as the new best and flagged.
 */
using System.IO;
using UnityEngine;

public class GameRecordManager{
    private static GameRecordManager instance;

    private static string mGameRecordFile = "gamerecords.dat";
    private static string mBrainScoreRecordFile = "brainscores.dat";
    
    private bool mNewBrainScore;
    // 이전 결과보다 나은 고득점
    private int mOldBrainScore;
    
    /// <summary>
    /// Set true only by AddHighBrainScoreToFile; nothing in this class clears it, so callers reset
    /// it through the setter.
    /// </summary>
    public bool IsNewBrainScore
    {
        get { return mNewBrainScore; }
        set { mNewBrainScore = value; }
    }

    // 최근 기록
    private BrainScoreRecord mHighBrainScore = new BrainScoreRecord();
    
    // 전체 게임
    private System.Collections.Generic.List<GameRecord> mGameRecords = new System.Collections.Generic.List<GameRecord>();
    private System.Collections.Generic.List<BrainScoreRecord> mBrainScores = new System.Collections.Generic.List<BrainScoreRecord>();

    public GameRecordManager()
    {
       
    }

    /// <summary>
    /// The first call also runs Load, so the best score is in place before any comparison in
    /// AddHighBrainScoreToFile.
    /// </summary>
    public static GameRecordManager shared()
    {
        if (null == instance) {
            instance = new GameRecordManager ();
            instance.Load ();
        }
        return instance;
    }

    public void Load()
    {
        mHighBrainScore = LoadHighBrainScore();
    }
    
    public void AddGameRecordToFile(GameRecord record)
    {
        mGameRecords.Add(record);
        
        string fullPath = Application.persistentDataPath + "/" + mGameRecordFile;
        // Writes one line per record in its ToString form, so the file grows across sessions.
        File.AppendAllText(fullPath, record.ToString() + System.Environment.NewLine);
    }

    public bool AddHighBrainScoreToFile(BrainScoreRecord record)
    {
        // The test is strictly greater, so a total equal to the stored best is neither logged nor
        // saved. Before any save the best loads as 0, so any positive total counts as new.
        if (mHighBrainScore.brainscore < record.brainscore)
        {
            // 기존 최고 뇌력보다 높다.
            mBrainScores.Add(record);
            
            string fullPath = Application.persistentDataPath + "/" + mBrainScoreRecordFile;
            File.AppendAllText(fullPath, record.ToString() + System.Environment.NewLine);

            // 최고 기록 갱신
            mOldBrainScore = mHighBrainScore.brainscore;
            // Keeps a copy as the new best, then writes it to PlayerPrefs so the next launch's
            // Load sees it.
            mHighBrainScore = new BrainScoreRecord(record);
            SaveHighBrainScore(mHighBrainScore);
            IsNewBrainScore = true;
            return true;
        }
        return false;
    }
    
    
    public BrainScoreRecord LoadHighBrainScore()
    {
        // Keys missing from PlayerPrefs fall back to an empty version and zeros.
        return new BrainScoreRecord() {
            version = PlayerPrefs.GetString("highbrainscore_version", string.Empty),
            brainscore = GameUtils.LoadValidateValue("highbrainscore_brainscore", 0),
            memory  = GameUtils.LoadValidateValue("highbrainscore_memory", 0),
            concentration  = GameUtils.LoadValidateValue("highbrainscore_concentration", 0),
            perception  = GameUtils.LoadValidateValue("highbrainscore_perception", 0),
            solving  = GameUtils.LoadValidateValue("highbrainscore_solving", 0),
            judgment  = GameUtils.LoadValidateValue("highbrainscore_judgment", 0),
            calculation = GameUtils.LoadValidateValue("highbrainscore_calculation", 0),
            timestamp = GameUtils.LoadValidateValue("highbrainscore_timestamp", 0),
        };
    }
    
    void SaveHighBrainScore(BrainScoreRecord score)
    {
        PlayerPrefs.SetString("highbrainscore_version", score.version);

        GameUtils.SaveValidateValue("highbrainscore_brainscore", score.brainscore);
        GameUtils.SaveValidateValue("highbrainscore_memory", score.memory);
        GameUtils.SaveValidateValue("highbrainscore_concentration", score.concentration);
        GameUtils.SaveValidateValue("highbrainscore_perception", score.perception);
        GameUtils.SaveValidateValue("highbrainscore_solving", score.solving);
        GameUtils.SaveValidateValue("highbrainscore_judgment", score.judgment);
        GameUtils.SaveValidateValue("highbrainscore_calculation", score.calculation);
        GameUtils.SaveValidateValue("highbrainscore_timestamp", score.timestamp);
    }
    
    public BrainScoreRecord GetHighBrainScore()
    {
        return mHighBrainScore;
    }
}
