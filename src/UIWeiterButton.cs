/*
 * Wires the UI Toolkit button "WeiterButton": a click finds GameManagerModuleExtended and starts
 * its timeline.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class UIWeiterButton : MonoBehaviour
{
    private UIDocument uIDocument;
    private Button buttonWeiter;
    private void OnEnable()
    {
        uIDocument = GetComponent<UIDocument>();
        VisualElement root = uIDocument.rootVisualElement;
        buttonWeiter = root.Q<Button>("WeiterButton");
        buttonWeiter.clicked += WeiterClick;
    }

    private void WeiterClick()
    {
        GameManagerModuleExtended gma = FindAnyObjectByType<GameManagerModuleExtended>();
        gma.V_StartTimeline();
    }

    private void OnDisable()
    {
        // Removing the handler matches the subscription in OnEnable, so each click triggers one
        // start call.
        buttonWeiter.clicked -= WeiterClick;
    }
}
