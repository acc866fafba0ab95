/*
 * Builds a device report, either as a flat JSON object of string values or as one "key: value"
 * line per field. Both formats share a static StringBuilder and a first-field flag. Format resets
 * them, picks a cached field handler, feeds it a fixed set of SystemInfo values and the local
 * time, then any extra entries, and returns the text. Because that state is shared, each call must
 * finish before another begins.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class SystemInfoFormatter {
	public struct ReportEntry {
		public string Key;

		public string Value;
	}
	

	
	static StringBuilder builder;
	
	static Action<string, string> jsonFieldHandler;
	
	static Action<string, string> textFieldHandler;
	
	/// <summary>
	/// Reports only the built-in fields.
	/// </summary>
	public static string Format(bool asJson)
	{
		return Format(new List<SystemInfoFormatter.ReportEntry>(), asJson);
	}
	
	public static string Format(List<SystemInfoFormatter.ReportEntry> extraEntries, bool asJson)
	{
		if (builder == null) {
			// 3000 characters is only the starting capacity; later calls reuse the same builder by
			// clearing it.
			builder = new StringBuilder(3000);
		} else {
			builder.Length = 0;
		}
		if (asJson) {
			builder.Append("{");
		}
		isFirstField = true;
		if (jsonFieldHandler == null) {
			// Assigning the method group picks the (string, string) overload to match
			// Action<string, string>, and caching it avoids building a new delegate on each call.
			jsonFieldHandler = AppendJsonField;
		}
		Action<string, string> fieldHandler = jsonFieldHandler;
		if (!asJson) {
			if (textFieldHandler == null) {
				textFieldHandler = AppendTextField;
			}
			fieldHandler = textFieldHandler;
		}
		fieldHandler("deviceType", SystemInfo.deviceType.ToString());
		fieldHandler("deviceName", SystemInfo.deviceName.ToString());
		fieldHandler("deviceModel", SystemInfo.deviceModel.ToString());
		fieldHandler("deviceUniqueIdentifier", SystemInfo.deviceUniqueIdentifier.ToString());
		fieldHandler("operatingSystem", SystemInfo.operatingSystem.ToString());
		fieldHandler("operatingSystemFamily", SystemInfo.operatingSystemFamily.ToString());
		fieldHandler("processorCount", SystemInfo.processorCount.ToString());
		fieldHandler("processorFrequency", SystemInfo.processorFrequency.ToString());
		fieldHandler("processorType", SystemInfo.processorType.ToString());
		fieldHandler("systemMemorySize", SystemInfo.systemMemorySize.ToString());
		fieldHandler("graphicsDeviceID", SystemInfo.graphicsDeviceID.ToString());
		fieldHandler("graphicsDeviceName", SystemInfo.graphicsDeviceName.ToString());
		fieldHandler("graphicsDeviceType", SystemInfo.graphicsDeviceType.ToString());
		fieldHandler("graphicsDeviceVendor", SystemInfo.graphicsDeviceVendor.ToString());
		fieldHandler("graphicsDeviceVendorID", SystemInfo.graphicsDeviceVendorID.ToString());
		fieldHandler("graphicsDeviceVersion", SystemInfo.graphicsDeviceVersion.ToString());
		fieldHandler("graphicsMemorySize", SystemInfo.graphicsMemorySize.ToString());
		fieldHandler("graphicsMultiThreaded", SystemInfo.graphicsMultiThreaded.ToString());
		fieldHandler("graphicsShaderLevel", SystemInfo.graphicsShaderLevel.ToString());
		fieldHandler("graphicsUVStartsAtTop", SystemInfo.graphicsUVStartsAtTop.ToString());
		fieldHandler("supportedRenderTargetCount", SystemInfo.supportedRenderTargetCount.ToString());
		fieldHandler("supports2DArrayTextures", SystemInfo.supports2DArrayTextures.ToString());
		fieldHandler("supports3DRenderTextures", SystemInfo.supports3DRenderTextures.ToString());
		fieldHandler("supports3DTextures", SystemInfo.supports3DTextures.ToString());
		fieldHandler("supportsComputeShaders", SystemInfo.supportsComputeShaders.ToString());
		fieldHandler("supportsCubemapArrayTextures", SystemInfo.supportsCubemapArrayTextures.ToString());
		fieldHandler("supportsImageEffects", SystemInfo.supportsImageEffects.ToString());
		fieldHandler("supportsInstancing", SystemInfo.supportsInstancing.ToString());
		fieldHandler("supportsMotionVectors", SystemInfo.supportsMotionVectors.ToString());
		fieldHandler("supportsRawShadowDepthSampling", SystemInfo.supportsRawShadowDepthSampling.ToString());
		fieldHandler("supportsRenderToCubemap", SystemInfo.supportsRenderToCubemap.ToString());
		fieldHandler("supportsShadows", SystemInfo.supportsShadows.ToString());
		fieldHandler("supportsSparseTextures", SystemInfo.supportsSparseTextures.ToString());
		fieldHandler("usesReversedZBuffer", SystemInfo.usesReversedZBuffer.ToString());
		fieldHandler("supportsVibration", SystemInfo.supportsVibration.ToString());
		fieldHandler("copyTextureSupport", SystemInfo.copyTextureSupport.ToString());
		fieldHandler("supportsAudio", SystemInfo.supportsAudio.ToString());
		fieldHandler("supportsLocationService", SystemInfo.supportsLocationService.ToString());
		fieldHandler("supportsAccelerometer", SystemInfo.supportsAccelerometer.ToString());
		fieldHandler("supportsGyroscope", SystemInfo.supportsGyroscope.ToString());
		fieldHandler("batteryStatus", SystemInfo.batteryStatus.ToString());
		fieldHandler("batteryLevel", SystemInfo.batteryLevel.ToString());
		// The en-GB culture fixes day-month-year order whatever the device culture is.
		fieldHandler("localTime", DateTime.Now.ToString(System.Globalization.CultureInfo.GetCultureInfo("en-GB")));
		for (int i = 0; i < extraEntries.Count; i++) {
			// Entries with a null or empty key or value are skipped; the list itself must not be
			// null.
			if (!string.IsNullOrEmpty(extraEntries[i].Key) && !string.IsNullOrEmpty(extraEntries[i].Value)) {
				fieldHandler(extraEntries[i].Key, extraEntries[i].Value);
			}
		}
		if (asJson) {
			builder.Append("}");
		}
		string report = builder.ToString();
		// Leaves the builder empty for the next call, since the returned string already holds the
		// text.
		builder.Length = 0;
		return report;
	}
	
	static void AppendJsonField(string key, string value)
	{
		if (!isFirstField) {
			builder.Append(",");
		}
		// Example: fields a=1 then b=2 produce {"a":"1","b":"2"}; a comma goes before every field
		// except the first.
		builder.Append("\"").Append(key).Append("\":\"").Append(value).Append("\"");
		isFirstField = false;
	}
	
	static void AppendJsonField(string key, List<string> values)
	{
		if (!isFirstField) {
			builder.Append(",");
		}
		// Writes the values as a JSON array of strings, such as "k":["x","y"], and an empty list
		// gives [].
		builder.Append("\"").Append(key).Append("\":[");
		for (int i = 0; i < values.Count; i++) {
			if (i > 0) {
				builder.Append(",");
			}
			builder.Append("\"").Append(values[i]).Append("\"");
		}
		builder.Append("]");
		isFirstField = false;
	}
	
	static void AppendTextField(string key, string value)
	{
		if (!isFirstField) {
			builder.Append("\n");
		}
		// Example: a=1 then b=2 produce "a: 1" and "b: 2" on separate lines, with no trailing
		// newline.
		builder.Append(key).Append(": ").Append(value);
		isFirstField = false;
	}
	
	static void AppendTextField(string key, List<string> values)
	{
		if (!isFirstField) {
			builder.Append("\n");
		}
		// Each value gets its own tab-indented "- " line ending in a newline, so a field that
		// follows starts after a blank line.
		builder.Append(key).Append(":\n");
		for (int i = 0; i < values.Count; i++) {
			builder.Append("\t- ").Append(values[i]).Append("\n");
		}
		isFirstField = false;
	}
	
	/// <summary>
	/// Starts true and is reset by Format; each Append method clears it after writing, and it
	/// decides whether the next field gets a separator.
	/// </summary>
	static bool isFirstField = true;
}
