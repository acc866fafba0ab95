/*
 * Separates camel-case words and acronyms; with the default space, "parseHTMLFile" becomes "parse
 * HTML File".
 */
using UnityEngine;
using System.Text.RegularExpressions;
public static class TextFormatter 
{
	public static string SplitCamelCase(string text, char separator = ' ')
	{
		text = Regex.Replace(text, "([a-z](?=[A-Z]))", "$0" + separator);
		return Regex.Replace(text, "(?<!" + separator + "|^)[A-Z][a-z]", separator + "$0");
	}
}
