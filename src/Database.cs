using UnityEngine;

/// <summary>
/// The player's settings, on the object tagged "Database". Both are on for a new player and kept in
/// PlayerPrefs, saved on the same occasions as LevelController saves its progress.
/// </summary>
public class Database : MonoBehaviour
{
    public bool isMusic = true;
    public bool isVibrate = true;

    void Awake()
    {
        isMusic = ConvertList.GetBool("is Music", 1);
        isVibrate = ConvertList.GetBool("is Vibrate", 1);
    }

    void SaveData()
    {
        ConvertList.SetBool("is Music", isMusic);
        ConvertList.SetBool("is Vibrate", isVibrate);
    }

    void OnApplicationFocus(bool hasFocus)
    {
        SaveData();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        SaveData();
    }

    void OnApplicationQuit()
    {
        SaveData();
    }

    void OnDisable()
    {
        SaveData();
    }
}
