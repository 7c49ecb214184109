/*
 * Singleton that keeps the game's progress in PlayerPrefs: SaveData is stored as JSON under one
 * key, and the total play time as a separate float. Initialize must run before
 * TotalPlayTimeSecondsIncrease, since the counter starts at zero and each increment writes it
 * straight back over the stored total.
 */
using System;
using UnityEngine;

public class GameSave : VelbeTec.Singleton<GameSave> {
    private const string PREF_KEY_GAME = "game";
    private const string PREF_KEY_TOTAL_PLAY_TIME_SECONDS = "total_play_time_seconds";
    
    public static SaveData data => Instance._save;

    public static long totalPlayTimeSeconds => Instance._totalPlayTimeSeconds;

    private long _totalPlayTimeSeconds;
    
    [Serializable]
    public class SaveData {
        public int level = 0;
        public int gold = 0;
        public float money = 0f;
        public int playCount = 0;
        public int itemSkin = 9;
        public int itemShuffle = 9;
    }
    
    private SaveData _save = new SaveData();

    public static void Initialize() {
        // The total is read back as a float and cast to long, which drops any fraction.
        Instance._totalPlayTimeSeconds = (long)Instance._GetTotalPlayTimeSeconds();
    }

    public static void Save() {
        Instance._Save(PREF_KEY_GAME, Instance._save);
    }

    public static void Load() {
        Instance._Load(PREF_KEY_GAME, ref Instance._save);
    }

    public static void TotalPlayTimeSecondsIncrease() {
        Instance._totalPlayTimeSeconds++;
        Instance._SaveTotalPlayTimeSeconds(Instance._totalPlayTimeSeconds);
    }

    public static void ClearAllData() {
        // Removes every PlayerPrefs key, not only the two used here.
        PlayerPrefs.DeleteAll();
    }
    
    private void _Save<T>(string key, T data) {
        // The key is the given key plus the type's full name; for this nested class that gives
        // "gameGameSave+SaveData".
        PlayerPrefs.SetString(key + typeof(T).FullName, JsonUtility.ToJson(_save));
    }
    
    private void _Load<T>(string key, ref T data) {
        var save = JsonUtility.FromJson<T>(PlayerPrefs.GetString(key + typeof(T).FullName));
        // When parsing yields null, the in-memory data is kept, so the defaults stay in place.
        if (save != null) data = save;
    }

    private void _SaveTotalPlayTimeSeconds(float totalPlayTimeSeconds) {
        PlayerPrefs.SetFloat(PREF_KEY_TOTAL_PLAY_TIME_SECONDS, totalPlayTimeSeconds);
    }

    private float _GetTotalPlayTimeSeconds() {
        return PlayerPrefs.GetFloat(PREF_KEY_TOTAL_PLAY_TIME_SECONDS, 0f);
    }
}
