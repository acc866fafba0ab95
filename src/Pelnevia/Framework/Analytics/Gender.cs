/*
 * Two values for a user's gender, with Male numbered 0 and Female 1.
 */
namespace Pelnevia.Framework.Analytics
{
	public enum Gender
	{
		Male,
		Female
	}
}
