/*
 * Forwards punkte to the scene's MainCanvasManager each time its object is enabled; without such a
 * manager nothing happens.
 */
using UnityEngine;
using UnityEngine.Events;

//Trigger für Punkte

public class PointManager : MonoBehaviour
{
    [Header("Hauptnavigation")]
    MainCanvasManager mainCanvasManager;

    [Header("Wie viele Punkte sollen vergeben werden")]
    public int punkte;

    void Awake()
    {
        mainCanvasManager = FindObjectOfType<MainCanvasManager>();

    }

    /// <summary>
    /// Awake runs before the first OnEnable, so the lookup is already done here.
    /// </summary>
    void OnEnable()
    {
        if (mainCanvasManager)
        {
            ChangePoints(punkte);
        }
    }

    public void ChangePoints(int points)
    {
        if (mainCanvasManager)
        {
            mainCanvasManager.ChangePoints(points);
        }
    }
}
