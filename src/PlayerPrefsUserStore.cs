/*
 * Keeps the social user id and key for one game key in EncryptedPlayerPrefs, under key names built
 * from that game key. The constructor moves any plain PlayerPrefs values stored under those names
 * into the encrypted store.
 */
using UnityEngine;

public class PlayerPrefsUserStore : IUserStore {
    private string _userIdKey;
    private string _userKey;

    public PlayerPrefsUserStore(string gameKey) {
        _userKey = "pelneviaSocial_" + gameKey + "_userKey";
        _userIdKey = "pelneviaSocial_" + gameKey + "_userID";

        // Migrate data
        if (PlayerPrefs.HasKey(_userIdKey) && PlayerPrefs.HasKey(_userKey)) {
            UserId = PlayerPrefs.GetString(_userIdKey);
            UserKey = PlayerPrefs.GetString(_userKey);
            PlayerPrefs.DeleteKey(_userIdKey);
            PlayerPrefs.DeleteKey(_userKey);
        }
    }
        
    /// <summary>
    /// Consider doing a try catch around the code using this in case the user's accounts are non-existent!
    /// </summary>
    public string UserId {
        // Returns null when no id is stored, which makes Login in SocialService create a new
        // player.
        get { return EncryptedPlayerPrefs.GetString(_userIdKey, null); }
        set { EncryptedPlayerPrefs.SetString(_userIdKey, value); }
    }

    public string UserKey {
        get { return EncryptedPlayerPrefs.GetString(_userKey, null); }
        set { EncryptedPlayerPrefs.SetString(_userKey, value); }
    }

    public void ClearCredentials() {
        // Both go back to null, the same value the getters return when nothing is stored.
        UserKey = null;
        UserId = null;
    }

}
