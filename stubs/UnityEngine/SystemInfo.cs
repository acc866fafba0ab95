// Stand-in for the Unity engine's SystemInfo: this machine's values where .NET can read them, plain
// ones for the graphics device and the sensors that a console program does not have.
using System;

namespace UnityEngine
{
	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public enum OperatingSystemFamily { Other, MacOSX, Windows, Linux }
	public enum BatteryStatus { Unknown, Charging, Discharging, NotCharging, Full }

	public static class SystemInfo
	{
		public static DeviceType deviceType => DeviceType.Desktop;
		public static string deviceName => Environment.MachineName;
		public static string deviceModel => Environment.MachineName;
		public static string deviceUniqueIdentifier => Environment.MachineName + "-" + Environment.UserName;
		public static string operatingSystem => Environment.OSVersion.VersionString;
		public static OperatingSystemFamily operatingSystemFamily => OperatingSystem.IsWindows() ? OperatingSystemFamily.Windows : OperatingSystem.IsMacOS() ? OperatingSystemFamily.MacOSX : OperatingSystem.IsLinux() ? OperatingSystemFamily.Linux : OperatingSystemFamily.Other;
		public static int processorCount => Environment.ProcessorCount;
		/// <summary>
		/// Always 0 here, while Unity reports the frequency in MHz.
		/// </summary>
		public static int processorFrequency => 0;
		/// <summary>
		/// Gives the architecture name, such as X64, where Unity gives the processor's model name.
		/// </summary>
		public static string processorType => System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString();
		/// <summary>
		/// Memory the .NET GC reports as available, in MB, where Unity reports the machine's RAM.
		/// </summary>
		public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
		public static int graphicsDeviceID => 0;
		public static string graphicsDeviceName => "Null Device";
		public static string graphicsDeviceType => "Null";
		public static string graphicsDeviceVendor => "None";
		public static int graphicsDeviceVendorID => 0;
		public static string graphicsDeviceVersion => "NULL 1.0";
		public static int graphicsMemorySize => 0;
		public static bool graphicsMultiThreaded => false;
		public static int graphicsShaderLevel => 0;
		public static bool graphicsUVStartsAtTop => false;
		public static int supportedRenderTargetCount => 1;
		public static bool supports2DArrayTextures => false;
		public static bool supports3DRenderTextures => false;
		public static bool supports3DTextures => false;
		public static bool supportsComputeShaders => false;
		public static bool supportsCubemapArrayTextures => false;
		public static bool supportsImageEffects => false;
		public static bool supportsInstancing => false;
		public static bool supportsMotionVectors => false;
		public static bool supportsRawShadowDepthSampling => false;
		public static bool supportsRenderToCubemap => false;
		public static bool supportsShadows => false;
		public static bool supportsSparseTextures => false;
		public static bool usesReversedZBuffer => false;
		public static bool supportsVibration => false;
		public static string copyTextureSupport => "None";
		public static bool supportsAudio => true;
		public static bool supportsLocationService => false;
		public static bool supportsAccelerometer => false;
		public static bool supportsGyroscope => false;
		public static BatteryStatus batteryStatus => BatteryStatus.Unknown;
		public static float batteryLevel => -1f;
	}
}
