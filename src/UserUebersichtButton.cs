/*
 * One participant row in the overview list: Start shows the name and the course summary that
 * UserManager set before instantiation, and wires the button click to open that participant's
 * detail view.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UserUebersichtButton : MonoBehaviour
{
    [Header("Informationen der ÜBA")]
    public string user_id;
    public string first_name;
    public string last_name;
    public string zenterixText;

    [Header("Text GO")]
    public TextMeshProUGUI textName;
    public TextMeshProUGUI textZenterix;

    private UserManager userManager;

    // Start is called before the first frame update
    void Start()
    {
        userManager = FindObjectOfType<UserManager>();

        //Füge den Button einen ClickListener hinzu
        gameObject.GetComponent<Button>().onClick.AddListener(ButtonClicked);

        textName.text = first_name + " " + last_name;
        // The summary contains <br> tags that TextMeshPro renders as line breaks.
        textZenterix.text = zenterixText;

    }

    void ButtonClicked()
    {
        userManager.LadeUserDetailansicht(user_id);
    }
}
