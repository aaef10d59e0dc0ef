using UnityEngine;

public class LocalNotificationManager : MonoBehaviour {

    public static LocalNotificationManager instance = null;

    /// <summary>
    /// A static handle to the most recently awakened instance. It stays null until an instance has
    /// awakened.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    public void UpdateNotification() {
    }
}
