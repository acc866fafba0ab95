public class FeedbackIdentityStore : IUserStore
{
	///<summary> Returns ID for feedback userID </summary>
	public string UserId
	{
		// Returns null when no ID has been stored.
		get { return EncryptedPlayerPrefs.GetString("feedback_userID", null); }
		set { EncryptedPlayerPrefs.SetString("feedback_userID", value); }
	}

	///<summary> Returns key for feedback userID </summary>
	public string UserKey
	{
		get { return EncryptedPlayerPrefs.GetString("feedback_userKey", null); }
		set { EncryptedPlayerPrefs.SetString("feedback_userKey", value); }
	}

	///<summary> Clears the stored feedback credentials </summary>
	public void ClearCredentials()
	{
		// Both credentials are overwritten with null through EncryptedPlayerPrefs.
		UserKey = null;
		UserId = null;
	}
}
