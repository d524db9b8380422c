/*
 * Fetches a motivational quote for the current user and section from the server and shows its text
 * and author. Awake finds the Network component, and Start posts a JSON body with user_id and
 * section_id through that component's coroutine. The callback parses the reply with JsonUtility
 * and fills both text fields, or clears both when no quote came back.
 */
using UnityEngine;
using SimpleSQL;
using TMPro;

public class Motivation : MonoBehaviour
{
    [SerializeField]
    [Header("PlayerData")]
    private PlayerData _playerData;

    [SerializeField]
    [Header("Text Motivation Text")]
    public TextMeshProUGUI textMotivationText;

    [SerializeField]
    [Header("Text Motivation Author")]
    public TextMeshProUGUI textMotivationAuthor;

    [Header("Network = Kommunikation zum Server")]
    private Network network;


    void Awake()
    {
        network = FindObjectOfType<Network>();
    }

    void Start()
    {
        LadeMotivation();
    }

    public void LadeMotivation()
    {
         MotivationSend motivationSend = new MotivationSend();
         // Both ids come from PlayerData, so they must be set before Start runs.
         motivationSend.user_id = _playerData.user_id;
         motivationSend.section_id = _playerData.section_id;

         string jsonToSend = JsonUtility.ToJson(motivationSend); 

         // The reply is handled later in this callback; until then, both text fields keep whatever
         // they showed before.
         StartCoroutine(network.CoroutineGetJsonFromJsonPost(ApiSettings.userMotivation, jsonToSend, ApiSettings.area, (string stringResponse) => {

            MotivationResponse motivationResponse = JsonUtility.FromJson<MotivationResponse>(stringResponse);
            
            // An error (no login yet: 401) hands on an empty reply, which reads as no quote.
            if(motivationResponse != null && motivationResponse.motivation_text != "")
            {
                textMotivationText.text = motivationResponse.motivation_text;
                textMotivationAuthor.text = motivationResponse.motivation_author;

            }
            else
            {
                textMotivationText.text = "";
                textMotivationAuthor.text = "";
            }
        }));
    }
}
