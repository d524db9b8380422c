/*
 * Shows a popup for requesting account deletion by email. Start hides the popup, fills the two
 * text fields with the user id and the contact address from ApiSettings, and builds the mail body
 * once. The public methods open or close the popup and start a mailto link with the escaped
 * subject and body.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Serialization;

public class UserDeletePopup : MonoBehaviour
{
    [SerializeField] [Header("PlayerData")]
    private PlayerData _playerData;
    
    [SerializeField][Header("Popup Container")]
    private GameObject _popupContainer;
    
    [SerializeField] [Header("Email Texte")]
    private string _emailSubject = "Kontolöschung SELLENEX-AR-App";

    [SerializeField] [Header("Text UserID")]
    private TextMeshProUGUI _textUserId;
    
    [SerializeField] [Header("Text Email des Datenschutzbeauftragten")]
    private TextMeshProUGUI _textEmailAdresse;

    private string _emailBody;

    private void Start()
    {
        _popupContainer.SetActive(false);
        _textUserId.text = ($"Deine User-ID: <br><b>{_playerData.user_id}</b>");
        _textEmailAdresse.text = ($"E-Mail-Adresse des Datenschutzbeauftragten: <br><b>{ApiSettings.emailKontoLoeschen}</b>");
        // Built once, so the mail carries the user id present at Start.
        _emailBody = $"Hallo Datenschutzbeauftragter,\n\n" +
                    $"ich möchte meinen Account der SELLENEX-AR-App löschen:\n\n" +
                    $"Meine User-ID: {_playerData.user_id}\n\n" +
                    $"Vielen Dank!\n\n";
    }

    public void EmaiAnDatenschutzKlick()
    {
        Application.OpenURL("mailto:" + ApiSettings.emailKontoLoeschen + "?subject=" + MyEscapeURL(_emailSubject) + "&body=" + MyEscapeURL(_emailBody));
    }
    
    string MyEscapeURL(string url)
    {
        // EscapeURL turns spaces into plus signs, which a mail client would show literally in a
        // mailto link, so they become %20.
        return UnityWebRequest.EscapeURL(url).Replace("+","%20");
    }
    
    public void PopupAnzeigen()
    {
        _popupContainer.SetActive(true);
    }
    
    public void PopupAusblenden()
    {
        _popupContainer.SetActive(false);
    }
    
    private void OnDisable()
    {
        // Hiding on disable means the popup starts closed whenever the object is enabled again.
        PopupAusblenden();
    }

}
