using UnityEngine;

/// <summary>
/// Credentials are held in encrypted prefs under per-game key names.
/// </summary>
public class PlayerPrefsUserStore : IUserStore {
    private string _playerKey;
    private string _userKey;

    public PlayerPrefsUserStore(string gameKey) {
        _userKey = "pelneviaSocial_" + gameKey + "_userKey";
        _playerKey = "pelneviaSocial_" + gameKey + "_userID";

        // Migrate data
        if (PlayerPrefs.HasKey(_playerKey) && PlayerPrefs.HasKey(_userKey)) {
            UserId = PlayerPrefs.GetString(_playerKey);
            UserKey = PlayerPrefs.GetString(_userKey);
            PlayerPrefs.DeleteKey(_playerKey);
            PlayerPrefs.DeleteKey(_userKey);
        }
    }
        
    /// <summary>
    /// Consider doing a try catch around the code using this in case the user's accounts are non-existent!
    /// </summary>
    public string UserId {
        // Returns null when nothing is stored, which Login treats as no user.
        get { return EncryptedPlayerPrefs.GetString(_playerKey, null); }
        set { EncryptedPlayerPrefs.SetString(_playerKey, value); }
    }

    public string UserKey {
        get { return EncryptedPlayerPrefs.GetString(_userKey, null); }
        set { EncryptedPlayerPrefs.SetString(_userKey, value); }
    }

    /// <summary>
    /// Key is cleared before the id.
    /// </summary>
    public void ClearCredentials() {
        UserKey = null;
        UserId = null;
    }

}
