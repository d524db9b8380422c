/*
 * When OnButtonClick is called, writes the values of two TMP dropdowns into a text field, or an
 * error message if the placeholder dropdown's value is negative.
 */
using UnityEngine;
using TMPro;

public class DropdownSample : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI text;

    [SerializeField]
    private TMP_Dropdown dropdownWithoutPlaceholder;

    [SerializeField]
    private TMP_Dropdown dropdownWithPlaceholder;

    /// <summary>
    /// Show selected values
    /// </summary>
    public void OnButtonClick()
    {
        // Only the placeholder dropdown is checked; values 2 and 0 print "Selected values:" and
        // then "2 - 0" on the next line.
        text.text = dropdownWithPlaceholder.value > -1 ? 
                        "Selected values:" +
                        "\n" + dropdownWithoutPlaceholder.value +
                        " - " + dropdownWithPlaceholder.value 
                        
                    : "Error: Please make a selection";
    }
}
