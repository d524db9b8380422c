/*
 * On each enable, schedules V_StartTimeline on the first GameManagerModuleExtended after
 * verzoegerungInSekunden seconds; if no such manager is found, nothing is scheduled.
 */
using UnityEngine;

public class TimelinePlayVerzoegert : MonoBehaviour
{
    private GameManagerModuleExtended gameManagerModuleExtended;
    public float verzoegerungInSekunden;


    private void OnEnable()
    {
        // Cancelling first stops repeated enables from queuing a second start while one is still
        // pending.
        CancelInvoke("TimelinePlayVerzeogerung");
        gameManagerModuleExtended = FindFirstObjectByType<GameManagerModuleExtended>();
        if (gameManagerModuleExtended)
        {
            Invoke("TimelinePlayVerzeogerung", verzoegerungInSekunden);
        }
        
    }


    private void TimelinePlayVerzeogerung()
    {
        gameManagerModuleExtended.V_StartTimeline(); //SetActiveInDynamicLayoutTimeline nicht nutzen benötigt viel zeit beim erstenmal!!
    }


}
