/// <summary>
/// Where a service keeps the credentials of its user.
/// </summary>
public interface IUserStore
{
	string UserId { get; set; }
	string UserKey { get; set; }
	void ClearCredentials();
}
