/*
 * Applies an AR camera configuration whose width, height and framerate match the Inspector values.
 * Start runs a coroutine that gets the ARCameraManager on the same GameObject. Only if its
 * subsystem is already running, the coroutine scans the available configurations and applies the
 * first exact match. If nothing matches or the subsystem is not running yet, the configuration
 * stays as it is and the coroutine does not try again.
 */
using UnityEngine;
using UnityEngine.XR.ARFoundation;
using System.Collections;
using UnityEngine.XR.ARSubsystems;
using Unity.Collections;


public class ARCameraOptimaleAufloesung : MonoBehaviour
{
    [Header("Auflösung: Width")]
    [SerializeField]
    private int width;
    [Header("Auflösung: Height")]
    [SerializeField]
    private int height;
    [Header("Framerate")]
    [SerializeField]
    private int framerate;
    private ARCameraManager m_CameraManager;

    void Start()
    {
        StartCoroutine(CameraAufloesungen());
    }

    private IEnumerator CameraAufloesungen()
    {
        m_CameraManager = GetComponent<ARCameraManager>();

        if ((m_CameraManager != null) && (m_CameraManager.subsystem != null) && m_CameraManager.subsystem.running)
        {
            // The configuration list is a native array allocated with Allocator.Temp, and the
            // using block disposes it when the scan ends, including after the break.
            using (var configurations = m_CameraManager.GetConfigurations(Allocator.Temp))
            {
                if (configurations.IsCreated && (configurations.Length > 0))
                {
                    foreach (var configuration in configurations)
                    {
                        // All three values must match exactly: a 1920x1080 configuration at 30 fps
                        // is skipped when framerate is set to 60.
                        if ((configuration.width == width) && (configuration.height == height) && (configuration.framerate == framerate))
                        {
                            m_CameraManager.currentConfiguration = configuration;
                            break;
                        }
                    }
                }
            }
        }

        yield return null;
    }
}
