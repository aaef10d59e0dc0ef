/*
 * Static helpers used across the game: an Android installed-package check through the Java bridge,
 * hex color parsing, screen and grid geometry, tamper-evident integer storage in PlayerPrefs, a
 * Unix timestamp and score formatting. SaveValidateValue and LoadValidateValue share one scheme
 * built from SimpleIntEncrypt, SimpleIntDecrypt and Md5Sum. Digits become letters, the letters are
 * hashed with a fixed prefix, and a stored value is accepted only when its hash recomputes to the
 * same text.
 */
using System;
using UnityEngine;

using System.Reflection;
using System.Text;

using UnityEngine.UI;

public class GameUtils
{
    public GameUtils()
    {
    }


    /// <summary>
    /// Android only: walks the PackageManager's installed packages through AndroidJavaObject calls.
    /// It returns true on the first package name equal to package, and false after checking them
    /// all.
    /// </summary>
    public static bool CheckPackageIsExist(string package)
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject appList = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);

        int size = appList.Call<int>("size");
        for (int idx = 0; idx < size; idx++)
        {
            AndroidJavaObject objApp = appList.Call<AndroidJavaObject>("get", idx);
            string packageName = objApp.Get<String>("packageName");

            if(packageName.CompareTo(package) == 0){
               return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Accepts six or eight hex digits with an optional 0x or # prefix. For example, "#FF8000"
    /// gives r=255, g=128, b=0 and a=255, while "FF800080" also sets a=128.
    /// </summary>
    public static Color hexToColor(string hex)
    {
        hex = hex.Replace("0x", "");//in case the string is formatted 0xFFFFFF
        hex = hex.Replace("#", "");//in case the string is formatted #FFFFFF
        byte a = 255;//assume fully visible unless specified in hex
        byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
        //Only use alpha if the string has enough characters
        if (hex.Length == 8)
        {
            a = byte.Parse(hex.Substring(6,2), System.Globalization.NumberStyles.HexNumber);
        }
        return new Color32(r,g,b,a);
    }

    public static Vector2 GetGameViewSize()
    {
        float width = Screen.width;
        float height = Screen.height;

        return new Vector2(width, height);
    }
    
    /// <summary>
    /// Centre of the tile in column c and row r of a grid centred in rect, tiles of the given size
    /// 30 apart, in the manager's scale (the layout of LowNumberGameController).
    /// </summary>
    public static Vector3 GetGridTilePosition(Rect rect, int cols, int rows, int c, int r, float size)
    {
        float interval = 30;
        // The leftover width is split evenly on both sides of the grid. With a width of 500, 3
        // columns and size 100, the margin is (500-300-60)*0.5 = 70, so column centres fall at
        // 120, 250 and 380 before scaling.
        float x = (rect.width - size * cols - interval * (cols - 1)) * 0.5f + c * (size + interval) + size * 0.5f;
        float y = (rect.height - size * rows - interval * (rows - 1)) * 0.5f + r * (size + interval) + size * 0.5f;
        return new Vector3(x, y) * BrainGameManager.instance.scaleFactor;
    }

    static Vector2 GetMainGameViewSize()
    {
        System.Type T = System.Type.GetType("UnityEditor.GameView,UnityEditor");
        System.Reflection.MethodInfo GetSizeOfMainGameView = T.GetMethod("GetSizeOfMainGameView",System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        System.Object Res = GetSizeOfMainGameView.Invoke(null,null);
        return (Vector2)Res;
    }
    
    public static string Md5Sum(string strToEncrypt)
    {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, and a byte such as 0x0A is padded to
            // "0a". The 16-byte hash therefore gives a 32-character string.
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }

    public static void SaveValidateValue(string key, int value)
    {
        // Digits map to the letters A to J: 120 becomes "BCA" and is stored as "BCA_" followed by
        // the hash of "UNIQUETAG_BCA". A negative value encodes to an empty string, so only
        // non-negative values load back.
        string letters = SimpleIntEncrypt(value.ToString());
        string hash = Md5Sum("UNIQUETAG_" + letters);
        PlayerPrefs.SetString(key, letters + "_" + hash);
    }

    public static int LoadValidateValue(string key, int defaultValue)
    {
        int result = defaultValue;
        string data = PlayerPrefs.GetString(key, string.Empty);
        if (data == string.Empty)
            return defaultValue;

        // The first underscore separates the letters from the hash. An index of 0 (no letters) or
        // -1 (no separator) falls through to defaultValue.
        int index = data.IndexOf('_');
        if (index > 0)
        {
            string value = data.Substring(0, index);
            string md5 = data.Substring(index + 1);

            string digits = SimpleIntDecrypt(value);
            string expectedMd5 = Md5Sum("UNIQUETAG_" + value);

            // The value is accepted only when the stored hash equals one recomputed from the
            // stored letters, so changing either part makes the load return defaultValue.
            if (md5 == expectedMd5)
                return int.Parse(digits);

        }

        Debug.Log(">>>> value validation fail.");


        return result;
    }

    public static string SimpleIntEncrypt(string input)
    {
        StringBuilder sb = new StringBuilder();

        char[] table = { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J' };

        char c;
        for (int i = 0; i < input.Length; i++)
        {
            c = input[i];
            int value = c - '0';
            // Any non-digit, such as a minus sign, makes the whole result empty rather than
            // skipping that one character.
            if (value < 0 || value > 9)
                return string.Empty;

            sb.Append(table[value]);
        }

        return sb.ToString();
    }

    public static string SimpleIntDecrypt(string input)
    {
        StringBuilder sb = new StringBuilder();
        char[] table = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };

        char c;
        for (int i = 0; i < input.Length; i++)
        {
            c = input[i];
            // Inverse of SimpleIntEncrypt: 'A' to 'J' map back to '0' to '9', and any other
            // character empties the whole result.
            int value = c - 'A';
            if (value < 0 || value > 9)
                return string.Empty;

            sb.Append(table[value]);
        }

        return sb.ToString();
    }

    public static int GetTimeStamp()
    {
        System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

        // Whole seconds since the Unix epoch in UTC, truncated by the int cast.
        return (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
    }

    public static string ToScoreFormat(int score)
    {
        // N0 groups digits with no decimals using the current culture, so 1234567 becomes
        // "1,234,567" under an English culture.
        return string.Format("{0:N0}", score);
    }
}
