/*
 * On enable, sets the cable texture's scroll direction; positiv becomes the inverse of
 * richtungVomMotorZuBatterie.
 */
using UnityEngine;

public class StromkabelHintenBewegung : MonoBehaviour
{
    public bool richtungVomMotorZuBatterie = true;
    public TexturenBewegen texturenBewegenStromkabelHinten;
    private void OnEnable()
    {
        if (richtungVomMotorZuBatterie)
        {
            texturenBewegenStromkabelHinten.positiv = false;

        }
        else
        {
            texturenBewegenStromkabelHinten.positiv = true;

        }
    }
}
