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
    Initialize(platform);
    // Loads the CSV during construction, so the file's users are cached before any fetch.
    LoadUsersFromCsv();
  }

  protected override void LoadUser(string userId, System.Action<ILocalUser> callback)
  {
    // Profiles are made up from the id alone, named "Player" plus the id.
    callback.Invoke(new LocalUser("Player " + userId, userId));
  }

  protected override void LoadUsers(string[] userIds, System.Action<FetchedProfile[]> callback)
  {
    FetchedProfile[] array = new FetchedProfile[userIds.Length];
    for (int i = 0; i < userIds.Length; i++)
    {
      array[i] = new LocalUser("Player " + userIds[i], userIds[i]);
    }
    callback.Invoke(array);
  }

  public void SaveUser(LocalUser user)
  {
    throw new System.NotImplementedException("Saving users in Local mode requires API update!");
  }

  private void LoadUsersFromCsv()
  {
    string csvPath = localDataPath + "user.csv";
    // Creates the data folder even when no user file exists yet.
    if (!Directory.Exists(localDataPath))
    {
      Directory.CreateDirectory(localDataPath);
    }
    if (!File.Exists(csvPath))
    {
      return;
    }
    int bestIndex = 0;
    string nodeName = string.Empty;
    string emailText = string.Empty;
    using (CsvFileReader csvFileReader = new CsvFileReader(csvPath))
    {
      int num = 0;
      CsvRow row = new CsvRow();
      // One reused row object; columns are id, name and optional email.
      while (csvFileReader.ReadRow(row))
      {
        // Name and email start empty on each row, so a short row takes nothing from the one before.
        nodeName = string.Empty;
        emailText = string.Empty;
        int num2 = 0;
        bool flag = true;
        foreach (string item in row)
        {
          if (num2 == 0)
          {
            // The first column must be an integer, which becomes the user id.
            flag = flag && int.TryParse(item, out bestIndex);
          }
          if (num2 == 1)
          {
            nodeName = item;
            flag = flag && !string.IsNullOrEmpty(item);
          }
          if (num2 == 2)
          {
            emailText = item;
            // Because || binds looser than &&, an email without "." is dropped even when empty,
            // and one with "." but no "@" is dropped only if non-empty.
            if (!string.IsNullOrEmpty(item) && !emailText.Contains("@") || !emailText.Contains("."))
            {
              emailText = null;
            }
          }
          num2++;
        }
        // A default style "Player " name is accepted only together with an email.
        flag = flag && (!nodeName.StartsWith("Player ") || !string.IsNullOrEmpty(emailText));
        if (flag)
        {
          string userId = bestIndex.ToString();
          LocalUser localUser = new LocalUser(nodeName, userId);
          if (!string.IsNullOrEmpty(emailText))
          {
            localUser.SetCustomData("Email", emailText);
          }
          CacheUsers(new FetchedProfile[1] { localUser });
        }
        else
        {
          // Reports the one-based row number.
          GameLog.LogError("Failed to parse user name at line " + (num + 1));
        }
        num++;
      }
    }
  }
}
