using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;

/// <summary>
/// A utility class for storing local data (like <see cref="PlayerPrefs"/>) 
/// in an encrypted manner.
/// </summary>
public class EncryptedPlayerPrefs : MonoBehaviour {

    /// <summary>
    /// A lazy loaded encryption service.
    /// </summary>
    private static EncryptedLocalStore s_encryption;

    #region properties
    /// <summary>
    /// Gets the encryption service.
    /// </summary>
    private static EncryptedLocalStore EncryptionService
    {
        get
        {
            if (s_encryption == null)
            {
                // One store is created on first use and shared by all calls; the key and values
                // are encrypted with the "epp" instance.
                s_encryption = new EncryptedLocalStore("epp");
            }

            return s_encryption;
        }
    }
    #endregion

    #region public methods
    /// <summary>
    /// Removes all keys and values from the preferences. Use with caution.
    /// </summary>
    public static void DeleteAll()
    {
        // This wipes every PlayerPrefs entry, including ones not written through this class.
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Removes key and its corresponding value from the preferences.
    /// </summary>
    public static void DeleteKey (string key)
    {
        PlayerPrefs.DeleteKey(EncodeKey(key));
    }

    /// <summary>
    /// Returns the value corresponding to key in the preference file if it exists.
    /// If it doesn't exist, it will return the default value which is the same behaviour as PlayerPrefs.
    /// </summary>
    public static float GetFloat(string key, [DefaultValue("0.0F")] float defaultValue)
    {
        try
        {
            // A missing key gives the PlayerPrefs default string; if decrypting it or any stored
            // value throws, the catch returns defaultValue.
            string str = PlayerPrefs.GetString(EncodeKey(key));

            return EncryptionService.DecryptFloat(str);
        }
        catch
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// Returns the value corresponding to key in the preference file if it exists.
    /// If it doesn't exist, it will return the default value which is the same behaviour as PlayerPrefs.
    /// </summary>
    public static float GetFloat(string key)
    {
        return GetFloat(key, 0.0f);
    }

    /// <summary>
    /// Returns the value corresponding to key in the preference file if it exists.
    /// If it doesn't exist, it will return the default value which is the same behaviour as PlayerPrefs.
    /// </summary>
    public static int GetInt (string key, [DefaultValue("0")] int defaultValue)
    {
        try
        {
            string str = PlayerPrefs.GetString(EncodeKey(key));

            // Every exception is caught, so unreadable or mismatched data silently reads as the
            // default, with no error reported.
            return EncryptionService.DecryptInt(str);
        }
        catch
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// Returns the value corresponding to key in the preference file if it exists.
    /// If it doesn't exist, it will return the default value which is the same behaviour as PlayerPrefs.
    /// </summary>
    public static int GetInt (string key)
    {
        return GetInt(key, 0);
    }

    /// <summary>
    /// Returns the value corresponding to key in the preference file if it exists.
    /// If it doesn't exist, it will return the default value which is the same behaviour as PlayerPrefs.
    /// </summary>
    public static string GetString(string key, [DefaultValue("\"\"")] string defaultValue)
    {
        try
        {
            string temp = PlayerPrefs.GetString(EncodeKey(key));

            return EncryptionService.DecryptString(temp);
        }
        catch
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// Returns the value corresponding to key in the preference file if it exists.
    /// If it doesn't exist, it will return the default value which is the same behaviour as PlayerPrefs.
    /// </summary>
    public static string GetString(string key)
    {
        return GetString(key, string.Empty);
    }

    /// <summary>
    /// Returns the value corresponding to key in the preference file if it exists.
    /// If it doesn't exist, it will return the default value which is the same behaviour as PlayerPrefs.
    /// </summary>
    public static bool GetBool(string key, [DefaultValue("FALSE")] bool defaultValue)
    {
        try
        {
            string str = PlayerPrefs.GetString(EncodeKey(key));

            return EncryptionService.DecryptBool(str);
        }
        catch
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// Returns the value corresponding to key in the preference file if it exists.
    /// If it doesn't exist, it will return the default value which is the same behaviour as PlayerPrefs.
    /// </summary>
    public static bool GetBool(string key)
    {
        return GetBool(key, false);
    }

    /// <summary>
    /// Returns true if key exists in the preferences.
    /// </summary>
    public static bool HasKey(string key)
    {
        // The key is encoded first, so only keys written through this class are found by their
        // plain name.
        return PlayerPrefs.HasKey(EncodeKey(key));
    }

    /// <summary>
    /// Writes all modified preferences to disk.
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Sets the value of the preference identified by key.
    /// </summary>
    public static void SetFloat(string key, float value)
    {
        // Values of every type are stored as encrypted strings, so they can only be read back
        // through this class with the matching Get method.
        PlayerPrefs.SetString(EncodeKey(key), EncryptionService.Encrypt(value));
    }

    /// <summary>
    /// Sets the value of the preference identified by key.
    /// </summary>
    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetString(EncodeKey(key), EncryptionService.Encrypt(value));
    }

    /// <summary>
    /// Sets the value of the preference identified by key.
    /// </summary>
    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(EncodeKey(key), EncryptionService.Encrypt(value));
    }

    /// <summary>
    /// Sets the value of the preference identified by key.
    /// </summary>
    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetString(EncodeKey(key), EncryptionService.Encrypt(value));
    }

    /// <summary>
    /// Encode incoming key for later decoding.
    /// This will avoid sensitive data being exploited by viewing the save file in clear text. 
    /// </summary>
    private static string EncodeKey(string input)
    {
        if (s_keyLookUp == null)
        {
            s_keyLookUp = new Dictionary<string, string>();
        }
        // reuse encrypted key if available
        string result;
        // The lookup cache only works if Encrypt gives the same output for the same input;
        // otherwise keys stored in an earlier session would not be found again.
        if (s_keyLookUp.TryGetValue(input, out result))
        {
            return result;
        }

        string encodedString = EncryptionService.Encrypt(input); 
        // The cache grows with every distinct key and is never cleared, not even by DeleteAll.
        s_keyLookUp.Add(input, encodedString);
        return encodedString;
    }


    /// <summary>
    /// Looks up encoded key for given input.
    /// </summary>
    private static Dictionary<string, string> s_keyLookUp;
    #endregion
}
