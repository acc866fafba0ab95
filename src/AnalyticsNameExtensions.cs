/*
 * Turns analytics event and parameter enum values into readable strings by splitting each enum
 * name at its first underscore. The part before the underscore becomes the category and the part
 * after becomes the key, each passed through TextFormatter.SplitCamelCase with a space separator.
 * Each of the four conversions keeps its own static dictionary, created on first use, so the
 * string work runs once per enum value and later calls return the stored string. For example,
 * Social_LoginFail yields a category built from "Social" and a key built from "LoginFail".
 */
using Pelnevia.Framework.Analytics;
using System.Collections.Generic;

public static class AnalyticsNameExtensions
{
    #region Private Members

    /// <summary>
    /// Memo tables for the four conversions, one per direction and enum type; each is null until
    /// its matching method first runs.
    /// </summary>
    private static Dictionary<AnalyticsCollection.ParameterNames, string> _parameterKeyCache;
    private static Dictionary<AnalyticsCollection.ParameterNames, string> _parameterCategoryCache;
    private static Dictionary<AnalyticsCollection.EventNames, string> _eventKeyCache;
    private static Dictionary<AnalyticsCollection.EventNames, string> _eventCategoryCache;

	#endregion Private Members



	#region Public Members
    public static string ToParameterKey(this AnalyticsCollection.ParameterNames pn)
    {
        if (_parameterKeyCache == null)
            _parameterKeyCache = new Dictionary<AnalyticsCollection.ParameterNames, string>();

        string result = null;

        if ( !_parameterKeyCache.TryGetValue(pn, out result))
        {
            string asString = pn.ToString();
            // Without an underscore IndexOf gives -1, so the key is built from the whole name.
            int separatorIndex = asString.IndexOf('_');
            result = TextFormatter.SplitCamelCase(asString.Substring(separatorIndex + 1), ' ');
            // Add cannot meet a duplicate here because TryGetValue has just missed for this value.
            _parameterKeyCache.Add(pn, result);
        }

        return result;
    }

    public static string ToParameterCategory(this AnalyticsCollection.ParameterNames pn)
    {
        if (_parameterCategoryCache == null)
            _parameterCategoryCache = new Dictionary<AnalyticsCollection.ParameterNames, string>();

        string result = null;

        if (!_parameterCategoryCache.TryGetValue(pn, out result))
        {
            string asString = pn.ToString();
            // Relies on the name containing an underscore; with -1 the Substring length is
            // negative and the call throws.
            int separatorIndex = asString.IndexOf('_');
            result = TextFormatter.SplitCamelCase(asString.Substring(0, separatorIndex), ' ');
            _parameterCategoryCache.Add(pn, result);
        }

        return result;
    }

    public static string ToEventKey(this AnalyticsCollection.EventNames en)
    {
        if (_eventKeyCache == null)
            _eventKeyCache = new Dictionary<AnalyticsCollection.EventNames, string>();

        string result = null;

        if (!_eventKeyCache.TryGetValue(en, out result))
        {
            string asString = en.ToString();
            int separatorIndex = asString.IndexOf('_');
            result = TextFormatter.SplitCamelCase(asString.Substring(separatorIndex + 1), ' ');
            _eventKeyCache.Add(en, result);
        }

        return result;
    }

    public static string ToEventCategory(this AnalyticsCollection.EventNames en)
    {
        if (_eventCategoryCache == null)
            _eventCategoryCache = new Dictionary<AnalyticsCollection.EventNames, string>();

        string result = null;

        if (!_eventCategoryCache.TryGetValue(en, out result))
        {
            string asString = en.ToString();
            int separatorIndex = asString.IndexOf('_');
            result = TextFormatter.SplitCamelCase(asString.Substring(0, separatorIndex), ' ');
            _eventCategoryCache.Add(en, result);
        }

        return result;
    }

	#endregion Public Members

}
