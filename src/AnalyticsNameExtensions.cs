using Pelnevia.Framework.Analytics;
using System.Collections.Generic;

/// <summary>
/// Turns enum member names of the form "Category_Key" into display strings, caching each result per
/// enum value in lazily created dictionaries.
/// </summary>
public static class AnalyticsNameExtensions
{
    #region Private Members

    private static Dictionary<AnalyticsCollection.ParameterNames, string> _parameternames_first_cache;
    private static Dictionary<AnalyticsCollection.ParameterNames, string> _parameternames_second_cache;
    private static Dictionary<AnalyticsCollection.EventNames, string> _eventnames_first_cache;
    private static Dictionary<AnalyticsCollection.EventNames, string> _eventnames_second_cache;

	#endregion Private Members



	#region Public Members
    public static string ToParameterKey(this AnalyticsCollection.ParameterNames pn)
    {
        if (_parameternames_first_cache == null)
            _parameternames_first_cache = new Dictionary<AnalyticsCollection.ParameterNames, string>();

        string result = null;

        // The cache is filled on first use, so the split and camel-case conversion run at most
        // once per enum value.
        if ( !_parameternames_first_cache.TryGetValue(pn, out result))
        {
            string asString = pn.ToString();
            // If the name holds no underscore, IndexOf gives -1 and the key becomes the whole
            // name.
            int seperator = asString.IndexOf('_');
            result = TextFormatter.SplitCamelCase(asString.Substring(seperator + 1), ' ');
            _parameternames_first_cache.Add(pn, result);
        }

        return result;
    }

    /// <summary>
    /// The category is the text before the first underscore; a name with no underscore makes
    /// Substring(0, -1) throw.
    /// </summary>
    public static string ToParameterCategory(this AnalyticsCollection.ParameterNames pn)
    {
        if (_parameternames_second_cache == null)
            _parameternames_second_cache = new Dictionary<AnalyticsCollection.ParameterNames, string>();

        string result = null;

        if (!_parameternames_second_cache.TryGetValue(pn, out result))
        {
            string asString = pn.ToString();
            int seperator = asString.IndexOf('_');
            result = TextFormatter.SplitCamelCase(asString.Substring(0, seperator), ' ');
            _parameternames_second_cache.Add(pn, result);
        }

        return result;
    }

    /// <summary>
    /// Same rule as ToParameterKey: the text after the first underscore, so "UserFlow_ScreenVisit"
    /// gives the key built from "ScreenVisit".
    /// </summary>
    public static string ToEventKey(this AnalyticsCollection.EventNames en)
    {
        if (_eventnames_first_cache == null)
            _eventnames_first_cache = new Dictionary<AnalyticsCollection.EventNames, string>();

        string result = null;

        if (!_eventnames_first_cache.TryGetValue(en, out result))
        {
            string asString = en.ToString();
            int seperator = asString.IndexOf('_');
            result = TextFormatter.SplitCamelCase(asString.Substring(seperator + 1), ' ');
            _eventnames_first_cache.Add(en, result);
        }

        return result;
    }

    /// <summary>
    /// For "Social_LoginFail" the category is built from "Social"; a name without an underscore
    /// throws here.
    /// </summary>
    public static string ToEventCategory(this AnalyticsCollection.EventNames en)
    {
        if (_eventnames_second_cache == null)
            _eventnames_second_cache = new Dictionary<AnalyticsCollection.EventNames, string>();

        string result = null;

        if (!_eventnames_second_cache.TryGetValue(en, out result))
        {
            string asString = en.ToString();
            int seperator = asString.IndexOf('_');
            result = TextFormatter.SplitCamelCase(asString.Substring(0, seperator), ' ');
            _eventnames_second_cache.Add(en, result);
        }

        return result;
    }

	#endregion Public Members

}
