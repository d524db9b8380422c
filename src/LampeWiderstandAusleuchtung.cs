/*
 * Serializable lamp filament model whose resistance follows its temperature. Each BeginStep call
 * first sets the resistance from the current temperature. It then advances the temperature by one
 * timeStep, heating by volt times amper and cooling towards roomTemp of 300.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;


[Serializable]
public class LampeWiderstandAusleuchtung
{
    
    public double temperatur;
    public float nom_leistung;
    public double nom_volt;
    public double aufwaermzeit;
    public double abkuehlzeit;
    public float amper;
    public double widerstand;
    public float volt;
    public float timeStep = 0.2f;
    public static readonly double roomTemp = 300;
    public LampeWiderstandAusleuchtung()
    {
        this.aufwaermzeit = 0.4;
        this.abkuehlzeit = 0.4;
        // The 0.1 default is written as a float value widened to double.
        this.widerstand = 0.10000000149011612;
    }
    
    public void BeginStep()
    {
        //Kalter Wiederstand
        double n = this.nom_volt * this.nom_volt / this.nom_leistung;
        double temperatur = this.temperatur > 5390.0 ? 5390.0 : this.temperatur;
        // T is capped at 5390 because the root needs 17.1839/T ≥ 0.00318794, which holds only up
        // to about 5390.3. With the default T of 0, or a nom_leistung of 0, the terms are not
        // finite.
        this.widerstand = n * (1.26104 - 4.90662 * Math.Sqrt(17.1839 / temperatur - 0.00318794) - 7.8569 / (temperatur - 187.56));
        //Temperaturanstieg und Abkühlzeit
        double n1 = 0.000157 * this.nom_leistung;
        double n2 = n1 * this.aufwaermzeit / 0.4;
        double n3 = n1 * this.abkuehlzeit / 0.4;
        //Temperaturanstieg
        double uip = volt * (double)amper;
        // Example: with aufwaermzeit 0.4 and nom_leistung 10, n2 is 0.00157. Then 12 V at 0.8 A
        // over 0.2 s adds 1.92/0.00157, about 1223.
        double ei = uip *timeStep/ n2;
        this.temperatur = this.temperatur + ei;
        //Abkühlung
        double n4 = 2600f / this.nom_leistung;
        // nom_leistung cancels in n3*n4. With abkuehlzeit 0.4 the divisor is 0.000157*2600 =
        // 0.4082, so each step removes about 49 percent of the excess over 300.
        this.temperatur = this.temperatur - timeStep * (this.temperatur - LampeWiderstandAusleuchtung.roomTemp) / (n3 * n4);

    }

}
