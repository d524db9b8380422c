/*
 * Static point settings: punkteAuszeichung is 0, and punktePlusboxen and punkteEasteregg are 10
 * each.
 */
using System;

// Punkte-Einstellungen der App
[Serializable]
public static class AppSettings
{
    public static int punkteAuszeichung = 0;
    public static int punktePlusboxen = 10;
    public static int punkteEasteregg = 10;
}
