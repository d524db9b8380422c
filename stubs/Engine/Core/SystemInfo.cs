// Engine stand-in for Unity's SystemInfo: values read off this machine where .NET has them, plain ones elsewhere.
using System;

namespace UnityEngine
{
    public enum BatteryStatus { Unknown, Charging, Discharging, NotCharging, Full }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum OperatingSystemFamily { Other, MacOSX, Windows, Linux }
    [Flags] public enum CopyTextureSupport { None = 0, Basic = 1, Copy3D = 2, DifferentTypes = 4, TextureToRT = 8, RTToTexture = 16 }

    public static class SystemInfo
    {
        public const string unsupportedIdentifier = "n/a";
        public static float batteryLevel => -1f;
        public static BatteryStatus batteryStatus => BatteryStatus.Unknown;
        public static CopyTextureSupport copyTextureSupport => CopyTextureSupport.Basic;
        public static string deviceModel => "PC";
        public static string deviceName => Environment.MachineName;
        public static DeviceType deviceType => DeviceType.Desktop;
        // The same on every start on this machine (string.GetHashCode differs from one process to the next).
        public static string deviceUniqueIdentifier => Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
        public static string graphicsDeviceName => "Null Device";
        public static Rendering.GraphicsDeviceType graphicsDeviceType => Rendering.GraphicsDeviceType.Null;
        public static string graphicsDeviceVendor => "None";
        public static string graphicsDeviceVersion => "NULL 1.0";
        /// <summary>
        /// The operating system is only told apart as Windows, macOS or Linux, so any other OS
        /// reports Linux where Unity has Other.
        /// </summary>
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static OperatingSystemFamily operatingSystemFamily => OperatingSystem.IsWindows() ? OperatingSystemFamily.Windows : OperatingSystem.IsMacOS() ? OperatingSystemFamily.MacOSX : OperatingSystemFamily.Linux;
        public static int processorCount => Environment.ProcessorCount;
        /// <summary>
        /// Gives the architecture name, such as X64, where Unity gives the CPU model string.
        /// </summary>
        public static string processorType => System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString();
        /// <summary>
        /// Reports the memory available to the GC, which a container limit or heap hard limit can
        /// push below the physical RAM that Unity reports.
        /// </summary>
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static bool graphicsMultiThreaded => true;
        public static bool supports2DArrayTextures => true;
        public static bool supports32bitsIndexBuffer => true;
        public static bool supports3DRenderTextures => false;
        public static bool supports3DTextures => true;
        public static bool supportsAccelerometer => false;
        public static bool supportsAsyncCompute => false;
        public static bool supportsAsyncGPUReadback => false;
        public static bool supportsAudio => true;
        public static bool supportsComputeShaders => true;
        public static bool supportsCubemapArrayTextures => false;
        public static bool supportsGraphicsFence => false;
        public static bool supportsGyroscope => false;
        public static bool supportsHardwareQuadTopology => false;
        public static bool supportsInstancing => true;
        public static bool supportsLocationService => false;
        public static bool supportsMipStreaming => false;
        public static bool supportsMotionVectors => false;
        public static bool supportsMultisampleAutoResolve => false;
        public static bool supportsRawShadowDepthSampling => false;
        public static bool supportsSeparatedRenderTargetsBlend => false;
        public static bool supportsSetConstantBuffer => false;
        public static bool supportsShadows => true;
        public static bool supportsSparseTextures => false;
        public static bool supportsTextureWrapMirrorOnce => false;
        public static bool supportsVibration => false;
        public static bool usesReversedZBuffer => false;
        public static int graphicsDeviceID => 0;
        public static int graphicsDeviceVendorID => 0;
        public static int graphicsMemorySize => 1024;
        public static int graphicsShaderLevel => 50;
        public static int maxTextureSize => 16384;
        public static int processorFrequency => 2400;
        public static int supportedRenderTargetCount => 8;
        public static int supportsMultisampledTextures => 1;
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType { Null = 4, Direct3D11 = 2, OpenGLCore = 17, Vulkan = 21, Metal = 16 }
}
