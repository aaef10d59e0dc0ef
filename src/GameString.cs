/*
 * Serves UI and message text by key from two static tables: an English default table, and a
 * current table that Init replaces with a Korean table when the device's system language is
 * Korean. getString runs Init on first use and trims the key. It then looks the key up in the
 * current table, falls back to the English table, and returns an empty string when neither table
 * has it. Both tables live in static fields shared by every caller. The language is chosen only
 * when Init runs, not on each lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Global String Table for UI and Messages
public class GameString
{
    /// <summary>
    /// The table consulted first. After Init it is either the same dictionary as mDefaultStrings or
    /// the Korean table. It is null until Init runs, which is why getString checks mInitGameString
    /// before reading it.
    /// </summary>
    private static Dictionary<string, string> mCurrentStrings = null;
    /// <summary>
    /// English table, used as the fallback for any key the current table lacks. A key therefore
    /// needs a Korean entry only when its Korean text should differ from the English one.
    /// </summary>
    private static Dictionary<string, string> mDefaultStrings;
    /// <summary>
    /// Set at the end of Init. getString reads it so that the first lookup runs Init lazily and
    /// later lookups skip it.
    /// </summary>
    private static bool mInitGameString = false;

    /// <summary>
    /// Instances carry no state, since every field and method of this class is static.
    /// </summary>
    public GameString() {}

    /// <summary>
    /// Reads the language on every call. Init compares the result with SystemLanguage.Korean, and
    /// that comparison is the only thing that picks the table.
    /// </summary>
    public static SystemLanguage getLang()
    {
    	return Application.systemLanguage;
    }
    
    /// <summary>
    /// Rebuilds both dictionaries from scratch on every call. Calling it again after the device
    /// language changes reselects the table; until then getString keeps the table chosen at the
    /// first lookup.
    /// </summary>
    public static void Init()
    {
        // Keys are case-sensitive because the dictionary uses the default string comparer. The
        // collection initializer calls Add for each pair, so listing a key twice throws
        // ArgumentException when Init runs. Values may hold rich-text color tags or newline
        // escapes, which a Text component with rich text renders as colored runs and line breaks.
        Dictionary<string, string> defaultString = new Dictionary<string, string>
        {
            {"TEXT_APP_TITLE", "Brain Time"},
            {"TEXT_GAME_TITLE", "<color=#16A085>BRAIN</color> <color=#E67E22>TIME</color>"},
            {"TEXT_LOCAL_NOTIFICATION_BODY", "It's the brain time! Come back and play!"},
            {"TEXT_LOCAL_NOTIFICATION_TITLE", "Brain Time"},

            {"MENU_RANDOM_PLAY", "PLAY"},
            {"MENU_RANKING", "Rank"},
            {"MENU_GAMES", "Game List"},
            {"MENU_OPTIONS", "Options"},
            
            {"MENU_START", "START"},
            {"MENU_END", "END"},
            {"MENU_RESUME", "RESUME"},
            {"MENU_NEXT", "Next Game"},            
            {"MENU_EXIT", "EXIT"},
            {"MENU_MUSIC_OFF", "BGM OFF"},
            {"MENU_MUSIC_ON", "BGM ON"},
            {"MENU_BGM", "BGM"},
            {"MENU_SOUND_OFF", "SOUND OFF"},
            {"MENU_SOUND_ON", "SOUND ON"},
            {"MENU_NOTIFICATION_ON", "Notification ON"},
            {"MENU_NOTIFICATION_OFF", "Notification OFF"},
            {"MENU_FACEBOOK", "Like"},
            {"MENU_REVIEW", "Review"},
            {"MENU_DARK_CUBE", "DARK CUBE: Episode I"},
            {"MENU_RESET_DATA", "Reset Game"},
            {"MENU_RECORDS", "Records"},
            {"MENU_REPLAY", "Replay"},

            {"TEXT_GAME_HIGH_RECORDS", "Highscore Records"},
            {"TEXT_SCORE", "SCORE"},
            {"TEXT_RESULT", "Result"},
            {"TEXT_RESULT_HIGH", "HIGH SCORE"},
            {"TEXT_FINAL_SCORE", "FINAL SCORE"},
            {"TEXT_GAME_SCORE", "GAME SCORE"},
            {"TEXT_LEVEL_BONUS_SCORE", "LEVEL BONUS"},            
            {"TEXT_BRAIN_SCORE", "Brain Score"},
            {"TEXT_AVERAGE", "Average"},

            {"MESG_TOUCH_IN_ORDER", "Touch blocks in dropped order"},
            {"GUIDE_LOWNUMBER", "Touch numbers from low numbers."},
            {"GUIDE_SAMETILES", "Find the same tiles."},
            {"GUIDE_COUNTBLOCKS", "Count the blocks."},
            {"GUIDE_SUMNUMBERS", "Sum the numbers."},
            {"GUIDE_BLOCKROTATION", "After rotation, find the red blocks."},
            {"GUIDE_BLOCKRACE", "Eat the same color block, avoid others."},
            {"GUIDE_DROPORDER", "Touch blocks in drop order."},
            {"GUIDE_ARITHMETIC", "Select the arithmetic operator."},
            {"GUIDE_MAKE_TEN", "Make 10 through connecting the numbers."},
            {"GUIDE_SPEED_COUNT", "Count the objects quickly."},

            {"GAME_LOW_NUMBER", "Low Number"},
            {"GAME_SAME_TILES", "Same Tiles"},  
            {"GAME_SUM_NUMBERS", "Sum"},  
            {"GAME_BLOCKS_ROTATION", "Rotation"},  
            {"GAME_COUNT_BLOCKS", "Count Blocks"},
            {"GAME_BLOCK_RACE", "Block Race"},
            {"GAME_BLOCK_ORDER", "Block Order"},
            {"GAME_ARITHMETIC", "Arithmetic"},
            {"GAME_MAKE_TEN", "Make 10"},
            {"GAME_SPEED_COUNT", "Speed Count"},
            {"GAME_DROP_ORDER", "Drop Order"},

            {"GUIDE_SPEED_TOUCH", "Find the fruits quickly."},
            {"GAME_SPEED_TOUCH", "Find Fruits"},

            {"GUIDE_ARRANGE_NUMBERS", "Arrage the numbers from 1."},
            {"GAME_ARRANGE_NUMBERS", "Arrage Numbers"},
            {"TEXT_ARRANGE_NUMBER_GUIDE", "Arrange the numbers from 1 to 15.\nSlide the tiles to an empty space."},

            {"GUIDE_FIT_BLOCKS", "Fit the blocks."},
            {"GAME_FIT_BLOCKS", "Fit blocks"},
            {"MESG_CLEAR", "Completed!"},

            {"TEXT_REMAIN_TIME_BONUS", "Remain Time Bonus"},

            {"GAME_LIST_MENU", "Game List"},
            {"CONCENTRATION", "Concentration"},
            {"MEMORY", "Memory"},
            {"CALCULATION", "Calculation"},
            {"PERCEPTION", "Perception"},
            {"SOLVING", "Solving Capacity"},
            {"JUDGMENT", "Judgment"},

            {"CONCENTRATION_BRIEF", "Con."},
            {"MEMORY_BRIEF", "Mem."},
            {"CALCULATION_BRIEF", "Cal."},
            {"PERCEPTION_BRIEF", "Per."},
            {"SOLVING_BRIEF", "Sol."},
            {"JUDGMENT_BRIEF", "Jud."},

            {"GAME_DIFFICULTY_MENU", "Difficulty"},
            {"GAME_DIFFICULTY_KIDS", "Kids"},
            {"GAME_DIFFICULTY_EASY", "Easy"},
            {"GAME_DIFFICULTY_NORMAL", "Normal"},
            {"GAME_DIFFICULTY_HARD", "Hard"},

            {"MESG_LEADERBOARD_GUIDE", "The leaderboard is only used\nin the Normal Mode."},

            {"LEVEL_INFO_TITLE", "LEVEL"},
            {"LEVEL_DISPLAY", "LV"},
            {"MESG_LEVEL_UP", "NEW LEVEL!"},
            {"TEXT_NEXT_LEVEL", "Next LV"},

            {"TEXT_COUNTERCLOCKWISE", "Counterclockwise"},
            {"TEXT_CLOCKWISE", "Clockwise"},
            
            {"TEXT_BRAIN_SCORE_BALANCE", "Score Balance"},
            {"GUIDE_BRAIN_SCORE", "* The brain score is the sum of the high scores of each game."},

            {"GAME_PREPARE_MENU", "Comming"},

            {"LEVEL_GUIDE_TEXT", "The higher the level, the more bonus points will be added to the final score."},
            {"ALERT_RESET_GAME", "Do you want to reset game records?"},
            {"TEXT_TOTAL_RESULT", "Challenge"},
            {"ALERT_EXIT_CHALLENGE", "Do you want to exit the challenge?"},
            {"REVIEW_MESSAGE", "Would you like to review our app?"},
            {"BUTTON_OK", "OK"},
            {"BUTTON_YES", "YES"},
            {"BUTTON_NO", "NO"},
            {"BUTTON_CANCEL", "CANCEL"},
        };

        // Both fields point to the same dictionary here. For any language but Korean, the fallback
        // lookup in getString therefore never finds a key that the first lookup missed.
        mDefaultStrings = defaultString;
        mCurrentStrings = defaultString;

        // Only Korean gets its own table; every other system language, including unsupported ones,
        // keeps the English table.
        if (getLang() == SystemLanguage.Korean) {
            // This table covers most but not all default keys. For example, GAME_BLOCK_ORDER has
            // no entry here, so on a Korean device getString returns the English "Block Order"
            // through the fallback. A key present here but not in the English table would still
            // resolve, but only on Korean devices.
            Dictionary<string, string> langStrings = new Dictionary<string, string>
            {
                {"TEXT_APP_TITLE", "브레인 타임"},
                {"TEXT_GAME_TITLE", "<color=#16A085>브레인</color> <color=#E67E22>타임</color>"},
                {"TEXT_LOCAL_NOTIFICATION_BODY", "지금은 브레인 타임입니다! 두뇌를 깨워 보세요!"},
                {"TEXT_LOCAL_NOTIFICATION_TITLE", "브레인 타임"},
                
                {"MENU_RANDOM_PLAY", "플레이"},
                {"MENU_RANKING", "순위"},
                {"MENU_GAMES", "게임 목록"},
                {"MENU_OPTIONS", "설정"},
                
                {"MENU_START", "시작"},
                {"MENU_END", "끝내기"},

                {"MENU_NEXT", "다음 게임"},
                {"MENU_RESUME", "계속하기"},
                {"MENU_EXIT", "끝내기"},
                {"MENU_MUSIC_OFF", "배경음 OFF"},
                {"MENU_MUSIC_ON", "배경음 ON"},
                {"MENU_BGM", "배경음"},
                {"MENU_SOUND_OFF", "효과음 OFF"},
                {"MENU_SOUND_ON", "효과음 ON"},
                {"MENU_NOTIFICATION_ON", "알림 ON"},
                {"MENU_NOTIFICATION_OFF", "알림 OFF"},
                {"MENU_FACEBOOK", "좋아요"},
                {"MENU_REVIEW", "평점주기"},
                {"MENU_DARK_CUBE", "다크 큐브: 에피소드1"},
                {"MENU_RESET_DATA", "게임 초기화"},
                {"MENU_RECORDS", "기록 보기"},
                {"MENU_REPLAY", "다시 하기"},
                
                {"TEXT_GAME_HIGH_RECORDS", "최고 점수 목록"},
                {"TEXT_SCORE", "점수"},
                {"TEXT_RESULT", "결과"},
                {"TEXT_RESULT_HIGH", "최고점수"},
                {"TEXT_FINAL_SCORE", "최종점수"},
                {"TEXT_GAME_SCORE", "게임점수"},
                {"TEXT_LEVEL_BONUS_SCORE", "레벨 보너스"},
                {"TEXT_TOTAL_RESULT", "도전하기"},
                
                {"TEXT_BRAIN_SCORE", "브레인 점수"},
                {"MESG_TOUCH_IN_ORDER", "떨어진 순서대로 블록을 터치하세요."},

                {"GUIDE_LOWNUMBER", "낮은 수부터 터치하세요."},
                {"GUIDE_SAMETILES", "같은 모양을 찾으세요."},
                {"GUIDE_COUNTBLOCKS", "블록 개수를 세어보세요."},
                {"GUIDE_SUMNUMBERS", "숫자를 더하세요."},
                {"GUIDE_BLOCKROTATION", "회전후 붉은 블록의 위치를 찾으세요."},
                {"GUIDE_BLOCKRACE", "같은 색 블록은 먹고, 다른 색은 피하세요."},
                {"GUIDE_DROPORDER", "블록이 떨어진 순서대로 터치하세요."},
                {"GUIDE_ARITHMETIC", "빈 칸에 들어갈 연산기호를 선택하세요."},
                {"GUIDE_MAKE_TEN", "숫자를 연결해서 숫자 10을 만드세요."},
                {"GUIDE_SPEED_COUNT", "화면에 보이는 아이템 개수를 맞혀보세요."},
                {"GAME_LOW_NUMBER", "낮은 숫자"},
                {"GAME_SAME_TILES", "같은 모양"},
                {"GAME_SUM_NUMBERS", "더하기"},  
                {"GAME_BLOCKS_ROTATION", "블록 회전"},  
                {"GAME_COUNT_BLOCKS", "블록 개수"},
                {"GAME_BLOCK_RACE", "블록 경주"},
                {"GAME_DROP_ORDER", "낙하 순서"},
                {"GAME_ARITHMETIC", "연산 기호"},
                {"GAME_MAKE_TEN", "10 만들기"},
                {"GAME_SPEED_COUNT", "빨리 세기"},
                
                {"GUIDE_SPEED_TOUCH", "과일을 빠르게 터치하세요."},
                {"GAME_SPEED_TOUCH", "과일 찾기"},
                
                {"GUIDE_FIT_BLOCKS", "블록을 모두 맞추세요."},
                {"GAME_FIT_BLOCKS", "블록 맞추기"},
                {"MESG_CLEAR", "완성!"},

                {"TEXT_REMAIN_TIME_BONUS", "남은 시간 보너스"},

                {"GUIDE_ARRANGE_NUMBERS", "숫자 타일을 1부터 순서대로 맞추세요."},
                {"GAME_ARRANGE_NUMBERS", "숫자 맞추기"},
                {"TEXT_ARRANGE_NUMBER_GUIDE", "1부터 15까지 순서대로 숫자 타일을 맞추세요.\n타일을 빈 공간으로 밀어서 움직이세요."},
            
                {"GAME_LIST_MENU", "게임 목록"},
                {"CONCENTRATION", "집중력"},
                {"MEMORY", "기억력"},
                {"CALCULATION", "계산력"},
                {"PERCEPTION", "지각력"},
                {"SOLVING", "문제해결력"},
                {"JUDGMENT", "순간판단력"},

                {"CONCENTRATION_BRIEF", "집중"},
                {"MEMORY_BRIEF", "기억"},
                {"CALCULATION_BRIEF", "계산"},
                {"PERCEPTION_BRIEF", "지각"},
                {"SOLVING_BRIEF", "문제해결"},
                {"JUDGMENT_BRIEF", "판단"},
                
                {"LEVEL_INFO_TITLE", "레벨"},
                {"LEVEL_DISPLAY", "레벨"},
                {"MESG_LEVEL_UP", "새로운 레벨!"},
                {"TEXT_NEXT_LEVEL", "다음 레벨"},
                {"TEXT_AVERAGE", "평균"},

                {"TEXT_COUNTERCLOCKWISE", "반시계 방향"},
                {"TEXT_CLOCKWISE", "시계 방향"},
                
                {"GAME_DIFFICULTY_MENU", "난이도"},
                {"GAME_DIFFICULTY_KIDS", "어린이"},
                {"GAME_DIFFICULTY_EASY", "쉬움"},
                {"GAME_DIFFICULTY_NORMAL", "보통"},
                {"GAME_DIFFICULTY_HARD", "어려움"},

                {"MESG_LEADERBOARD_GUIDE", "순위는 '보통' 모드에서만 지원됩니다."},

                {"TEXT_BRAIN_SCORE_BALANCE", "점수 균형"},
                {"GUIDE_BRAIN_SCORE", "* 브레인 점수는 각 게임 최고 점수의 합계입니다."},

                {"GAME_PREPARE_MENU", "준비중"},

                {"LEVEL_GUIDE_TEXT", "레벨이 높을수록 최종 점수에 더 많은 보너스가 부여됩니다."},

                {"ALERT_RESET_GAME", "게임 기록을 초기화하시겠습니까?"},
                {"ALERT_EXIT_CHALLENGE", "도전하기를 종료하시겠습니까?"},
                {"REVIEW_MESSAGE", "리뷰와 평점을 작성해 주시겠습니까?"},
                {"BUTTON_OK", "확인"},
                {"BUTTON_YES", "예"},
                {"BUTTON_NO", "아니요"},
                {"BUTTON_CANCEL", "취소"},
                
            };        

            // Replaces only the current table; mDefaultStrings still holds the English one, so
            // missing Korean keys keep resolving.
            mCurrentStrings = langStrings;
        }

        // Set last, after both tables are assigned, so a later getString never finds the flag true
        // while mCurrentStrings is still null.
        mInitGameString = true;
    }
    
    /// <summary>
    /// Returns the text for tag, or string.Empty when neither table has it. Callers cannot tell a
    /// missing key from a key mapped to an empty value.
    /// </summary>
    public static string getString(string tag) {
        if (mInitGameString == false) {
            // Runs Init on the first lookup, so callers need not initialize the table themselves
            // before asking for a string.
            Init();
        }   
        
        // Strips surrounding whitespace, so a tag such as " MENU_START " matches MENU_START. The
        // tag must not be null, since Trim is called on it before any lookup.
        tag = tag.Trim();
        
        // The current table wins. On a Korean device MENU_START yields the Korean entry rather
        // than "START", and only a miss here reaches the English table.
        if (mCurrentStrings.ContainsKey(tag) == true)
        {
            return mCurrentStrings[tag];
        } else if (mDefaultStrings.ContainsKey(tag) == true) {
            // Reached for keys absent from the Korean table. On non-Korean devices this repeats
            // the lookup on the same dictionary and finds nothing new.
            return mDefaultStrings[tag];
        } else {
            // Unknown keys yield an empty string rather than an exception, so a misspelt key shows
            // up as blank text instead of an error.
            return string.Empty;
        }
    }
}
