/*
 * Loads user rows from a CSV file in the app's persistent data folder into the inherited profile
 * cache when constructed. Later lookups ignore the file and build profiles named "Player " plus
 * the requested id. Saving users is not supported.
 */
using System.IO;
using ReadWriteCsv;
using UnityEngine;

/// <summary>
/// Utilizes ReadWriteCsv to utilize Comma-Separated Values files to store data which would be normally stored on a server.
/// </summary>
public class LocalUserCache : UserCacheBase
{
  /// <summary>Designated local application Write Location.</summary>
  private readonly string localDataPath = Application.persistentDataPath + "/local_bestlist/";


  public LocalUserCache(ISocialPlatform platform)
  {
    // Must come first: it creates the dictionaries that CacheUsers fills while the CSV is read.
    Initialize(platform);
    LoadUsersFromCsv();
  }

  protected override void LoadUser(string userId, System.Action<ILocalUser> callback)
  {
    // The name is derived from the id, so id "5" gives "Player 5".
    callback.Invoke(new LocalUser("Player " + userId, userId));
  }

  protected override void LoadUsers(string[] userIds, System.Action<FetchedProfile[]> callback)
  {
    FetchedProfile[] profiles = new FetchedProfile[userIds.Length];
    for (int i = 0; i < userIds.Length; i++)
    {
      profiles[i] = new LocalUser("Player " + userIds[i], userIds[i]);
    }
    callback.Invoke(profiles);
  }

  public void SaveUser(LocalUser user)
  {
    throw new System.NotImplementedException("Saving users in Local mode requires API update!");
  }

  private void LoadUsersFromCsv()
  {
    string csvPath = localDataPath + "user.csv";
    // The folder is created even when the file is absent, and a missing file leaves the cache
    // empty.
    if (!Directory.Exists(localDataPath))
    {
      Directory.CreateDirectory(localDataPath);
    }
    if (!File.Exists(csvPath))
    {
      return;
    }
    int parsedId = 0;
    string userName = string.Empty;
    string emailText = string.Empty;
    using (CsvFileReader csvFileReader = new CsvFileReader(csvPath))
    {
      int lineIndex = 0;
      CsvRow row = new CsvRow();
      while (csvFileReader.ReadRow(row))
      {
        // Name and email start empty on each row, so a short row takes nothing from the one before.
        userName = string.Empty;
        emailText = string.Empty;
        int column = 0;
        bool isValid = true;
        foreach (string item in row)
        {
          if (column == 0)
          {
            // The first column must parse as an int; "abc" makes the row invalid.
            isValid = isValid && int.TryParse(item, out parsedId);
          }
          if (column == 1)
          {
            userName = item;
            isValid = isValid && !string.IsNullOrEmpty(item);
          }
          if (column == 2)
          {
            emailText = item;
            if (!string.IsNullOrEmpty(item) && !emailText.Contains("@") || !emailText.Contains("."))
            {
              emailText = null;
            }
          }
          column++;
        }
        // A name beginning with "Player " is kept only with an email, so "7,Player 7" is rejected
        // while "7,Alice" is kept.
        isValid = isValid && (!userName.StartsWith("Player ") || !string.IsNullOrEmpty(emailText));
        if (isValid)
        {
          string userId = parsedId.ToString();
          LocalUser localUser = new LocalUser(userName, userId);
          if (!string.IsNullOrEmpty(emailText))
          {
            localUser.SetCustomData("Email", emailText);
          }
          // Each valid row is cached at once, so a later row with the same id replaces the earlier
          // profile.
          CacheUsers(new FetchedProfile[1] { localUser });
        }
        else
        {
          GameLog.LogError("Failed to parse user name at line " + (lineIndex + 1));
        }
        lineIndex++;
      }
    }
  }
}
