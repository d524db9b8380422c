/*
 * Wires the UI Toolkit button "QuizStartenButton" in this object's UIDocument. A click starts the
 * timeline and then requests questions for the configured marker. The handler is attached in
 * OnEnable and removed in OnDisable.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class UIQuizStartenButton : MonoBehaviour
{
    [Header("Marker")]
    public string marker;

    private UIDocument uIDocument;
    private Button buttonQuizStarten;

    private void OnEnable()
    {
        uIDocument = GetComponent<UIDocument>();
        VisualElement root = uIDocument.rootVisualElement;
        buttonQuizStarten = root.Q<Button>("QuizStartenButton");
        buttonQuizStarten.clicked += QuizStartenClick;
    }

    private void QuizStartenClick()
    {
        // Looked up on each click rather than cached.
        GameManagerModuleExtended gameManagerModuleExtended = FindAnyObjectByType<GameManagerModuleExtended>();
        gameManagerModuleExtended.V_StartTimeline();
        gameManagerModuleExtended.GetQuistionsBySingleMarker(marker);
    }

    private void OnDisable()
    {
        // Pairs with the += in OnEnable so repeated enable cycles do not stack calls.
        buttonQuizStarten.clicked -= QuizStartenClick;
    }
}
