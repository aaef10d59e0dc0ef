/*
 * Turns per-level, per-step tuning tables into a single GameFactor and drives step progression for
 * a game that subclasses GameController. A subclass supplies LevelGameFactorList entries, each
 * listing GameFactor points by step. GetGameFactor finds the entries around the level, lets each
 * interpolate linearly by step, then blends those two results by level. NextStep advances the
 * step, computes the factor, and calls the subclass's OnClearLevel and then OnCreateLevel. Score,
 * remaining time and game end are passed to the PlayPage set through playPage, which must be
 * assigned before those calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Points must be listed in ascending step order, because the searches take the last point at or
/// below a step and the first point above it.
/// </summary>
public class LevelGameFactorList {
    public int level;
    public List<GameFactor> factorList = new List<GameFactor>();

    public LevelGameFactorList(int level, params GameFactor[] data) {
        this.level = level;
        // An explicit null, as the base table and the bracket searches pass, leaves the list
        // empty.
        if (data != null) {
            factorList = data.ToList();
        }
    }

    /// <summary>
    /// With points at steps 1 and 20 holding f4 = 3 and 12, step 10 gives rate 9/19 ≈ 0.474 and f4
    /// ≈ 7.26. A step below the first point pairs the all-ones default with rate 0, so every value
    /// is 1.
    /// </summary>
    public GameFactor GetGameFactor(int step) {
        GameFactor lessStepObject = GetLessThanLevelFactor(step);
        GameFactor greaterStepObject = GetGreaterThanLevelFactor(step);

        // Steps match for an empty list, where both sides are all-ones defaults, or for a step
        // exactly on the last point.
        if (lessStepObject.step == greaterStepObject.step) {
            return lessStepObject;
        }

        float rate = (float)(step - lessStepObject.step) / (float)(greaterStepObject.step - lessStepObject.step);

        rate = Mathf.Max(0, Mathf.Min(1.0f, rate));

        float f1 = greaterStepObject.f1 * rate + lessStepObject.f1 * (1.0f - rate);
        float f2 = greaterStepObject.f2 * rate + lessStepObject.f2 * (1.0f - rate);
        float f3 = greaterStepObject.f3 * rate + lessStepObject.f3 * (1.0f - rate);
        float f4 = greaterStepObject.f4 * rate + lessStepObject.f4 * (1.0f - rate);
        float f5 = greaterStepObject.f5 * rate + lessStepObject.f5 * (1.0f - rate);
        float f6 = greaterStepObject.f6 * rate + lessStepObject.f6 * (1.0f - rate);
        float f7 = greaterStepObject.f7 * rate + lessStepObject.f7 * (1.0f - rate);
        float f8 = greaterStepObject.f8 * rate + lessStepObject.f8 * (1.0f - rate);
        float f9 = greaterStepObject.f9 * rate + lessStepObject.f9 * (1.0f - rate);
        float f10 = greaterStepObject.f10 * rate + lessStepObject.f10 * (1.0f - rate);

        return new GameFactor(step, f1, f2, f3, f4, f5, f6, f7, f8, f9, f10);
    }

    /// <summary>
    /// Returns the last point whose step is at or below the given step. If there is none, it
    /// returns an all-ones factor labeled with the requested step.
    /// </summary>
    GameFactor GetLessThanLevelFactor(int step) {
        GameFactor o = new GameFactor(step, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1);
        for (int i = 0; i < factorList.Count; i++) {
            if (factorList[i].step <= step) {
                o = factorList[i];
            }
        }
        return o;
    }

    /// <summary>
    /// Past the last point, this copies the last point's values relabeled with the requested step.
    /// The rate then comes out as 1 and the last values hold.
    /// </summary>
    GameFactor GetGreaterThanLevelFactor(int step) {
        if (factorList.Count == 0) {
            return new GameFactor(step, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1);
        }
        for (int i = 0; i < factorList.Count; i++) {
            if (factorList[i].step > step) {
                return factorList[i];
            }
        }
        var o = factorList[factorList.Count - 1];
        return new GameFactor(step, o.f1, o.f2, o.f3, o.f4, o.f5, o.f6, o.f7, o.f8, o.f9, o.f10);
    }
}

/// <summary>
/// Holds a step and ten floats that default to 1. The i properties use Mathf.RoundToInt, which
/// sends .5 to the even neighbour, so 2.5 reads as 2.
/// </summary>
public class GameFactor {
    public int step;

    float factor1 = 1.0f;
    float factor2 = 1.0f;
    float factor3 = 1.0f;
    float factor4 = 1.0f;
    float factor5 = 1.0f;
    float factor6 = 1.0f;
    float factor7 = 1.0f;
    float factor8 = 1.0f;
    float factor9 = 1.0f;
    float factor10 = 1.0f;

    public GameFactor(int s, float f1 = 1.0f, float f2 = 1.0f, float f3 = 1.0f, float f4 = 1.0f, float f5 = 1.0f, float f6 = 1.0f,
        float f7 = 1.0f, float f8 = 1.0f, float f9 = 1.0f, float f10 = 1.0f) {

        step = s;

        factor1 = f1;
        factor2 = f2;
        factor3 = f3;
        factor4 = f4;
        factor5 = f5;
        factor6 = f6;
        factor7 = f7;
        factor8 = f8;
        factor9 = f9;
        factor10 = f10;
    }

    public float f1 {
        get {
            return factor1;
        }
    }

    public float f2 {
        get {
            return factor2;
        }
    }

    public float f3 {
        get {
            return factor3;
        }
    }

    public float f4 {
        get {
            return factor4;
        }
    }

    public float f5 {
        get {
            return factor5;
        }
    }

    public float f6 {
        get {
            return factor6;
        }
    }

    public float f7 {
        get {
            return factor7;
        }
    }

    public float f8 {
        get {
            return factor8;
        }
    }

    public float f9 {
        get {
            return factor9;
        }
    }

    public float f10 {
        get {
            return factor10;
        }
    }

    public int i1 {
        get {
            return Mathf.RoundToInt(factor1);
        }
    }

    public int i2 {
        get {
            return Mathf.RoundToInt(factor2);
        }
    }

    public int i3 {
        get {
            return Mathf.RoundToInt(factor3);
        }
    }

    public int i4 {
        get {
            return Mathf.RoundToInt(factor4);
        }
    }
    public int i5 {
        get {
            return Mathf.RoundToInt(factor5);
        }
    }
    public int i6 {
        get {
            return Mathf.RoundToInt(factor6);
        }
    }
    public int i7 {
        get {
            return Mathf.RoundToInt(factor7);
        }
    }
    public int i8 {
        get {
            return Mathf.RoundToInt(factor8);
        }
    }
    public int i9 {
        get {
            return Mathf.RoundToInt(factor9);
        }
    }
    public int i10 {
        get {
            return Mathf.RoundToInt(factor10);
        }
    }
}

public abstract class GameController : MonoBehaviour {

    PlayPage mPlayPage;
    bool _pauseTime = false;

    protected int _gameLevel;
    protected int _gameStep;

    abstract public void OnClearLevel();

    abstract public void OnCreateLevel(int step, GameFactor factor);

    abstract public void OnGameStop();

    abstract public void OnGamePause();

    abstract public void OnGameResume();

    public bool pauseTime {
        set {
            _pauseTime = value;
        }
        get {
            return _pauseTime;
        }
    }

    /// <summary>
    /// Clears first, then advances the step. A controller whose step is still 0 builds its first
    /// level at step 1.
    /// </summary>
    public virtual void OnGameStart(int gamelevel) {
        _gameLevel = gamelevel;
        OnClearLevel();
        NextStep(true);
    }

    /// <summary>
    /// With stepup false the current step is rebuilt, which is how a retry keeps its difficulty.
    /// Each rebuild clears before creating.
    /// </summary>
    public void NextStep(bool stepup) {
        if(stepup) {
            _gameStep += 1;
            Debug.Log("> GAME STEP UP! ( GAME LEVEL: " + _gameLevel + ", GAME STEP: " + _gameStep + " )");
        } else {
            Debug.Log("> GAME LEVEL: " + _gameLevel + ", GAME STEP: " + _gameStep + ", StepUp=" + stepup);
        }

        GameFactor factor = GetGameFactor(_gameLevel, _gameStep);
        Debug.Log("> GAME FACTOR: f1=" + factor.f1 + ", f2=" + factor.f2 + ", f3=" + factor.f3 + ", f4=" + factor.f4 + ", f5=" + factor.f5 + ", f6=" + factor.f6 + ", f7=" + factor.f7 + ", f8=" + factor.f8 + ", f9=" + factor.f9 + ", f10=" + factor.f10);

        OnClearLevel();
        OnCreateLevel(_gameStep, factor);

    }


    public int GetRemainTime() {
        // Casting truncates, so 12.9 remaining seconds reads as 12.
        return (int) mPlayPage.mHUDDisplay.remainTime;
    }

    public void GameEnd() {
        mPlayPage.OnGameEnd();
    }

    public virtual int OnGetGameMaxTime() {
        return GameConfig.gDefaultGameTime;
    }

    public virtual bool OnGameEndWhenTimeOut() {
        return true;
    }

    public virtual List<LevelGameFactorList> GetLevelFactorListTable() {
        // A single level-0 entry with no points makes every factor all ones.
        return new List<LevelGameFactorList>() { new LevelGameFactorList(0, null) };
    }

    /// <summary>
    /// With CountBlock's levels 1 and 12, level 6 gives rate 5/11 ≈ 0.455. At step 1, max blends 5
    /// and 8 to 6.36, and i5 reads 6. Below the first level, the empty fallback list yields all
    /// ones.
    /// </summary>
    public GameFactor GetGameFactor(int level, int step) {
        List<LevelGameFactorList> table = GetLevelFactorListTable();

        LevelGameFactorList lessObject = GetLessThanLevelFactorList(table, level);
        LevelGameFactorList greaterObject = GetGreaterThanLevelFactorList(table, level);

        if (lessObject.level == greaterObject.level) {
            return lessObject.GetGameFactor(step);
        }

        float rate = (float)(level - lessObject.level) / (float)(greaterObject.level - lessObject.level);
        // The clamp keeps the blend between the two entries, even though the bracket searches
        // already give a rate in 0 to 1.
        rate = Mathf.Max(0, Mathf.Min(1.0f, rate));

        GameFactor a = lessObject.GetGameFactor(step);
        GameFactor b = greaterObject.GetGameFactor(step);

        float f1 = b.f1 * rate + a.f1 * (1.0f - rate);
        float f2 = b.f2 * rate + a.f2 * (1.0f - rate);
        float f3 = b.f3 * rate + a.f3 * (1.0f - rate);
        float f4 = b.f4 * rate + a.f4 * (1.0f - rate);
        float f5 = b.f5 * rate + a.f5 * (1.0f - rate);
        float f6 = b.f6 * rate + a.f6 * (1.0f - rate);
        float f7 = b.f7 * rate + a.f7 * (1.0f - rate);
        float f8 = b.f8 * rate + a.f8 * (1.0f - rate);
        float f9 = b.f9 * rate + a.f9 * (1.0f - rate);
        float f10 = b.f10 * rate + a.f10 * (1.0f - rate);

        return new GameFactor(step, f1, f2, f3, f4, f5, f6, f7, f8, f9, f10);
    }

    /// <summary>
    /// Returns the last entry at or below the level. If there is none, it returns an empty list
    /// labeled with the requested level.
    /// </summary>
    LevelGameFactorList GetLessThanLevelFactorList(List<LevelGameFactorList> list, int level) {
        LevelGameFactorList o = new LevelGameFactorList(level, null);
        for (int i = 0; i < list.Count; i++) {
            if (list[i].level <= level) {
                o = list[i];
            }
        }
        return o;
    }

    /// <summary>
    /// Beyond the last level, this copies that level's points under the requested level, so rate
    /// becomes 1 and the last level's tuning applies.
    /// </summary>
    LevelGameFactorList GetGreaterThanLevelFactorList(List<LevelGameFactorList> list, int level) {
        if (list.Count == 0) {
            return new LevelGameFactorList(level, null);
        }
        for (int i = 0; i < list.Count; i++) {
            if (list[i].level > level) {
                return list[i];
            }
        }
        var o = list[list.Count - 1];
        return new LevelGameFactorList(level, o.factorList.ToArray());
    }

    public int GetScore() {
        return mPlayPage.mHUDDisplay.score;
    }

    public void AddScore(int score) {
        // PlayPage applies the change and floors the total at 0.
        mPlayPage.AddScore(score);
    }

    public void SetScore(int score) {
        mPlayPage.SetScore(score);
    }

    public bool IsPlaying() {
        return mPlayPage.IsPlaying();
    }

    public PlayPage playPage {
        set {
            mPlayPage = value;
        }
        get {
            return mPlayPage;
        }
    }
}
