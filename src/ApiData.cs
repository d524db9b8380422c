/*
 * Declares the serializable data shapes exchanged with the server: a device snapshot and four
 * records for user results. DeviceInfoData fills every field from UnityEngine.SystemInfo through
 * field initializers, so each new instance captures the device state at the moment it is
 * constructed and holds every value as a string. The UserResultsSonstiges classes share the
 * zenterix_id, user_id and individual_type_id keys, and build up from a lookup shape to an update
 * shape. The update response repeats the update fields and adds created. Every field is public, so
 * Unity's serializer, such as JsonUtility, maps each one to a JSON key of exactly the same name.
 */
using UnityEngine;

/// <summary>
/// [System.Serializable] together with public fields is what lets JsonUtility write and read these
/// objects, so renaming a field also changes its JSON key.
/// </summary>
[System.Serializable]
public class DeviceInfoData
{
    /// <summary>
    /// float.ToString uses the current culture, so a reading of 0.5 may come out as "0,5" where the
    /// decimal separator is a comma. Unity reports -1 when the level is unknown, which gives "-1".
    /// </summary>
    public string batteryLevel = SystemInfo.batteryLevel.ToString();
    public string batteryStatus = SystemInfo.batteryStatus.ToString();
    public string copyTextureSupport = SystemInfo.copyTextureSupport.ToString();
    public string deviceModel = SystemInfo.deviceModel.ToString();
    public string deviceName = SystemInfo.deviceName.ToString();
    public string deviceType = SystemInfo.deviceType.ToString();
    /// <summary>
    /// NetworkLicense sends the same SystemInfo.deviceUniqueIdentifier in its license request, so
    /// both identify the device by one value.
    /// </summary>
    public string deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier.ToString();
    public string graphicsDeviceID = SystemInfo.graphicsDeviceID.ToString();
    public string graphicsDeviceName = SystemInfo.graphicsDeviceName.ToString();
    public string graphicsDeviceType = SystemInfo.graphicsDeviceType.ToString();
    public string graphicsDeviceVendor = SystemInfo.graphicsDeviceVendor.ToString();
    public string graphicsDeviceVendorID = SystemInfo.graphicsDeviceVendorID.ToString();
    public string graphicsDeviceVersion = SystemInfo.graphicsDeviceVersion.ToString();
    public string graphicsMemorySize = SystemInfo.graphicsMemorySize.ToString();
    /// <summary>
    /// bool properties such as this one become "True" or "False" through bool.ToString, not
    /// lowercase JSON booleans.
    /// </summary>
    public string graphicsMultiThreaded = SystemInfo.graphicsMultiThreaded.ToString();
    public string graphicsShaderLevel = SystemInfo.graphicsShaderLevel.ToString();
    public string maxTextureSize = SystemInfo.maxTextureSize.ToString();
    public string operatingSystem = SystemInfo.operatingSystem.ToString();
    public string operatingSystemFamily = SystemInfo.operatingSystemFamily.ToString();
    public string processorCount = SystemInfo.processorCount.ToString();
    public string processorFrequency = SystemInfo.processorFrequency.ToString();
    public string processorType = SystemInfo.processorType.ToString();
    public string supportedRenderTargetCount = SystemInfo.supportedRenderTargetCount.ToString();
    public string supports2DArrayTextures = SystemInfo.supports2DArrayTextures.ToString();
    public string supports32bitsIndexBuffer = SystemInfo.supports32bitsIndexBuffer.ToString();
    public string supports3DRenderTextures = SystemInfo.supports3DRenderTextures.ToString();
    public string supports3DTextures = SystemInfo.supports3DTextures.ToString();
    public string supportsAccelerometer = SystemInfo.supportsAccelerometer.ToString();
    public string supportsAsyncCompute = SystemInfo.supportsAsyncCompute.ToString();
    public string supportsAsyncGPUReadback = SystemInfo.supportsAsyncGPUReadback.ToString();
    public string supportsAudio = SystemInfo.supportsAudio.ToString();
    public string supportsComputeShaders = SystemInfo.supportsComputeShaders.ToString();
    public string supportsCubemapArrayTextures = SystemInfo.supportsCubemapArrayTextures.ToString();
    public string supportsGraphicsFence = SystemInfo.supportsGraphicsFence.ToString();
    public string supportsGyroscope = SystemInfo.supportsGyroscope.ToString();
    public string supportsHardwareQuadTopology = SystemInfo.supportsHardwareQuadTopology.ToString();
    public string supportsInstancing = SystemInfo.supportsInstancing.ToString();
    public string supportsLocationService = SystemInfo.supportsLocationService.ToString();
    public string supportsMipStreaming = SystemInfo.supportsMipStreaming.ToString();
    public string supportsMotionVectors = SystemInfo.supportsMotionVectors.ToString();
    public string supportsMultisampleAutoResolve = SystemInfo.supportsMultisampleAutoResolve.ToString();
    public string supportsMultisampledTextures = SystemInfo.supportsMultisampledTextures.ToString();
    public string supportsRawShadowDepthSampling = SystemInfo.supportsRawShadowDepthSampling.ToString();
    public string supportsSeparatedRenderTargetsBlend = SystemInfo.supportsSeparatedRenderTargetsBlend.ToString();
    public string supportsSetConstantBuffer = SystemInfo.supportsSetConstantBuffer.ToString();
    public string supportsShadows = SystemInfo.supportsShadows.ToString();
    public string supportsSparseTextures = SystemInfo.supportsSparseTextures.ToString();
    public string supportsTextureWrapMirrorOnce = SystemInfo.supportsTextureWrapMirrorOnce.ToString();
    public string supportsVibration = SystemInfo.supportsVibration.ToString();
    public string systemMemorySize = SystemInfo.systemMemorySize.ToString();
    public string unsupportedIdentifier = SystemInfo.unsupportedIdentifier.ToString();
    public string usesReversedZBuffer = SystemInfo.usesReversedZBuffer.ToString();
}

[System.Serializable]
public class UserResultsSonstiges
{
    public string zenterix_id;
    public string user_id;
    /// <summary>
    /// hierarchy is an int here and in both update shapes, but it is absent from
    /// UserResultsSonstigesResponse.
    /// </summary>
    public int hierarchy;
    public string individual_type_id;
}

/// <summary>
/// Lookup result: adds names, three free-text slots, scene and marker to the keys, without
/// hierarchy.
/// </summary>
[System.Serializable]
public class UserResultsSonstigesResponse
{
    public string zenterix_id;
    public string user_id;
    public string type_name;
    public string individual_type_id;
    public string individual_name;
    public string individual_sonstiges1;
    public string individual_sonstiges2;
    public string individual_sonstiges3;
    public string scene;
    public int marker;
}

/// <summary>
/// Combines the lookup keys, including hierarchy, with every field of the response shape.
/// </summary>
[System.Serializable]
public class UserResultsSonstigesUpdate
{
    public string zenterix_id;
    public string user_id;
    public int hierarchy;
    public string type_name;
    public string individual_type_id;
    public string individual_name;
    public string individual_sonstiges1;
    public string individual_sonstiges2;
    public string individual_sonstiges3;
    public string scene;
    public int marker;
}

[System.Serializable]
public class UserResultsSonstigesUpdateResponse
{
    public string zenterix_id;
    public string user_id;
    public int hierarchy;
    public string type_name;
    public string individual_type_id;
    public string individual_name;
    public string individual_sonstiges1;
    public string individual_sonstiges2;
    public string individual_sonstiges3;
    public string scene;
    public int marker;
    /// <summary>
    /// created is the only field the update response adds over UserResultsSonstigesUpdate, and it
    /// is an int rather than a string.
    /// </summary>
    public int created;
}
