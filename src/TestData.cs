/*
 * Editor-created asset holding a single Help list, shaped like HelpData.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TestData", menuName = "Velrenia/Test Data")]
public class TestData : ScriptableObject
{
    [Header("Hilfe")]
    public List<Help> help;
}
