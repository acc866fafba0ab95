/*
 * Lends out one shared StringBuilder. Acquire hands it out and throws if it is already claimed;
 * Release returns its text, clears it and frees it again.
 */
using System.Text;

public class StringBuilderPool
{
	private static StringBuilder s_builder;
	private static bool s_available = false;
	
	public static StringBuilder Acquire()
	{
		if( s_builder == null )
		{
			s_builder = new StringBuilder(127);
			s_available = true;
		}
		if( s_available )
		{
			s_available= false; //Claim
			return s_builder;
		}
		else
		{
			throw new System.NotSupportedException("StringBuilder is already in use! " + "Remember to use ReleaseStringBuilder() once you are done.");
		}
	}
	
	public static string Release()
	{
		string text = s_builder.ToString();
		s_builder.Length = 0;
		s_available= true; // Release
		return text;
	}
	
}
