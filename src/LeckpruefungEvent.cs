/*
 * Forwards each TriggerEvent call to the first active LecktestFunktion in the scene, or does
 * nothing if there is none.
 */
using UnityEngine;

public class LeckpruefungEvent : MonoBehaviour
{
    public void TriggerEvent()
    {
        LecktestFunktion Alarm = UnityEngine.Object.FindFirstObjectByType<LecktestFunktion>();
        if (Alarm)
        {
            Alarm.AlarmAusloesen();
        }
    }
}
