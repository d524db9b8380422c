/*
 * On enable, hands the first configured camera position and its own delay to
 * K1SprungManagerHydrogen. Only index 0 is used, so the array needs at least one entry.
 */
using UnityEngine;

public class SequenzManager : MonoBehaviour
{
    [Header("Einstellungen für die Sequenz")]

    [SerializeField] public KameraPositionNeu[] kameraPositionNeu;
    private K1SprungManagerHydrogen k1SprungManager;

    private void OnEnable()
    {
        k1SprungManager = FindFirstObjectByType<K1SprungManagerHydrogen>();
        k1SprungManager.SquenzAufrufenVerzoegert(kameraPositionNeu[0], kameraPositionNeu[0].verzoegerungInSek);
    }

}
