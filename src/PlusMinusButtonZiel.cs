/*
 * Declares an empty component with no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean.Touch;

public class PlusMinusButtonZiel : MonoBehaviour
{
   
}
