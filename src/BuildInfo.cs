/// <summary>
/// The version of this build, as the services report it.
/// </summary>
public static class BuildInfo
{
	public const string Version = "3.0.1";
	public const string BundleVersion = "3.0.1";
	public const int v_3_0_1 = 301;
}
