/*
 * Simulates a lamp filament over frames: resistance follows temperature, electrical power heats
 * the filament, and loss toward room temperature cools it. Start seeds the voltage and current.
 * Update recomputes the current from the stored voltage and resistance before calling beginStep.
 * beginStep updates resistance first, then temperature, then voltage, and logs the intermediate
 * values.
 */
using UnityEngine;
using System;


public class LampeTest : MonoBehaviour
{
    public static readonly double roomTemp = 300;
    double resistance;
    public double temp { get; private set; }
    public float nom_pow { get; set; }
    public double nom_v { get; set; }
    public double warmTime { get; set; }
    public double coolTime { get; set; }
    float volt;
    float volt_1;
    public float current { get; set; }
    public float timeStep = 0.4f;
    public LampeTest()
    {
        temp = roomTemp;
        nom_pow = 55;
        nom_v = 12; //nominal voltage
        warmTime = 0.4;
        coolTime = 0.4;
        resistance = 0.1f;
    }
    void Start()
    {
        volt = 3.316f;
        current = volt / (float)resistance;
        beginStep();
    }
    // Update is called once per frame
    void Update()
    {
        current = volt / (float)resistance;
        beginStep();
    }
    public void beginStep()
    {
        // Nominal resistance from voltage squared over power: with the defaults, 12*12/55 ≈ 2.62
        // ohms.
        double resnom = nom_v * nom_v / nom_pow;
        double tmp = temp;
        // Only the local copy used in the resistance formula is clamped to 5390 (5000*1.078); temp
        // itself can rise above it.
        if (tmp > ((double)5000) * 1.078d)
            tmp = ((double)5000) * 1.078d;
        resistance = resnom * (1.26104 - (4.90662 * System.Math.Sqrt(17.1839 / tmp - 0.00318794d)) - 7.8569d / (tmp - 187.56d));

        double power = (double)nom_pow * 0.000157;
        double warmf = power * warmTime / 0.4;
        double coolf = power * coolTime / 0.4;
        Debug.Log(resnom.ToString() + " " + (resistance / resnom).ToString());
        Debug.Log("Widerstand " + System.Math.Round(resistance, 1).ToString());
        Debug.Log("Stromstärke " + current.ToString());
        double powerI = ((double)volt * current);
        // Heating is the product of voltage and current times the step, divided by warmf; with the
        // defaults warmf is 55*0.000157 = 0.008635.
        temp += (powerI) * timeStep / warmf;
        double coolPower = 2600f / nom_pow;
        // The excess over 300 shrinks each step: with the defaults the divisor is
        // 0.008635*(2600/55) ≈ 0.41, so about 98% of the excess is removed per step.
        temp -= (temp - roomTemp) * (timeStep) / (coolf * coolPower);
        Debug.Log(System.Math.Round(warmf, 1).ToString() + " " + System.Math.Round(coolf, 1).ToString() + " " + System.Math.Round(temp, 1).ToString() + " " + System.Math.Round(resistance, 1).ToString());

        // The voltage for the next step comes from the new resistance and this step's current.
        volt = ((float)(resistance) * current);
        Debug.Log("volt_0 " + (volt).ToString() + " volt_1 " + volt_1.ToString());
    }
}
