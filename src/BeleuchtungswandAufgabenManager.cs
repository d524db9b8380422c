/*
 * Runs a two-exercise, multi-page task panel built with UI Toolkit, where learners type measured
 * values that are checked against stored answers. LayoutAuslesen must run first: it looks up every
 * page, help overlay and button by name and wires the click handlers, including one root-level
 * handler that checks answers. Aufgabe1Oeffnen or Aufgabe2Oeffnen then sets which page list
 * aufgabeId and layerId index into, and the Weiter and Zuruck handlers move layerId through that
 * list, hiding every other page and updating the progress bar. Pages with input fields are built
 * from the aufgabeBeleuchtungswandKlasses entries whose layerID matches the page key, and a page's
 * Weiter button stays disabled until MainCanvasManager reports a saved result for every task on
 * it. A correct answer swaps the input row for the result row and hands the task's id to the
 * plus-box animation component.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SimpleSQL;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UIElements;


/// <summary>
/// Needs a UIDocument on the same GameObject, because LayoutAuslesen reads its root with
/// GetComponent&lt;UIDocument&gt;().
/// </summary>
public class BeleuchtungswandAufgabenManager : MonoBehaviour
{
    #region uxml variablen

    //überblick
    private VisualElement root;
    private UnityEngine.UIElements.ProgressBar progressBar;
    /// <summary>
    /// Pages of exercise 1 in the order LayoutAuslesen adds them; a page's position here is the
    /// layerId that shows it, so Aufgabe1_1 is 0 and Aufgabe1_3 is 2.
    /// </summary>
    private List<VisualElement> visualElementsAufgabe1 = new List<VisualElement>();
    /// <summary>
    /// Pages of exercise 2, indexed the same way: Aufgabe2_1 is 0 and Aufgabe2_7 is 6.
    /// </summary>
    private List<VisualElement> visualElementsAufgabe2 = new List<VisualElement>();
    /// <summary>
    /// Container whose open state is expressed only by the USS class
    /// aufgaben_container_animation_ausfahren; popupOffen is kept in step with that class.
    /// </summary>
    private VisualElement aufgabeContainerAnimation;
    /// <summary>
    /// Scrolled with ScrollTo after pages are hidden and after a wrong or unreadable answer.
    /// </summary>
    private ScrollView scrollViewAufgaben;
    /// <summary>
    /// Toggles the panel through AufgabenButtonGeklickt.
    /// </summary>
    private Button _openCloseButton;
    
    /// <summary>
    /// Selects the page list for NextLayer and PreviewLayer: 1 for visualElementsAufgabe1, 2 for
    /// visualElementsAufgabe2; any other value makes both handlers do nothing.
    /// </summary>
    private int aufgabeId = 1;


    //aufgabe1_Helphilfe
    private VisualElement aufgabe1HilfeMessung;
    private VisualElement aufgabe1HilfeMessbedingungen;

    
    //aufgaben layer
    private VisualElement aufgabe1_1, aufgabe1_2, aufgabe1_3;
    private VisualElement aufgabe2_1, aufgabe2_2, aufgabe2_3, aufgabe2_4, aufgabe2_5, aufgabe2_6, aufgabe2_7;

    //Weiter buttons
    private Button buttonAufgabe1_1Weiter, buttonAufgabe1_2Zuruck, buttonAufgabe1_2Weiter, buttonAufgabe1_3Zuruck, buttonAufgabe1_3Weiter,
        buttonAufgabe1_3HilfeMessung, buttonAufgabe1_3HilfeMessbedingungen, buttonAufgabe1_3HilfeMessungSchliessen, buttonAufgabe1_3HilfeMessbedingungenSchliessen;

    private Button buttonAufgabe2_1Weiter, buttonAufgabe2_2Zuruck, buttonAufgabe2_2Weiter,
        buttonAufgabe2_2HilfeMessung, buttonAufgabe2_2HilfeMessbedingungen, buttonAufgabe2_2HilfeMessungSchliessen, buttonAufgabe2_2HilfeMessbedingungenSchliessen,
        buttonAufgabe2_3Weiter, buttonAufgabe2_3Zuruck,
        buttonAufgabe2_4Weiter, buttonAufgabe2_4Zuruck,
        buttonAufgabe2_5Weiter, buttonAufgabe2_5Zuruck,
        buttonAufgabe2_6Weiter, buttonAufgabe2_6Zuruck,
        buttonAufgabe2_6HilfeMessung, buttonAufgabe2_6HilfeMessbedingungen, buttonAufgabe2_6HilfeMessungSchliessen, buttonAufgabe2_6HilfeMessbedingungenSchliessen,
        buttonAufgabe2_7Weiter, buttonAufgabe2_7Zuruck;

    //Aufgabe 2 Helphilfe
    private VisualElement aufgabe2HilfeMessung;
    private VisualElement aufgabe2HilfeMessbedingungen;
    private VisualElement aufgabe2_6HilfeMessung;
    private VisualElement aufgabe2_6HilfeMessbedingungen;

    
    /// <summary>
    /// True while the container carries the open class; AufgabenButtonGeklickt reads it to decide
    /// whether to add or remove that class.
    /// </summary>
    private bool popupOffen = false;
    
    /// <summary>
    /// Zero-based index of the shown page within the list chosen by aufgabeId; the progress bar
    /// displays it plus one.
    /// </summary>
    private int layerId = 0;

    

    #endregion uxml variablen
    
    #region db variablen

    /// <summary>
    /// Found in LayoutAuslesen; its ResultSuchenByIndividualTypeId is what this class uses to
    /// decide whether a task is answered, a null result meaning not yet.
    /// </summary>
    private MainCanvasManager mainCanvasManager;

    /// <summary>
    /// Chooses which wrong-answer text the click handler requests: true gives the text pointing to
    /// the help buttons, false the short text. Each *_Laden method sets it before its page is
    /// shown.
    /// </summary>
    private bool fehlerausgabeWennDuHilfeBenoetigst;
    
    #endregion

    /// <summary>
    /// Must be assigned before the first correct answer, since AnimationAbspielenUndInDBSpeichern
    /// uses it directly.
    /// </summary>
    public PlusTextBoxExtendedNurPlusMitAnimation plusTextBoxExtendedNurPlusMitAnimation;

    /// <summary>
    /// Task definitions. The *_Laden methods read fixed positions: entries 0–2 for Aufgabe_1_3, 3–6
    /// for Aufgabe_2_2, 7–10 for Aufgabe_2_4 and 11 for Aufgabe_2_6, so the array needs at least 12
    /// entries in that order, while input building and the Weiter check match on layerID instead.
    /// </summary>
    public AufgabeBeleuchtungswandKlasse[] aufgabeBeleuchtungswandKlasses;

    /// <summary>
    /// Supplies tableNameBeleuchtungswand, the localization table every localized string in this
    /// class is read from.
    /// </summary>
    private LanguageManager languageManager;
    #region uxml abfragen
    /// <summary>
    /// Must run before any other public method, because they all use fields assigned here. Every
    /// root.Q result is used without a null check, so an element renamed in the UXML causes an
    /// exception here or in a later handler.
    /// </summary>
    public void LayoutAuslesen()
    {
        popupOffen = false;
        // FindFirstObjectByType returns null when no such object exists in the scene; both
        // managers are dereferenced later in the click handlers and the Oeffnen methods.
        mainCanvasManager = FindFirstObjectByType<MainCanvasManager>();

        languageManager = FindFirstObjectByType<LanguageManager>();

        // Cleared first so a repeated call rebuilds the page lists instead of appending a second
        // copy, which would double Count and the progress bar's highValue.
        visualElementsAufgabe1.Clear();
        visualElementsAufgabe2.Clear();
        
        // All later queries search below this root, including the element names stored in the task
        // entries.
        root = GetComponent<UIDocument>().rootVisualElement;
        
        aufgabeContainerAnimation = root.Q<VisualElement>("AufgabeContainerAnimation");
        _openCloseButton = root.Q<Button>("ButtonRuH");
        scrollViewAufgaben = root.Q<ScrollView>("ScrollViewAufgaben");
        progressBar = root.Q<UnityEngine.UIElements.ProgressBar>("ProgressBarMarker");
        
        #region Aufgabe 1
        
        //Layer aufgabe1
        aufgabe1_1 = root.Q<VisualElement>("Aufgabe1_1");
        // Add order defines the layer index; the Weiter wiring below assumes this exact order.
        visualElementsAufgabe1.Add(aufgabe1_1);
        aufgabe1_2 = root.Q<VisualElement>("Aufgabe1_2");
        visualElementsAufgabe1.Add(aufgabe1_2);
        aufgabe1_3 = root.Q<VisualElement>("Aufgabe1_3");
        visualElementsAufgabe1.Add(aufgabe1_3);
        
        //Buttons aufbauen
        buttonAufgabe1_1Weiter = root.Q<Button>("ButtonAufgabe1_1Weiter");
        buttonAufgabe1_2Zuruck = root.Q<Button>("ButtonAufgabe1_2Zuruck");
        buttonAufgabe1_2Weiter = root.Q<Button>("ButtonAufgabe1_2Weiter");
        buttonAufgabe1_3Zuruck = root.Q<Button>("ButtonAufgabe1_3Zuruck");
        buttonAufgabe1_3Weiter = root.Q<Button>("ButtonAufgabe1_3Weiter");

        buttonAufgabe1_3HilfeMessung = root.Q<Button>("ButtonAufgabe1_3HilfeMessung");
        buttonAufgabe1_3HilfeMessbedingungen = root.Q<Button>("ButtonAufgabe1_3HilfeMessbedingungen");
        buttonAufgabe1_3HilfeMessungSchliessen = root.Q<Button>("ButtonAufgabe1_3HilfeMessungSchliessen");
        buttonAufgabe1_3HilfeMessbedingungenSchliessen = root.Q<Button>("ButtonAufgabe1_3HilfeMessbedingungenSchliessen");
        
        #endregion
        
        #region Aufgabe 2
        
        //Layer aufgabe2
        aufgabe2_1 = root.Q<VisualElement>("Aufgabe2_1");
        visualElementsAufgabe2.Add(aufgabe2_1);
        aufgabe2_2 = root.Q<VisualElement>("Aufgabe2_2");
        visualElementsAufgabe2.Add(aufgabe2_2);
        aufgabe2_3 = root.Q<VisualElement>("Aufgabe2_3");
        visualElementsAufgabe2.Add(aufgabe2_3);
        aufgabe2_4 = root.Q<VisualElement>("Aufgabe2_4");
        visualElementsAufgabe2.Add(aufgabe2_4);
        aufgabe2_5 = root.Q<VisualElement>("Aufgabe2_5");
        visualElementsAufgabe2.Add(aufgabe2_5);
        aufgabe2_6 = root.Q<VisualElement>("Aufgabe2_6");
        visualElementsAufgabe2.Add(aufgabe2_6);
        aufgabe2_7 = root.Q<VisualElement>("Aufgabe2_7");
        visualElementsAufgabe2.Add(aufgabe2_7);
        
        //Buttons aufbauen
        buttonAufgabe2_1Weiter = root.Q<Button>("ButtonAufgabe2_1Weiter");
        buttonAufgabe2_2Zuruck = root.Q<Button>("ButtonAufgabe2_2Zuruck");
        buttonAufgabe2_2Weiter = root.Q<Button>("ButtonAufgabe2_2Weiter");
        
        buttonAufgabe2_2HilfeMessung = root.Q<Button>("ButtonAufgabe2_2HilfeMessung");
        buttonAufgabe2_2HilfeMessbedingungen = root.Q<Button>("ButtonAufgabe2_2HilfeMessbedingungen");
        buttonAufgabe2_2HilfeMessungSchliessen = root.Q<Button>("ButtonAufgabe2_2HilfeMessungSchliessen");
        buttonAufgabe2_2HilfeMessbedingungenSchliessen = root.Q<Button>("ButtonAufgabe2_2HilfeMessbedingungenSchliessen");

        buttonAufgabe2_3Weiter = root.Q<Button>("ButtonAufgabe2_3Weiter");
        buttonAufgabe2_3Zuruck = root.Q<Button>("ButtonAufgabe2_3Zuruck");

        buttonAufgabe2_4Weiter = root.Q<Button>("ButtonAufgabe2_4Weiter");
        buttonAufgabe2_4Zuruck = root.Q<Button>("ButtonAufgabe2_4Zuruck");

        buttonAufgabe2_5Weiter = root.Q<Button>("ButtonAufgabe2_5Weiter");
        buttonAufgabe2_5Zuruck = root.Q<Button>("ButtonAufgabe2_5Zuruck");

        buttonAufgabe2_6Weiter = root.Q<Button>("ButtonAufgabe2_6Weiter");
        buttonAufgabe2_6Zuruck = root.Q<Button>("ButtonAufgabe2_6Zuruck");
        buttonAufgabe2_6HilfeMessung = root.Q<Button>("ButtonAufgabe2_6HilfeMessung");
        buttonAufgabe2_6HilfeMessbedingungen = root.Q<Button>("ButtonAufgabe2_6HilfeMessbedingungen");
        buttonAufgabe2_6HilfeMessungSchliessen = root.Q<Button>("ButtonAufgabe2_6HilfeMessungSchliessen");
        buttonAufgabe2_6HilfeMessbedingungenSchliessen = root.Q<Button>("ButtonAufgabe2_6HilfeMessbedingungenSchliessen");

        buttonAufgabe2_7Weiter = root.Q<Button>("ButtonAufgabe2_7Weiter");
        buttonAufgabe2_7Zuruck = root.Q<Button>("ButtonAufgabe2_7Zuruck");
        
        #endregion
        
        
        aufgabe1HilfeMessung = root.Q<VisualElement>("Aufgabe1_Hilfe_Messung");
        aufgabe1HilfeMessbedingungen = root.Q<VisualElement>("Aufgabe1_Hilfe_Messbedingungen");

        aufgabe2HilfeMessung = root.Q<VisualElement>("Aufgabe2_Hilfe_Messung");
        aufgabe2HilfeMessbedingungen = root.Q<VisualElement>("Aufgabe2_Hilfe_Messbedingungen");
        aufgabe2_6HilfeMessung = root.Q<VisualElement>("Aufgabe2_6_Hilfe_Messung");
        aufgabe2_6HilfeMessbedingungen = root.Q<VisualElement>("Aufgabe2_6_Hilfe_Messbedingungen");
        
        // Each handler is registered here once; the Weiter buttons of pages with input fields go
        // to their *_Laden method and the others to NextLayer.
        _openCloseButton.RegisterCallback<ClickEvent>(AufgabenButtonGeklickt);
        
        
        #region Aufgabe 1

        // Exercise 1 route: Aufgabe1_1 Weiter moves to index 1 through NextLayer, Aufgabe1_2
        // Weiter reaches index 2 through Aufgabe1_3_Laden, and Aufgabe1_3 Weiter starts the
        // timeline.
        buttonAufgabe1_1Weiter.RegisterCallback<ClickEvent>(NextLayer);
        buttonAufgabe1_2Zuruck.RegisterCallback<ClickEvent>(PreviewLayer);
        buttonAufgabe1_2Weiter.RegisterCallback<ClickEvent>(Aufgabe1_3_Laden);

        buttonAufgabe1_3Zuruck.RegisterCallback<ClickEvent>(PreviewLayer);
        buttonAufgabe1_3Weiter.RegisterCallback<ClickEvent>(ButtonAufgabe1_3Weiter);

        buttonAufgabe1_3HilfeMessung.RegisterCallback<ClickEvent>(ButtonAufgabe1_3HilfeMessung);
        buttonAufgabe1_3HilfeMessungSchliessen.RegisterCallback<ClickEvent>(ButtonAufgabe1_3HilfeMessungSchliessen);
        buttonAufgabe1_3HilfeMessbedingungen.RegisterCallback<ClickEvent>(ButtonAufgabe1_3HilfeMessbedingungen);
        buttonAufgabe1_3HilfeMessbedingungenSchliessen.RegisterCallback<ClickEvent>(ButtonAufgabe1_3HilfeMessbedingungenSchliessen);
        #endregion
        
        #region Aufgabe 2
        
        // Exercise 2 alternates: Aufgabe2_2, 2_4 and 2_6 (indices 1, 3, 5) are entered through
        // their *_Laden method, Aufgabe2_3, 2_5 and 2_7 through NextLayer, and Aufgabe2_7 Weiter
        // starts the timeline.
        buttonAufgabe2_1Weiter.RegisterCallback<ClickEvent>(Aufgabe2_2_Laden);
        
        buttonAufgabe2_2Zuruck.RegisterCallback<ClickEvent>(PreviewLayer);
        buttonAufgabe2_2Weiter.RegisterCallback<ClickEvent>(NextLayer);
        buttonAufgabe2_2HilfeMessung.RegisterCallback<ClickEvent>(ButtonAufgabe2_2HilfeMessung);
        buttonAufgabe2_2HilfeMessungSchliessen.RegisterCallback<ClickEvent>(ButtonAufgabe2_2HilfeMessungSchliessen);
        buttonAufgabe2_2HilfeMessbedingungen.RegisterCallback<ClickEvent>(ButtonAufgabe2_2HilfeMessbedingungen);
        buttonAufgabe2_2HilfeMessbedingungenSchliessen.RegisterCallback<ClickEvent>(ButtonAufgabe2_2HilfeMessbedingungenSchliessen);
        
        buttonAufgabe2_3Weiter.RegisterCallback<ClickEvent>(Aufgabe2_4_Laden);
        buttonAufgabe2_3Zuruck.RegisterCallback<ClickEvent>(PreviewLayer);
        
        buttonAufgabe2_4Weiter.RegisterCallback<ClickEvent>(NextLayer);
        buttonAufgabe2_4Zuruck.RegisterCallback<ClickEvent>(PreviewLayer);
        
        buttonAufgabe2_5Weiter.RegisterCallback<ClickEvent>(Aufgabe2_6_Laden);
        buttonAufgabe2_5Zuruck.RegisterCallback<ClickEvent>(PreviewLayer);
        
        buttonAufgabe2_6Weiter.RegisterCallback<ClickEvent>(NextLayer);
        buttonAufgabe2_6Zuruck.RegisterCallback<ClickEvent>(PreviewLayer);
        buttonAufgabe2_6HilfeMessung.RegisterCallback<ClickEvent>(ButtonAufgabe2_6HilfeMessung);
        buttonAufgabe2_6HilfeMessungSchliessen.RegisterCallback<ClickEvent>(ButtonAufgabe2_6HilfeMessungSchliessen);
        buttonAufgabe2_6HilfeMessbedingungen.RegisterCallback<ClickEvent>(ButtonAufgabe2_6HilfeMessbedingungen);
        buttonAufgabe2_6HilfeMessbedingungenSchliessen.RegisterCallback<ClickEvent>(ButtonAufgabe2_6HilfeMessbedingungenSchliessen);
        
        buttonAufgabe2_7Weiter.RegisterCallback<ClickEvent>(ButtonAufgabe2_7Weiter);
        buttonAufgabe2_7Zuruck.RegisterCallback<ClickEvent>(PreviewLayer);
        

        #endregion
        
        //Events erzeugen
        ActivateAufgabenClickListner();
    }
    #endregion

    /// <summary>
    /// Toggles the panel: it adds the open class when popupOffen is false and removes it otherwise,
    /// flipping the flag on each click.
    /// </summary>
    private void AufgabenButtonGeklickt(ClickEvent evt)
    {
        if (!popupOffen)
        {
            popupOffen = true;
            aufgabeContainerAnimation.AddToClassList("aufgaben_container_animation_ausfahren");
        }
        else
        {
            popupOffen = false;
            aufgabeContainerAnimation.RemoveFromClassList("aufgaben_container_animation_ausfahren");
        }
    }
    
    /// <summary>
    /// Opens the panel whatever its current state, so it can be called after AufgabenButtonGeklickt
    /// has already opened it and the panel simply stays open.
    /// </summary>
    public void AufgabenLayerOeffnen()
    {
        popupOffen = true;
        aufgabeContainerAnimation.AddToClassList("aufgaben_container_animation_ausfahren");
    }

    /// <summary>
    /// Closes the panel and resets the flag, so the next toggle click opens it again.
    /// </summary>
    public void AufgabenLayerSchliessen()
    {
        popupOffen = false;
        aufgabeContainerAnimation.RemoveFromClassList("aufgaben_container_animation_ausfahren");
    }
    /// <summary>
    /// Hides every page of both exercises and all help overlays so the caller can show exactly one
    /// element afterwards; each navigation and help handler calls it first.
    /// </summary>
    private void AlleLayerAusblenden()
    {
        // Both lists are hidden whichever exercise is active.
        foreach (VisualElement visualElement in visualElementsAufgabe1)
        {
            visualElement.style.display = DisplayStyle.None;
        }

        aufgabe1HilfeMessung.style.display = DisplayStyle.None;
        aufgabe1HilfeMessbedingungen.style.display = DisplayStyle.None;
        
        foreach (VisualElement visualElement in visualElementsAufgabe2)
        {
            visualElement.style.display = DisplayStyle.None;
        }
        
        // The help overlays are not in the page lists, so they are hidden one by one.
        aufgabe2HilfeMessung.style.display = DisplayStyle.None;
        aufgabe2HilfeMessbedingungen.style.display = DisplayStyle.None;
        aufgabe2_6HilfeMessung.style.display = DisplayStyle.None;
        aufgabe2_6HilfeMessbedingungen.style.display = DisplayStyle.None;
        
        //Anfang scrollen
        scrollViewAufgaben.ScrollTo(aufgabe2_1);
    }

    #region logik Übung 1

    /// <summary>
    /// Advances one page in the current exercise. ElementAtOrDefault yields null past the end, so
    /// on the last page, index 2 of 3 in exercise 1, the click changes nothing.
    /// </summary>
    private void NextLayer(ClickEvent evt)
    {
        // Stays empty when aufgabeId is neither 1 nor 2, so the lookup below returns null and
        // nothing changes.
        List<VisualElement> visualElements = new List<VisualElement>();
        if (aufgabeId == 1)
        {
            visualElements = visualElementsAufgabe1;
        }
        else if (aufgabeId == 2)
        {
            visualElements = visualElementsAufgabe2;
        }
        
        int nextLayer = layerId + 1;

        if (visualElements.ElementAtOrDefault(nextLayer) != null)
        {
            AlleLayerAusblenden();
            visualElements[nextLayer].style.display = DisplayStyle.Flex;
            layerId = nextLayer;
            // highValue is the page count and value the one-based page: moving from index 0 to 1
            // in exercise 2 shows 2 of 7.
            progressBar.highValue = visualElements.Count;
            progressBar.value = layerId + 1;
        }
    }

    /// <summary>
    /// Goes back one page. On the first page layerId - 1 is -1, and ElementAtOrDefault returns null
    /// for a negative index, so nothing happens.
    /// </summary>
    private void PreviewLayer(ClickEvent evt)
    {
        List<VisualElement> visualElements = new List<VisualElement>();
        if (aufgabeId == 1)
        {
            visualElements = visualElementsAufgabe1;
        }
        else if (aufgabeId == 2)
        {
            visualElements = visualElementsAufgabe2;
        }
        
        int previewLayer = layerId - 1;
        if (visualElements.ElementAtOrDefault(previewLayer) != null)
        {
            AlleLayerAusblenden();
            visualElements[previewLayer].style.display = DisplayStyle.Flex;
            layerId = previewLayer;
            progressBar.highValue = visualElements.Count;
            progressBar.value = layerId + 1;
        }
    }

    /// <summary>
    /// Starts exercise 1: resets to its first page and sets the bar to 1 of 3 at once, while the
    /// page itself appears one second later.
    /// </summary>
    public void Aufgabe1Oeffnen()
    {
        AlleLayerAusblenden();
        layerId = 0;
        aufgabeId = 1;
        progressBar.highValue = visualElementsAufgabe1.Count;
        progressBar.value = layerId + 1;

        K1L2Manager k1L2Manager = FindFirstObjectByType<K1L2Manager>();

        // The template load waits for the localized exercise title; the request completes after
        // this method has returned.
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameBeleuchtungswand, "Übung 1")
            .Completed += (result) =>
        {
            // Passes a fixed template identifier and the suffix " - " plus the localized title to
            // the K1L2Manager found above.
            k1L2Manager.VorlageLadenSchaltungButtonClickExtern("7493FwRTezHfd", " - " + result.Result);
        };

        // Invoke finds the method by its name string, so renaming
        // Aufgabe1OeffnenLayoutZeitverzoegert breaks this call without a compile error; the
        // one-second delay runs independently of the localization request.
        Invoke("Aufgabe1OeffnenLayoutZeitverzoegert",1);
    }
    
    /// <summary>
    /// Called by the delayed Invoke: shows the first page and opens the panel.
    /// </summary>
    private void Aufgabe1OeffnenLayoutZeitverzoegert()
    {
        aufgabe1_1.style.display = DisplayStyle.Flex;
            
        //Layer aufgabe1 open
        AufgabenLayerOeffnen();
    }

    
    /// <summary>
    /// Replaces the Aufgabe1_3 page with its measurement help; layerId is left unchanged, so Next
    /// and Back still count from Aufgabe1_3 after closing.
    /// </summary>
    private void ButtonAufgabe1_3HilfeMessung(ClickEvent evt)
    {
        AlleLayerAusblenden();
        
        aufgabe1HilfeMessung.style.display = DisplayStyle.Flex;
        
        
    }
    
    /// <summary>
    /// Closing the help hides it and shows Aufgabe1_3 again.
    /// </summary>
    private void ButtonAufgabe1_3HilfeMessungSchliessen(ClickEvent evt)
    {
        AlleLayerAusblenden();
        
        aufgabe1_3.style.display = DisplayStyle.Flex;
        
        
    }
    
    private void ButtonAufgabe1_3HilfeMessbedingungen(ClickEvent evt)
    {
        AlleLayerAusblenden();
        
        aufgabe1HilfeMessbedingungen.style.display = DisplayStyle.Flex;
        
        
    }
    
    /// <summary>
    /// Same return path as the measurement-help close handler: back to Aufgabe1_3.
    /// </summary>
    private void ButtonAufgabe1_3HilfeMessbedingungenSchliessen(ClickEvent evt)
    {
        AlleLayerAusblenden();
        
        aufgabe1_3.style.display = DisplayStyle.Flex;
        
        
    }

    /// <summary>
    /// Enters Aufgabe1_3 from Aufgabe1_2. It increments layerId without a bounds check, so it
    /// assumes the user is on index 1 and lands on index 2.
    /// </summary>
    private void Aufgabe1_3_Laden(ClickEvent evt)
    {
        AlleLayerAusblenden();
        

        string aufgabeIDSuchen = "Aufgabe_1_3";
        // Wrong answers on this page get the message that refers to the help buttons.
        fehlerausgabeWennDuHilfeBenoetigst = true;
        
        // Builds the inputs before the Weiter check, because the builder puts on each unanswered
        // task's button the userData the root click handler relies on.
        AufgabeEingabefelderAufbauen(aufgabeIDSuchen);
        // Disables Weiter unless every task with layerID Aufgabe_1_3 already has a saved result.
        WurdenAlleAufgabenAufDerSeiteBeantwortetUndWeiterButtonAktivieren(aufgabeIDSuchen);

        layerId++;
        progressBar.highValue = visualElementsAufgabe1.Count;
        progressBar.value = layerId + 1;
        aufgabe1_3.style.display = DisplayStyle.Flex;
        
        // Result texts come from entries 0–2 with the unit A appended; they are set now so the
        // result row already shows its value when an answer is accepted.
        root.Q<TextElement>("ErgebnisText_1_3_a").text = VelreniaHelpers.NummerRichtigAnzeigen(aufgabeBeleuchtungswandKlasses[0].ergebnisInFloat.ToString() +" A");
        root.Q<TextElement>("ErgebnisText_1_3_b").text = VelreniaHelpers.NummerRichtigAnzeigen(aufgabeBeleuchtungswandKlasses[1].ergebnisInFloat.ToString() +" A");
        root.Q<TextElement>("ErgebnisText_1_3_c").text = VelreniaHelpers.NummerRichtigAnzeigen(aufgabeBeleuchtungswandKlasses[2].ergebnisInFloat.ToString() +" A");
        //Fuer Arabisch Labels drehen
        if (PlayerPrefs.GetString("lang") == "ar")
        {
            // For Arabic, input and result rows are justified to the end; besides entries 0–2 this
            // also applies to entry 3, whose result text Aufgabe2_2_Laden fills.
            VisualElement EingabefeldContainer1_3_a = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[0].eingabefeldContainerName);
            VisualElement ErgebnisContainer1_3_a = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[0].ergebnisContainerName);
            EingabefeldContainer1_3_a.style.justifyContent = Justify.FlexEnd;
            ErgebnisContainer1_3_a.style.justifyContent = Justify.FlexEnd;
            VisualElement EingabefeldContainer1_3_b = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[1].eingabefeldContainerName);
            VisualElement ErgebnisContainer1_3_b = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[1].ergebnisContainerName);
            EingabefeldContainer1_3_b.style.justifyContent = Justify.FlexEnd;
            ErgebnisContainer1_3_b.style.justifyContent = Justify.FlexEnd;
            VisualElement EingabefeldContainer1_3_c = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[2].eingabefeldContainerName);
            VisualElement ErgebnisContainer1_3_c = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[2].ergebnisContainerName);
            EingabefeldContainer1_3_c.style.justifyContent = Justify.FlexEnd;
            ErgebnisContainer1_3_c.style.justifyContent = Justify.FlexEnd;
            VisualElement EingabefeldContainer2_2_a3 = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[3].eingabefeldContainerName);
            VisualElement ErgebnisContainer2_2_a3 = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[3].ergebnisContainerName);
            EingabefeldContainer2_2_a3.style.justifyContent = Justify.FlexEnd;
            ErgebnisContainer2_2_a3.style.justifyContent = Justify.FlexEnd;
        }
    }
    
    /// <summary>
    /// Ends exercise 1 by starting the timeline on the GameManagerModuleExtended found in the
    /// scene.
    /// </summary>
    private void ButtonAufgabe1_3Weiter(ClickEvent evt)
    {
        FindFirstObjectByType<GameManagerModuleExtended>().V_StartTimeline();
    }

    #endregion

    #region logik Übung 2

    /// <summary>
    /// Starts exercise 2 like Aufgabe1Oeffnen, with the bar at 1 of 7 and a different template
    /// identifier.
    /// </summary>
    public void Aufgabe2Oeffnen()
    {
        AlleLayerAusblenden();
        layerId = 0;
        aufgabeId = 2;
        
        progressBar.highValue = visualElementsAufgabe2.Count;
        progressBar.value = layerId + 1;

        K1L2Manager k1L2Manager = FindFirstObjectByType<K1L2Manager>();

        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameBeleuchtungswand, "Übung 2")
            .Completed += (result) =>
        {
            k1L2Manager.VorlageLadenSchaltungButtonClickExtern("udi03Fs064", " - " + result.Result);
        };

        // Name-based Invoke again: renaming Aufgabe2OeffnenLayoutZeitverzoegert breaks this call
        // silently.
        Invoke("Aufgabe2OeffnenLayoutZeitverzoegert",1);
    }
    
    /// <summary>
    /// Shows Aufgabe2_1 and opens the panel one second after Aufgabe2Oeffnen.
    /// </summary>
    private void Aufgabe2OeffnenLayoutZeitverzoegert()
    {
        aufgabe2_1.style.display = DisplayStyle.Flex;
            
        //Layer aufgabe2 open
        AufgabenLayerOeffnen();
    }

    //---1.1

    private void ButtonAufgabe2_2HilfeMessung(ClickEvent evt)
    {
        // Shows the measurement help for Aufgabe2_2; layerId stays 1, so closing it returns to the
        // same page.
        AlleLayerAusblenden();
        
        aufgabe2HilfeMessung.style.display = DisplayStyle.Flex;
    }
    
    /// <summary>
    /// Hides the help and shows Aufgabe2_2 again; the conditions-help close handler below does the
    /// same.
    /// </summary>
    private void ButtonAufgabe2_2HilfeMessungSchliessen(ClickEvent evt)
    {
       AlleLayerAusblenden();
        
        aufgabe2_2.style.display = DisplayStyle.Flex;
    }
    
    private void ButtonAufgabe2_2HilfeMessbedingungen(ClickEvent evt)
    {
        AlleLayerAusblenden();
        
        aufgabe2HilfeMessbedingungen.style.display = DisplayStyle.Flex;
    }
    
    private void ButtonAufgabe2_2HilfeMessbedingungenSchliessen(ClickEvent evt)
    {
        AlleLayerAusblenden();
        
        aufgabe2_2.style.display = DisplayStyle.Flex;
    }
    
    /// <summary>
    /// Enters Aufgabe2_2 from Aufgabe2_1, raising layerId from 0 to 1; its four results come from
    /// entries 3–6 and carry the unit V.
    /// </summary>
    private void Aufgabe2_2_Laden(ClickEvent evt)
    {
        AlleLayerAusblenden();
        

        string aufgabeIDSuchen = "Aufgabe_2_2";
        // Wrong answers here get the message that refers to the help buttons.
        fehlerausgabeWennDuHilfeBenoetigst = true;
        
        AufgabeEingabefelderAufbauen(aufgabeIDSuchen);
        WurdenAlleAufgabenAufDerSeiteBeantwortetUndWeiterButtonAktivieren(aufgabeIDSuchen);
        
        // Assumes the user is on index 0, since layerId is incremented without checking the list.
        layerId++;
        progressBar.highValue = visualElementsAufgabe2.Count;
        progressBar.value = layerId + 1;
        aufgabe2_2.style.display = DisplayStyle.Flex;
       
        
        // Each text reads ergebnisInFloat of a fixed entry, so reordering the array changes which
        // value appears in which label.
        root.Q<TextElement>("ErgebnisText_2_2_a").text = VelreniaHelpers.NummerRichtigAnzeigen(aufgabeBeleuchtungswandKlasses[3].ergebnisInFloat.ToString() +" V");
        root.Q<TextElement>("ErgebnisText_2_2_b").text = VelreniaHelpers.NummerRichtigAnzeigen(aufgabeBeleuchtungswandKlasses[4].ergebnisInFloat.ToString() +" V");
        root.Q<TextElement>("ErgebnisText_2_2_c").text = VelreniaHelpers.NummerRichtigAnzeigen(aufgabeBeleuchtungswandKlasses[5].ergebnisInFloat.ToString() +" V");
        root.Q<TextElement>("ErgebnisText_2_2_d").text = VelreniaHelpers.NummerRichtigAnzeigen(aufgabeBeleuchtungswandKlasses[6].ergebnisInFloat.ToString() +" V");
        //Fuer Arabisch Labels drehen
        if (PlayerPrefs.GetString("lang") == "ar")
        {
            // Arabic layout: the same end justification for the containers of entries 3–6.
            VisualElement EingabefeldContainer2_2_a = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[3].eingabefeldContainerName);
            VisualElement ErgebnisContainer2_2_a = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[3].ergebnisContainerName);
            EingabefeldContainer2_2_a.style.justifyContent = Justify.FlexEnd;
            ErgebnisContainer2_2_a.style.justifyContent = Justify.FlexEnd;
            VisualElement EingabefeldContainer2_2_b = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[4].eingabefeldContainerName);
            VisualElement ErgebnisContainer2_2_b = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[4].ergebnisContainerName);
            EingabefeldContainer2_2_b.style.justifyContent = Justify.FlexEnd;
            ErgebnisContainer2_2_b.style.justifyContent = Justify.FlexEnd;
            VisualElement EingabefeldContainer2_2_c = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[5].eingabefeldContainerName);
            VisualElement ErgebnisContainer2_2_c = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[5].ergebnisContainerName);
            EingabefeldContainer2_2_c.style.justifyContent = Justify.FlexEnd;
            ErgebnisContainer2_2_c.style.justifyContent = Justify.FlexEnd;
            VisualElement EingabefeldContainer2_2_d = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[6].eingabefeldContainerName);
            VisualElement ErgebnisContainer2_2_d = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[6].ergebnisContainerName);
            EingabefeldContainer2_2_d.style.justifyContent = Justify.FlexEnd;
            ErgebnisContainer2_2_d.style.justifyContent = Justify.FlexEnd;
        }

    }
    

    //---1.2

    private void Aufgabe2_4_Laden(ClickEvent evt)
    {
        // Enters Aufgabe2_4 from Aufgabe2_3, moving layerId from 2 to 3 and using entries 7–10.
        AlleLayerAusblenden();
        

        string aufgabeIDSuchen = "Aufgabe_2_4";
        // Wrong answers on this page get the short message without the help hint.
        fehlerausgabeWennDuHilfeBenoetigst = false;
        
        AufgabeEingabefelderAufbauen(aufgabeIDSuchen);
        WurdenAlleAufgabenAufDerSeiteBeantwortetUndWeiterButtonAktivieren(aufgabeIDSuchen);
        
        layerId++;
        progressBar.highValue = visualElementsAufgabe2.Count;
        progressBar.value = layerId + 1;
        aufgabe2_4.style.display = DisplayStyle.Flex;
       
        
        // The four voltage results, from entries 7 to 10.
        root.Q<TextElement>("ErgebnisText_2_4_a").text = VelreniaHelpers.NummerRichtigAnzeigen(aufgabeBeleuchtungswandKlasses[7].ergebnisInFloat.ToString() +" V");
        root.Q<TextElement>("ErgebnisText_2_4_b").text = VelreniaHelpers.NummerRichtigAnzeigen(aufgabeBeleuchtungswandKlasses[8].ergebnisInFloat.ToString() +" V");
        root.Q<TextElement>("ErgebnisText_2_4_c").text = VelreniaHelpers.NummerRichtigAnzeigen(aufgabeBeleuchtungswandKlasses[9].ergebnisInFloat.ToString() +" V");
        root.Q<TextElement>("ErgebnisText_2_4_d").text = VelreniaHelpers.NummerRichtigAnzeigen(aufgabeBeleuchtungswandKlasses[10].ergebnisInFloat.ToString() +" V");
        //Fuer Arabisch Labels drehen
        if (PlayerPrefs.GetString("lang") == "ar")
        {
            VisualElement EingabefeldContainer2_4_a = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[7].eingabefeldContainerName);
            VisualElement ErgebnisContainer2_4_a = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[7].ergebnisContainerName);
            EingabefeldContainer2_4_a.style.justifyContent = Justify.FlexEnd;
            ErgebnisContainer2_4_a.style.justifyContent = Justify.FlexEnd;
            VisualElement EingabefeldContainer2_4_b = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[8].eingabefeldContainerName);
            VisualElement ErgebnisContainer2_4_b = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[8].ergebnisContainerName);
            EingabefeldContainer2_4_b.style.justifyContent = Justify.FlexEnd;
            ErgebnisContainer2_4_b.style.justifyContent = Justify.FlexEnd;
            VisualElement EingabefeldContainer2_4_c = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[9].eingabefeldContainerName);
            VisualElement ErgebnisContainer2_4_c = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[9].ergebnisContainerName);
            EingabefeldContainer2_4_c.style.justifyContent = Justify.FlexEnd;
            ErgebnisContainer2_4_c.style.justifyContent = Justify.FlexEnd;
            VisualElement EingabefeldContainer2_4_d = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[10].eingabefeldContainerName);
            VisualElement ErgebnisContainer2_4_d = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[10].ergebnisContainerName);
            EingabefeldContainer2_4_d.style.justifyContent = Justify.FlexEnd;
            ErgebnisContainer2_4_d.style.justifyContent = Justify.FlexEnd;
        }

    }

    //---1.3

    
    private void Aufgabe2_6_Laden(ClickEvent evt)
    {
        // Enters Aufgabe2_6 from Aufgabe2_5, moving layerId from 4 to 5; a single task from entry
        // 11 with its result in Ω.
        AlleLayerAusblenden();
        

        string aufgabeIDSuchen = "Aufgabe_2_6";
        // The short wrong-answer message is used here, even though this page has its own help
        // buttons.
        fehlerausgabeWennDuHilfeBenoetigst = false;
        
        AufgabeEingabefelderAufbauen(aufgabeIDSuchen);
        WurdenAlleAufgabenAufDerSeiteBeantwortetUndWeiterButtonAktivieren(aufgabeIDSuchen);
        
        layerId++;
        progressBar.highValue = visualElementsAufgabe2.Count;
        progressBar.value = layerId + 1;
        aufgabe2_6.style.display = DisplayStyle.Flex;
       
        
        root.Q<TextElement>("ErgebnisText_2_6_a").text = VelreniaHelpers.NummerRichtigAnzeigen(aufgabeBeleuchtungswandKlasses[11].ergebnisInFloat.ToString() +" Ω");
        //Fuer Arabisch Labels drehen
        if (PlayerPrefs.GetString("lang") == "ar")
        {
            // Arabic layout for entry 11's input and result rows.
            VisualElement EingabefeldContainer2_6_a = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[11].eingabefeldContainerName);
            VisualElement ErgebnisContainer2_6_a = root.Q<VisualElement>(aufgabeBeleuchtungswandKlasses[11].ergebnisContainerName);
            EingabefeldContainer2_6_a.style.justifyContent = Justify.FlexEnd;
            ErgebnisContainer2_6_a.style.justifyContent = Justify.FlexEnd;
        }
    }

    
    /// <summary>
    /// Shows the Aufgabe2_6 measurement help; the close handlers return to Aufgabe2_6 with layerId
    /// still 5.
    /// </summary>
    private void ButtonAufgabe2_6HilfeMessung(ClickEvent evt)
    {
        AlleLayerAusblenden();
        
        aufgabe2_6HilfeMessung.style.display = DisplayStyle.Flex;
    }
    
    private void ButtonAufgabe2_6HilfeMessungSchliessen(ClickEvent evt)
    {
       AlleLayerAusblenden();
        
        aufgabe2_6.style.display = DisplayStyle.Flex;
    }
    
    private void ButtonAufgabe2_6HilfeMessbedingungen(ClickEvent evt)
    {
        AlleLayerAusblenden();
        
        aufgabe2_6HilfeMessbedingungen.style.display = DisplayStyle.Flex;
    }
    
    private void ButtonAufgabe2_6HilfeMessbedingungenSchliessen(ClickEvent evt)
    {
        AlleLayerAusblenden();
        
        aufgabe2_6.style.display = DisplayStyle.Flex;
    }

    /// <summary>
    /// Ends exercise 2 by starting the timeline on GameManagerModuleExtended.
    /// </summary>
    private void ButtonAufgabe2_7Weiter(ClickEvent evt)
    {
        FindFirstObjectByType<GameManagerModuleExtended>().V_StartTimeline();
    }

    #endregion
   
    
    
    #region logik eingabefeld
    /// <summary>
    /// Registers one click handler on the document root. Clicks on descendants bubble up to it, and
    /// it acts only when the clicked element carries userData, which AufgabeEingabefelderAufbauen
    /// puts on each unanswered task's button.
    /// </summary>
    private void ActivateAufgabenClickListner()
    {
        root.RegisterCallback<ClickEvent>((evnt) =>
        {
            // target is the element that was actually clicked, not the root.
            var target = evnt.target as VisualElement;

            
            if (target.userData != null)
            {
                // Skips tasks that already have a result, so clicking again after a correct answer
                // does not replay the animation.
                if (mainCanvasManager.ResultSuchenByIndividualTypeId(target.userData.ToString()) == null)
                {
                    // Resolves the id against the array; an unknown id leaves every field
                    // untouched.
                    AufgabeBeleuchtungswandKlasse current = FindeAufgabeBeleuchtungswandKlasse(target.userData.ToString());
                    if (current != null)
                    {
                        // The entry's stored names locate its input row, result row and the page's
                        // error label.
                        VisualElement eingabefeldContainer = root.Q<VisualElement>(current.eingabefeldContainerName);
                        VisualElement ergebnisContainer = root.Q<VisualElement>(current.ergebnisContainerName);
                        Label FehlerLabel = root.Q<Label>(current.fehlerLabelName);
                    
                        // Reads the first TextField inside the task's input row.
                        string textFieldEingabe = eingabefeldContainer.Q<TextField>().value;
                        // Commas become points and surrounding spaces are dropped, so " 1,5 "
                        // becomes "1.5".
                        textFieldEingabe = textFieldEingabe.Replace(",", ".");
                        textFieldEingabe = textFieldEingabe.Trim();

                        // An empty field shows no message, but the Weiter state is still
                        // recomputed below.
                        if (textFieldEingabe != "")
                        {
                            try
                            {
                                // Sets the thread culture to en-US so float.Parse reads the point
                                // as the decimal separator; it is not reset afterwards, so later
                                // culture-dependent parsing and formatting on this thread also use
                                // en-US.
                                Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                                // Exact float equality: "1.5" and "1.50" both match a stored 1.5,
                                // while a rounded "1.49" does not.
                                if ((float.Parse(textFieldEingabe)) == current.ergebnisInFloat)
                                {
                                    // On a match the input row gives way to the result row, whose
                                    // text the *_Laden method has already set.
                                    FehlerLabel.style.display = DisplayStyle.None;
                                    eingabefeldContainer.style.display = DisplayStyle.None;
                                    ergebnisContainer.style.display = DisplayStyle.Flex;
                                
                                    //plusbox 
                                    AnimationAbspielenUndInDBSpeichern(current);
                                }
                                else
                                {
                                    //Fehlerlabel anzeigen.
                                    FehlerLabel.style.display = DisplayStyle.Flex;
                                    // The label is shown at once; its text is filled in when the
                                    // localized string arrives.
                                    if (fehlerausgabeWennDuHilfeBenoetigst)
                                    {
                                        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameBeleuchtungswand, "Das Ergebnis ist leider nicht korrekt. Wenn Du Hilfe benötigst, kannst Du die Buttons unten anklicken.").Completed += (result) =>
                                        {
                                            FehlerLabel.text = result.Result;   
                                        };
                                    }
                                    else
                                    {
                                        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameBeleuchtungswand, "Das Ergebnis ist leider nicht korrekt.").Completed += (result) =>
                                        {
                                            FehlerLabel.text = result.Result;   
                                        };
                                    }
                                
                                    //Unten scrollen
                                    scrollViewAufgaben.ScrollTo(aufgabe2_1);
                                }  
                            }
                            catch (System.FormatException e)
                            {
                                // Reached for input such as "abc" or "1.2.3" that float.Parse
                                // cannot read.
                                FehlerLabel.style.display = DisplayStyle.Flex;
                                LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameBeleuchtungswand, "Bitte keine Buchstaben eingeben.").Completed += (result) =>
                                {
                                    FehlerLabel.text = result.Result;   
                                };
                                //Unten scrollen
                                scrollViewAufgaben.ScrollTo(aufgabe2_1);
                            
                            }
                            catch (System.OverflowException e)
                            {
                            }    
                        }   
                    
                        // Recomputes Weiter for the page this task belongs to, whether the answer
                        // was right, wrong or empty.
                        WurdenAlleAufgabenAufDerSeiteBeantwortetUndWeiterButtonAktivieren(current.layerID);
                    }
                }
            }
           
            // Runs for every click reaching the root, matched or not.
            evnt.StopPropagation(); // Prevents the event from going up the hierarchy
        });

    }

    /// <summary>
    /// Shows the plus-box object, fills it with this task's id, name and marker, calls PlusClick
    /// and hides the object two seconds later. The uuid it receives is the same aufgabeID this
    /// class passes to ResultSuchenByIndividualTypeId.
    /// </summary>
    private void AnimationAbspielenUndInDBSpeichern(AufgabeBeleuchtungswandKlasse aufgabeBeleuchtungswandKlasse)
    {
        // Activated before its fields are set and PlusClick is called.
        plusTextBoxExtendedNurPlusMitAnimation.gameObject.SetActive(true);
        
        plusTextBoxExtendedNurPlusMitAnimation.firstTime = false;
        plusTextBoxExtendedNurPlusMitAnimation.uuid = aufgabeBeleuchtungswandKlasse.aufgabeID;
        plusTextBoxExtendedNurPlusMitAnimation.namePlusbox = "Beleuchtungswand-Aufgabe- " + aufgabeBeleuchtungswandKlasse.nameAufgabe;
        plusTextBoxExtendedNurPlusMitAnimation.marker = aufgabeBeleuchtungswandKlasse.marker;
        plusTextBoxExtendedNurPlusMitAnimation.PlusClick();

        // Name-based Invoke; each correct answer schedules its own hide.
        Invoke("PlusboxAniamtionDeaktivieren", 2f);

    }

    private void PlusboxAniamtionDeaktivieren()
    {
        plusTextBoxExtendedNurPlusMitAnimation.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Linear search by aufgabeID: the first match wins when ids repeat, and null means no entry
    /// has that id.
    /// </summary>
    private AufgabeBeleuchtungswandKlasse FindeAufgabeBeleuchtungswandKlasse(string aufgabeId)
    {
        foreach (AufgabeBeleuchtungswandKlasse current in aufgabeBeleuchtungswandKlasses)
        {
            if (current.aufgabeID == aufgabeId)
            {
                return current;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns true as soon as one character is a letter; an empty string yields false.
    /// </summary>
    private bool GibtEsBuchstabenInDerZeichenkette(string zeichenkette)
    {
        char[] zeichen = zeichenkette.ToCharArray();

        foreach (char item in zeichen)
        {
            if (char.IsLetter(item))
            {
                return true;
            }
        }

        return false;
    }

    #endregion
    
    /// <summary>
    /// Sets up every task whose layerID equals the key: answered tasks show their result row,
    /// unanswered ones show their input row and get the task id as userData on the first Button in
    /// that row. At least one entry must match, because the error label found through the first
    /// match is hidden at the end without a null check.
    /// </summary>
    private void AufgabeEingabefelderAufbauen(string aufgabeIDSuchen)
    {
        Label fehlerLabel = null;
        foreach (AufgabeBeleuchtungswandKlasse current in aufgabeBeleuchtungswandKlasses)
        {
            if (current.layerID == aufgabeIDSuchen)
            {
                // All tasks of a page share one error label, taken from the first matching entry.
                if (fehlerLabel == null)
                {
                    fehlerLabel = root.Q<Label>(current.fehlerLabelName);
                }
                
                VisualElement EingabefeldContainer = root.Q<VisualElement>(current.eingabefeldContainerName);
                VisualElement ErgebnisContainer = root.Q<VisualElement>(current.ergebnisContainerName);
                
                // A saved result means the task was answered on an earlier visit.
                if (mainCanvasManager.ResultSuchenByIndividualTypeId(current.aufgabeID) != null)
                {
                    //Ergebnis Box anzeigen, da es bereits ein Ergebnis gibt.
                    EingabefeldContainer.style.display = DisplayStyle.None;
                    ErgebnisContainer.style.display = DisplayStyle.Flex;
                }
                else
                {
                    //Eingabefelder auffüllen, da es noch kein Ergebnis gibt.
                    EingabefeldContainer.style.display = DisplayStyle.Flex;
                    
                    //UserData hinzufügen
                    Button buttonWeiter = EingabefeldContainer.Q<Button>();
                    // This userData is what the root click handler reads to know which task was
                    // submitted.
                    buttonWeiter.userData = current.aufgabeID;

                    ErgebnisContainer.style.display = DisplayStyle.None;
                }
            }
        }

        // Clears an error message left over from an earlier visit to the page.
        fehlerLabel.style.display = DisplayStyle.None;
    }

    /// <summary>
    /// Enables the page's Weiter button only when every matching task has a saved result. Example:
    /// on Aufgabe_2_2 with entries 3 and 4 answered and 5 not, it disables the button at entry 5
    /// and returns. The button comes from the first matching entry, so with no match BtnWeiter
    /// stays null and the final call throws.
    /// </summary>
    private void WurdenAlleAufgabenAufDerSeiteBeantwortetUndWeiterButtonAktivieren(string aufgabeIDSuchen)
    {
        VisualElement BtnWeiter = null;
        foreach (AufgabeBeleuchtungswandKlasse current in aufgabeBeleuchtungswandKlasses)
        {
            if (current.layerID == aufgabeIDSuchen)
            {
                if (BtnWeiter == null)
                {
                    // Tasks on one page are expected to name the same Weiter button; only the
                    // first entry's name is used.
                    BtnWeiter = root.Q<Button>(current.weiterButtonName);
                }
                
                
                if (mainCanvasManager.ResultSuchenByIndividualTypeId(current.aufgabeID) == null)
                {
                    // Returning early keeps the button disabled without checking the remaining
                    // tasks.
                    BtnWeiter.SetEnabled(false);
                    return;
                }
            }
        }
        
        // Reached only when no matching task lacked a result.
        BtnWeiter.SetEnabled(true);
    }
}
