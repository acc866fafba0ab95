/// <summary>
/// EventBus events of the analytics and social login, in the range 10000-10999.
/// </summary>
public enum EventType_Analytics
{
	PelneviaSocial_CreateNewUser = 10000,
	PelneviaSocial_RecreateUser,
	PelneviaSocial_LoginSuccess,
	PelneviaSocial_LoginFailed
}
