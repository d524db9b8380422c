/*
 * Toggles the debug info container: ToogleShwoInfoContainer turns it on when it is inactive in the
 * hierarchy and off otherwise, and Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugManager : MonoBehaviour
{
    public PlayerData playerData;
    public GameObject debugCanvas;
    public GameObject debugInfoContainer;
    public Text debugInfoText;

    void Update()
    {
    }

    public void ToogleShwoInfoContainer()
    {
        debugInfoContainer.SetActive(!debugInfoContainer.activeInHierarchy);
    }
}
