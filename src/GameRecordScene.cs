/*
 * Builds the high-score list screen, with one item per game ordered by best score, and starts a
 * single-game session when an item is clicked.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameRecordScene : BaseScene 
{
    public GameObject mHighRecordItemPrefab;
    public GameObject mListPanel;

    // Use this for initialization
    void Start ()
    {
        CreateList();    
    }
    
    public void CreateList()
    {
        List<BrainGame> gameList = BrainGame.shared().getGameList().OrderByDescending(game => game.highscore).ToList();
        for (int i = 0; i < gameList.Count; i++)
        {
            BrainGame game = gameList[i];
            var cardObj = GameObject.Instantiate(mHighRecordItemPrefab, mListPanel.transform);
            var scoreItem = cardObj.GetComponent<HighRecordItem>();

            // Each item reports back its game id, which OnClickHandler looks up again.
            scoreItem.clickHandler = OnClickHandler;
            scoreItem.gameid = game.mGameID;
            scoreItem.highscore = game.highscore;
        }

        // 뷰포트 사이즈 조절
        RectTransform trans = (RectTransform)mListPanel.transform;
        // Each row gets 150 units of height, so 12 games make the list 1800 tall and the scroll
        // view can reach the last item.
        trans.sizeDelta = new Vector2(trans.sizeDelta.x, 150f * gameList.Count);
    }
    
    
    public void OnClickHandler(string gameid)
    {
        // 클릭 사운드
        AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
        
        // 게임 시작
        BrainGame game = BrainGame.Find(gameid);
        if (game != null)
        {
            // The session starts after the 0.2 s hide animation and keeps this scene as the one to
            // show again when the player leaves.
            HideAnimation(()=>{
                GameSession.shared().StartGameList(this, gameid);
            }, 0.2f);
        }
    }

    public void OnClose()
    {
        HideAnimation(()=>{
            GameManager.instance.GotoPlayerScene();
        }, 0.2f);
    }
}
