/*
 * Runs a UI Toolkit side navigation. A plus button shows or hides a bottom bar, and the control
 * buttons pass start, stop and steering clicks to K6L2Manager. An eye button opens a main popup
 * whose entries either toggle visibility or open one of three sub-popups. OnEnable must run first,
 * because it caches root, both managers and every queried element the other methods use. Each
 * popup is rebuilt from templates every time it opens and reads current state from K6L2Manager,
 * and each entry's button carries a NavigationK6Marker in userData. One click callback per popup
 * container reads that marker, flips the eye icon from the state before the toggle, and then tells
 * K6L2Manager to change it.
 */
using UnityEngine;
using UnityEngine.UIElements;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public class K6SideNavigationManager: MonoBehaviour
{
    [Header("UI Document")]
    public UIDocument uIDocument;

    [Header("Bilder Auge")]
    public Sprite imageAugeAktiv;
    public Sprite imageAugeInaktiv;
    [Header("VisualElements mit Auge")]
    public VisualTreeAsset veMarkerMitAuge;
    [Header("VisualElements ohne Auge")]
    public VisualTreeAsset veMarkerOhneAuge;

    /// <summary>
    /// namenMain and titelMain are parallel arrays. Entry i gets element name namenMain[i] and
    /// localization key titelMain[i], so titelMain needs at least as many items as namenMain. The
    /// entry's position also becomes its marker id, which the main click handler maps to fixed
    /// actions 0 to 4.
    /// </summary>
    [Header("Main Namen VE")]
    public string[] namenMain;
    [Header("Main Namen Titel")]
    public string[] titelMain;

    /// <summary>
    /// In each sub-popup, entry 0 is the toggle-all entry and entry i (from 1 up) shows
    /// fahrwerkDynamikNav[i - 1]. The nav array therefore needs at least namenFahrdynamik.Length -
    /// 1 items. These names become element names that ButtonAugeAktivByName looks up across the
    /// whole tree, so if a name repeats, the first match in tree order is the one changed.
    /// </summary>
    [Header("Fahrdynamik Namen VE")]
    public string[] namenFahrdynamik;
    [Header("Fahrdynamik Namen Titel")]
    public string[] titelFahrdynamik;

    [Header("Fahrverhalten Namen VE")]
    public string[] namenFahrverhalten;
    [Header("Fahrverhalten Namen Titel")]
    public string[] titelFahrverhalten;

    /// <summary>
    /// Besides naming popup entries, this array is indexed directly by the public Radstellungen
    /// methods at the end of the class. An id there counts popup entries, including entry 0.
    /// </summary>
    [Header("Radstellungen Namen VE")]
    public string[] namenRadstellungen;
    [Header("Radstellungen Namen Titel")]
    public string[] titelRadstellungen;

    /// <summary>
    /// Popup containers are shown and hidden only through style.display. They stay in the tree
    /// while their ScrollView contents are cleared and rebuilt.
    /// </summary>
    private VisualElement veAugePopup;
    private VisualElement veFahrdynamikPopup;
    private VisualElement veFahrverhaltenPopup;
    private VisualElement veRadstellungenPopup;

    private Button augeButton;
    private Button startButton;
    private Button lenkenLinksButton;
    private Button lenkenRechtsButton;
    private Button stopButton;

    /// <summary>
    /// Popups are rebuilt on every opening, so these flags keep the toggle-all state of entry 0
    /// between openings. The click handlers write them, and CreatePopupFahrdynamik and
    /// CreatePopupFahrverhalten read the first two.
    /// </summary>
    private bool fahrdynamikAlleAktiviert;
    private bool fahrverhaltenAlleAktiviert;
    private bool radstellungenAlleAktiviert;
    private Button plusButton;
    /// <summary>
    /// True while the bottom navigation bar is visible. PlusButtonClick flips it, and
    /// PlusButtonUntermenuAusblenden resets it to false.
    /// </summary>
    private bool plusButtonAusklappContainer = false;
    private VisualElement mainUntenNavigation;
    private VisualElement root;
    private K6L2Manager k6L2Manager;
    private LanguageManager languageManager;

    /// <summary>
    /// The order matters: root is needed by every query, EventsDefinieren fills the fields that
    /// AllePopupsSchliessen dereferences, and the listeners are registered last on the now-known
    /// root.
    /// </summary>
    void OnEnable()
    {
        root = uIDocument.rootVisualElement;
        k6L2Manager = FindFirstObjectByType<K6L2Manager>();
        languageManager = FindFirstObjectByType<LanguageManager>();

        EventsDefinieren();
        AllePopupsSchliessen();

        // Callbacks go on the popup containers rather than on the entries. Entries are cleared and
        // recreated on each opening, but the containers persist, so one registration serves every
        // rebuild.
        ActivateMarkerMainListner();
        ActivateMarkerFahrdynamikListner();
        ActivateMarkerFahrverhaltenListner();
        ActivateMarkerRadstellungenListner();
    }

    /// <summary>
    /// Queries every fixed element by name, subscribes the button handlers, and sets the starting
    /// state. In that state the bottom bar is hidden and only the start button is enabled, while
    /// stop and both steering buttons stay disabled until other code enables them.
    /// </summary>
    private void EventsDefinieren()
    {
        veAugePopup = root.Q("AugePopupMain");
        veFahrdynamikPopup = root.Q("AugePopupFahrdynamik");
        veFahrverhaltenPopup = root.Q("AugePopupFahrverhalten");
        veRadstellungenPopup = root.Q("AugePopupRadstellungen");
        mainUntenNavigation = root.Q("MainUntenNavigation");

        augeButton = root.Q<Button>("AugeButton");
        startButton = root.Q<Button>("StartButton");
        lenkenLinksButton = root.Q<Button>("LinksButton");
        lenkenRechtsButton = root.Q<Button>("RechtsButton");
        stopButton = root.Q<Button>("StopButton");
        plusButton = root.Q<Button>("PlusButton");

        augeButton.clicked += AugeButtonClick;
        startButton.clicked += StartButtonClick;
        lenkenLinksButton.clicked += LinksButtonClick;
        lenkenRechtsButton.clicked += RechtsButtonClick;
        stopButton.clicked += StopButtonClick;
        plusButton.clicked += PlusButtonClick;

        // Hiding the bar here matches plusButtonAusklappContainer starting at false, so the first
        // plus click opens it.
        mainUntenNavigation.style.visibility = Visibility.Hidden;
        startButton.SetEnabled(true);
        stopButton.SetEnabled(false);
        lenkenLinksButton.SetEnabled(false);
        lenkenRechtsButton.SetEnabled(false);
    }

    /// <summary>
    /// Removes exactly the handlers that EventsDefinieren added. Since OnEnable subscribes again,
    /// this keeps a disable/enable cycle from doubling each click.
    /// </summary>
    private void OnDisable()
    {
        augeButton.clicked -= AugeButtonClick;
        startButton.clicked -= StartButtonClick;
        lenkenLinksButton.clicked -= LinksButtonClick;
        lenkenRechtsButton.clicked -= RechtsButtonClick;
        stopButton.clicked -= StopButtonClick;
        plusButton.clicked -= PlusButtonClick;
    }

    /// <summary>
    /// Public and guarded on root, so calls made before the first OnEnable return without touching
    /// the still-unassigned popup fields.
    /// </summary>
    public void AllePopupsSchliessen()
    {
        if (root == null) return;

        veAugePopup.style.display = DisplayStyle.None;
        veFahrdynamikPopup.style.display = DisplayStyle.None;
        veFahrverhaltenPopup.style.display = DisplayStyle.None;
        veRadstellungenPopup.style.display = DisplayStyle.None;
    }

    /// <summary>
    /// Leaves the main popup open and only hides the three sub-popups. Each main entry click uses
    /// this before showing its own sub-popup, so at most one sub-popup is visible.
    /// </summary>
    private void AlleUntermenuPopupsSchliessen()
    {
        veFahrdynamikPopup.style.display = DisplayStyle.None;
        veFahrverhaltenPopup.style.display = DisplayStyle.None;
        veRadstellungenPopup.style.display = DisplayStyle.None;
    }

    /// <summary>
    /// Toggles the bottom bar. On open the plus icon is rotated to 0 degrees, and on close it
    /// returns to 45 degrees and all popups are closed.
    /// </summary>
    private void PlusButtonClick()
    {
        // These two manager objects are hidden on every press, whether the bar is opening or
        // closing.
        k6L2Manager.untergrundUnterkategorieGo.SetActive(false);
        k6L2Manager.espWarningPopup.SetActive(false);

        if (!plusButtonAusklappContainer)
        {
            mainUntenNavigation.style.visibility = Visibility.Visible;
            plusButtonAusklappContainer = true;
            plusButton.style.rotate = new Rotate(new Angle(0, AngleUnit.Degree));
            return;
        }

        // Closing branch. It matches PlusButtonUntermenuAusblenden step for step.
        mainUntenNavigation.style.visibility = Visibility.Hidden;
        plusButtonAusklappContainer = false;
        AllePopupsSchliessen();
        plusButton.style.rotate = new Rotate(new Angle(45, AngleUnit.Degree));
    }

    /// <summary>
    /// Public way to force the closed state regardless of the current value of
    /// plusButtonAusklappContainer.
    /// </summary>
    public void PlusButtonUntermenuAusblenden()
    {
        mainUntenNavigation.style.visibility = Visibility.Hidden;
        plusButtonAusklappContainer = false;
        AllePopupsSchliessen();
        plusButton.style.rotate = new Rotate(new Angle(45, AngleUnit.Degree));
    }

    /// <summary>
    /// OnEnable sets the inline display to None, so the first click takes the open branch. The
    /// popup is rebuilt before it is shown so its eye icons reflect the manager's current state.
    /// </summary>
    private void AugeButtonClick()
    {
        if (veAugePopup.style.display == DisplayStyle.None)
        {
            CreatePopupMain();
            veAugePopup.style.display = DisplayStyle.Flex;
        }
        else
        {
            // Closing from the eye button also hides any open sub-popup, not just the main popup.
            AllePopupsSchliessen();
        }
    }

    /// <summary>
    /// Each control button forwards to K6L2Manager and then closes every popup. The same pattern is
    /// used for stop and both steering buttons.
    /// </summary>
    private void StartButtonClick()
    {
        k6L2Manager.StartClick();
        AllePopupsSchliessen();
    }

    /// <summary>
    /// The null check covers calls before OnEnable has queried the button. SetEnabled runs only
    /// when the requested value differs from enabledSelf. The same pattern is repeated for the
    /// other three buttons.
    /// </summary>
    public void StartButtonAktivierenDeaktivieren(bool aktivieren)
    {
        if (startButton != null && startButton.enabledSelf != aktivieren)
        {
            startButton.SetEnabled(aktivieren);
        }
    }
    

    private void LinksButtonClick()
    {
        k6L2Manager.LenkradLinksClick();
        AllePopupsSchliessen();
    }

    public void LinkButtonAktivierenDeaktivieren(bool aktivieren)
    {
        if (lenkenLinksButton != null && lenkenLinksButton.enabledSelf != aktivieren)
        {
            lenkenLinksButton.SetEnabled(aktivieren);
        }
    }

    private void RechtsButtonClick()
    {
        k6L2Manager.LenkradRechtsClick();
        AllePopupsSchliessen();
    }

    public void RechtsButtonAktivierenDeaktivieren(bool aktivieren)
    {
        if (lenkenRechtsButton != null && lenkenRechtsButton.enabledSelf != aktivieren)
        {
            lenkenRechtsButton.SetEnabled(aktivieren);
        }
    }

    private void StopButtonClick()
    {
        k6L2Manager.StopClick();
        AllePopupsSchliessen();
    }

    public void StopButtonAktivierenDeaktivieren(bool aktivieren)
    {
        if (stopButton != null && stopButton.enabledSelf != aktivieren)
        {
            stopButton.SetEnabled(aktivieren);
        }
    }

    // Popup Main
    private void CreatePopupMain()
    {  
        // Clear drops the entries from the previous opening, so the list is rebuilt from scratch
        // each time.
        ScrollView scrollView = root.Q<ScrollView>("ScrollViewMain");
        scrollView.ScrollGeschwindigkeitSetzen();
        scrollView.Clear();

        // Templates are loaded by path from Resources on each build. The eye template must contain
        // an element named Button and one named Auge.
        VisualTreeAsset veTemplateMitAuge = Resources.Load<VisualTreeAsset>("ui-templates/NavigationMarkerMitAuge");
        VisualTreeAsset veTemplateOhneAuge = Resources.Load<VisualTreeAsset>("ui-templates/NavigationMarkerOhneAuge");

        int index = 0;
        foreach (string name in namenMain)
        {
            VisualElement veInstance;
            Button button;

            // Only the first two main entries get the eye template. The remaining positions become
            // plain entries that open sub-popups.
            if (index < 2)
            {
                veInstance = veTemplateMitAuge.Instantiate();
                button = veInstance.Q<Button>("Button");

                if (index == 0)
                {
                    // Entry 0 reads slot 0 and entry 1 reads slot 2 of augeUntermenuEinzelnAktiv.
                    // These are the same slots that KarosserieClick and FahrwerkinfoClick toggle.
                    if (k6L2Manager.augeUntermenuEinzelnAktiv[0])
                    {
                        ButtonAugeAktivByButton(button);
                    }
                    else
                    {
                        ButtonAugeInAktivByButton(button);
                    }
                }
                if (index == 1)
                {
                    if (k6L2Manager.augeUntermenuEinzelnAktiv[2])
                    {
                        ButtonAugeAktivByButton(button);
                    }
                    else
                    {
                        ButtonAugeInAktivByButton(button);
                    }
                }
            }
            else
            {
                // Entries from index 2 on use the template without an eye, so no icon is set for
                // them.
                veInstance = veTemplateOhneAuge.Instantiate();
                button = veInstance.Q<Button>("Button");
            }

            // Text setzen
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, titelMain[index])
                    .Completed += (result) =>
                    {
                        // The localized text arrives asynchronously and may land after the popup
                        // is already visible. Each loop iteration declares its own button
                        // variable, so every callback writes to its own entry.
                        button.text = result.Result;
                    };

            // The element name is what ButtonAugeAktivByName later uses to find this entry again
            // from root.
            veInstance.name = name;
            // The marker id is the entry's position in namenMain. The container click handler
            // dispatches on it, for example position 3 leads to FahrverhaltenClick.
            NavigationK6Marker navigationK6Marker = new NavigationK6Marker();
            navigationK6Marker.id = index;
            navigationK6Marker.name = name;
            navigationK6Marker.aktiv = true;
            button.userData = navigationK6Marker;

            scrollView.Add(veInstance);
            index += 1;
        }

        // Text alignment is applied after all entries are added, and only if the UIDocument's
        // GameObject has an AlignUITexts component.
        AlignUITexts alignUITexts = uIDocument.gameObject.GetComponent<AlignUITexts>();
        if (alignUITexts)
        {
            alignUITexts.SetTextAlignment();
        }
    }

    // Popup Fahrdynamik
    private void CreatePopupFahrdynamik()
    {  
        // Rebuilt on every opening, like the main popup. Here every entry uses the eye template.
        ScrollView scrollView = root.Q<ScrollView>("ScrollViewFahrdynamik");
        scrollView.ScrollGeschwindigkeitSetzen();
        scrollView.Clear();

        K6ButtonNavigation[] buttonLightAssistContainer = k6L2Manager.fahrwerkDynamikNav;

        VisualTreeAsset veTemplateMitAuge = Resources.Load<VisualTreeAsset>("ui-templates/NavigationMarkerMitAuge");
        int index = 0;
        foreach(string name in namenFahrdynamik)
        {
            VisualElement veInstance = veTemplateMitAuge.Instantiate();
            veInstance.name = name;
            Button button = veInstance.Q<Button>("Button");
            // Text setzen
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, titelFahrdynamik[index])
                    .Completed += (result) =>
                    {
                        button.text = result.Result;
                    };

            NavigationK6Marker navigationK6Marker = new NavigationK6Marker();
            navigationK6Marker.id = index;
            navigationK6Marker.name = name;
            navigationK6Marker.aktiv = true;
            button.userData = navigationK6Marker;

            // Entry 0 has no nav item of its own. Its icon comes from fahrdynamikAlleAktiviert,
            // which the click handler keeps in step.
            if (index == 0 ) 
            {
                if (fahrdynamikAlleAktiviert)
                {
                    ButtonAugeAktivByButton(button);
                }
                else
                {
                    ButtonAugeInAktivByButton(button);
                }
            }
            else
            {
                // Positions shift by one. For example, with four names, entries 1, 2 and 3 read
                // fahrwerkDynamikNav[0], [1] and [2].
                if (buttonLightAssistContainer[index - 1].itemActiveDeactive.aktiv)
                {
                    ButtonAugeAktivByButton(button);
                }
                else
                {
                    ButtonAugeInAktivByButton(button);
                }
            }

            scrollView.Add(veInstance);
            index += 1;
        }

        AlignUITexts alignUITexts = uIDocument.gameObject.GetComponent<AlignUITexts>();
        if (alignUITexts)
        {
            alignUITexts.SetTextAlignment();
        }
    }

    // Popup Fahrverhalten
    private void CreatePopupFahrverhalten()
    {  
        ScrollView scrollView = root.Q<ScrollView>("ScrollViewFahrverhalten");
        scrollView.ScrollGeschwindigkeitSetzen();
        scrollView.Clear();

        // Same build as Fahrdynamik, but driven by fahrverhaltenNav, namenFahrverhalten and
        // fahrverhaltenAlleAktiviert.
        K6ButtonNavigation[] buttonAssistWikingCarContainer = k6L2Manager.fahrverhaltenNav;

        VisualTreeAsset veTemplateMitAuge = Resources.Load<VisualTreeAsset>("ui-templates/NavigationMarkerMitAuge");
        int index = 0;
        foreach(string name in namenFahrverhalten)
        {
            VisualElement veInstance = veTemplateMitAuge.Instantiate();
            veInstance.name = name;
            Button button = veInstance.Q<Button>("Button");

            // Text setzen
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, titelFahrverhalten[index])
                    .Completed += (result) =>
                    {
                        button.text = result.Result;
                    };

            NavigationK6Marker navigationK6Marker = new NavigationK6Marker();
            navigationK6Marker.id = index;
            navigationK6Marker.name = name;
            navigationK6Marker.aktiv = true;
            button.userData = navigationK6Marker;

            if (index == 0 ) 
            {
                if (fahrverhaltenAlleAktiviert)
                {
                    ButtonAugeAktivByButton(button);
                }
                else
                {
                    ButtonAugeInAktivByButton(button);
                }
            }
            else
            {
                // As before, entry i shows the state of fahrverhaltenNav[i - 1].
                if (buttonAssistWikingCarContainer[index - 1].itemActiveDeactive.aktiv)
                {
                    ButtonAugeAktivByButton(button);
                }
                else
                {
                    ButtonAugeInAktivByButton(button);
                }
            }

            scrollView.Add(veInstance);
            index += 1;
        }

        AlignUITexts alignUITexts = uIDocument.gameObject.GetComponent<AlignUITexts>();
        if (alignUITexts)
        {
            alignUITexts.SetTextAlignment();
        }
    }
    
    // Popup Radstellungen
    private void CreatePopupRadstellungen()
    {  
        ScrollView scrollView = root.Q<ScrollView>("ScrollViewRadstellungen");
        scrollView.ScrollGeschwindigkeitSetzen();
        scrollView.Clear();

        // Like the other sub-popups, but each entry's enabled state is also set from the manager's
        // clickability check.
        K6ButtonNavigation[] buttonLowGripContainer = k6L2Manager.radstellungenNav;

        VisualTreeAsset veTemplateMitAuge = Resources.Load<VisualTreeAsset>("ui-templates/NavigationMarkerMitAuge");
        int index = 0;
        foreach(string name in namenRadstellungen)
        {
            VisualElement veInstance = veTemplateMitAuge.Instantiate();
            veInstance.name = name;

            Button button = veInstance.Q<Button>("Button");

            // Text setzen
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, titelRadstellungen[index])
                    .Completed += (result) =>
                    {
                        button.text = result.Result;
                    };

            NavigationK6Marker navigationK6Marker = new NavigationK6Marker();
            navigationK6Marker.id = index;
            navigationK6Marker.name = name;
            navigationK6Marker.aktiv = true;
            button.userData = navigationK6Marker;

            if (index == 0) 
            {
                // Unlike the other two popups, entry 0 reads its eye state from
                // k6L2Manager.radstellungenAlleNav rather than from a local flag.
                if (k6L2Manager.radstellungenAlleNav.aktiv)
                {
                    ButtonAugeAktivByButton(button);
                }
                else
                {
                    ButtonAugeInAktivByButton(button);
                }

                // A non-clickable entry is disabled here, and the container handler also checks
                // IstButtonKlickbar before acting.
                if (k6L2Manager.radstellungenAlleNav.IstButtonKlickbar())
                {
                    button.SetEnabled(true);
                }
                else
                {
                    button.SetEnabled(false);
                }
            }
            else
            {
                if (buttonLowGripContainer[index - 1].itemActiveDeactive.aktiv)
                {
                    ButtonAugeAktivByButton(button);
                }
                else
                {
                    ButtonAugeInAktivByButton(button);
                }

                // Individual entries take both the eye state and the enabled state from
                // radstellungenNav[index - 1].
                if (buttonLowGripContainer[index - 1].itemActiveDeactive.IstButtonKlickbar())
                {
                    button.SetEnabled(true);
                }
                else
                {
                    button.SetEnabled(false);
                }
            }
            
            scrollView.Add(veInstance);
            index += 1;
        }

        AlignUITexts alignUITexts = uIDocument.gameObject.GetComponent<AlignUITexts>();
        if (alignUITexts)
        {
            alignUITexts.SetTextAlignment();
        }
    }   

    // Main Popup Navigation
    private void ActivateMarkerMainListner()
    {
        // The event target is the innermost element that was clicked. Only the entry Buttons were
        // given userData, so clicks on other parts of the popup do nothing.
        root.Q("AugePopupMain").RegisterCallback<ClickEvent>(evnt => 
        { 
            VisualElement ve = evnt.target as VisualElement;
            if (ve.userData != null)
            {
                NavigationK6Marker markerData = ve.userData as NavigationK6Marker;
                // Positions 0 and 1 toggle visibility directly, and 2 to 4 open a sub-popup.
                // Markers with any other id are ignored.
                if (markerData.id == 0)
                {
                    KarosserieClick(markerData);
                }
                else if (markerData.id == 1)
                {
                    FahrwerkinfoClick(markerData);
                }
                else if (markerData.id == 2)
                {
                    FahrdynamikClick(); 
                }
                else if (markerData.id == 3)
                {
                    FahrverhaltenClick();
                }
                else if (markerData.id == 4)
                {
                    RadstellungenClick();
                }            
            }
            // Propagation stops for every click inside the popup, matched or not, so no parent
            // element receives it.
            evnt.StopPropagation();
        }, TrickleDown.NoTrickleDown); 
    }

    /// <summary>
    /// The icon is set from the state before the toggle. For example, if slot 0 is false, the icon
    /// becomes active and only then does the manager flip the slot. Reversing the order would show
    /// the old state.
    /// </summary>
    private void KarosserieClick(NavigationK6Marker markerData)
    {
        AlleUntermenuPopupsSchliessen();

        if (!k6L2Manager.augeUntermenuEinzelnAktiv[0])
        {
            ButtonAugeAktivByName(markerData.name);
        }
        else
        {
            ButtonAugeInAktivByName(markerData.name);
        }

        k6L2Manager.AugeAktivierenDeaktivieren(0);
    }

    /// <summary>
    /// Same as KarosserieClick, but for slot 2, which entry 1 displays.
    /// </summary>
    private void FahrwerkinfoClick(NavigationK6Marker markerData)
    {
        AlleUntermenuPopupsSchliessen();

        if (!k6L2Manager.augeUntermenuEinzelnAktiv[2])
        {
            ButtonAugeAktivByName(markerData.name);
        }
        else
        {
            ButtonAugeInAktivByName(markerData.name);
        }

        k6L2Manager.AugeAktivierenDeaktivieren(2);
    }

    /// <summary>
    /// Other sub-popups are hidden first. The Fahrdynamik popup is then rebuilt so it reflects the
    /// current manager state, and shown.
    /// </summary>
    private void FahrdynamikClick()
    {
        AlleUntermenuPopupsSchliessen(); 
        CreatePopupFahrdynamik();
        veFahrdynamikPopup.style.display = DisplayStyle.Flex;
    }

    private void FahrverhaltenClick()
    {
        AlleUntermenuPopupsSchliessen();
        CreatePopupFahrverhalten();
        veFahrverhaltenPopup.style.display = DisplayStyle.Flex;
    }

    private void RadstellungenClick()
    {
        AlleUntermenuPopupsSchliessen();
        CreatePopupRadstellungen();
        veRadstellungenPopup.style.display = DisplayStyle.Flex;
    }

    // Navigation Fahrdynamik
    private void ActivateMarkerFahrdynamikListner()
    {
        // The same dispatch scheme as the main popup, but for Fahrdynamik entries and
        // fahrwerkDynamikNav.
        root.Q("AugePopupFahrdynamik").RegisterCallback<ClickEvent>(evnt => 
        { 
            VisualElement ve = evnt.target as VisualElement;
            if (ve.userData != null)
            {
                NavigationK6Marker markerData = ve.userData as NavigationK6Marker;

                K6ButtonNavigation[] buttonLightAssistContainer = k6L2Manager.fahrwerkDynamikNav;
                // Converts an entry position to a nav index, so entry 2 becomes nav index 1. For
                // entry 0 the result is -1, which is used only in the individual branch.
                int id = markerData.id - 1;
                
                if (markerData.id == 0)
                {
                    // Alle aus/einschalten
                    if (!buttonLightAssistContainer[0].itemActiveDeactive.aktiv)
                    {
                        // The toggle-all decision follows nav item 0, not
                        // fahrdynamikAlleAktiviert. If that item is off, every Auge element in the
                        // popup, entry 0 included, is shown as active.
                        ButtonsAugeAktivInaktivByName("AugePopupFahrdynamik", true);
                        fahrdynamikAlleAktiviert = true;
                    }
                    else
                    {
                        ButtonsAugeAktivInaktivByName("AugePopupFahrdynamik", false);
                        fahrdynamikAlleAktiviert = false;
                    }

                    // The manager is called after the icons are changed, so the check above sees
                    // the state from before the toggle.
                    k6L2Manager.FahrwerkdynamikAlleAktivierenDeaktivierenKlick();
                }
                else
                {
                    // Einzelnen aus/einschalten
                    if (!buttonLightAssistContainer[id].itemActiveDeactive.aktiv)
                    {
                        // Individual entry: the icon is set from the state before the toggle, and
                        // then FahrwerkdynamikKlick flips nav item id.
                        ButtonAugeAktivByName(markerData.name);
                    }
                    else
                    {
                        ButtonAugeInAktivByName(markerData.name);
                    }

                    k6L2Manager.FahrwerkdynamikKlick(id);
                }
            }
            evnt.StopPropagation();
        }, TrickleDown.NoTrickleDown); 
    }
    
    // Navigation Fahrverhalten
    private void ActivateMarkerFahrverhaltenListner()
    {
        // Mirrors the Fahrdynamik handler, with fahrverhaltenNav and fahrverhaltenAlleAktiviert.
        root.Q("AugePopupFahrverhalten").RegisterCallback<ClickEvent>(evnt => 
        { 
            VisualElement ve = evnt.target as VisualElement;
            if (ve.userData != null)
            {
                NavigationK6Marker markerData = ve.userData as NavigationK6Marker;

                K6ButtonNavigation[] buttonAssistWikingCarContainer = k6L2Manager.fahrverhaltenNav;
                // Entry position minus one gives the fahrverhaltenNav index. For example, entry 1
                // maps to item 0.
                int id = markerData.id - 1;
                
                if (markerData.id == 0)
                {
                    // Alle aus/einschalten
                    if (!buttonAssistWikingCarContainer[0].itemActiveDeactive.aktiv)
                    {
                        ButtonsAugeAktivInaktivByName("AugePopupFahrverhalten", true);
                        fahrverhaltenAlleAktiviert = true;
                    }
                    else
                    {
                        ButtonsAugeAktivInaktivByName("AugePopupFahrverhalten", false);
                        fahrverhaltenAlleAktiviert = false;
                    }

                    k6L2Manager.FahrverhaltenAlleAktivierenDeaktivierenKlick();
                }
                else
                {
                    // Einzelnen aus/einschalten
                    if (!buttonAssistWikingCarContainer[id].itemActiveDeactive.aktiv)
                    {
                        ButtonAugeAktivByName(markerData.name);
                    }
                    else
                    {
                        ButtonAugeInAktivByName(markerData.name);
                    }

                    // Called after the icon change, so the icon still reflects the state before
                    // the manager toggles it.
                    k6L2Manager.FahrverhaltenKlick(id);
                }
            }
            evnt.StopPropagation();
        }, TrickleDown.NoTrickleDown); 
    }

    // Navigation Radstellungen
    private void ActivateMarkerRadstellungenListner()
    {
        // Like the other sub-popup handlers, but every change is gated by IstButtonKlickbar.
        root.Q("AugePopupRadstellungen").RegisterCallback<ClickEvent>(evnt => 
        { 
            VisualElement ve = evnt.target as VisualElement;
            if (ve.userData != null)
            {
                NavigationK6Marker markerData = ve.userData as NavigationK6Marker;

                K6ButtonNavigation[] buttonLowGripContainer = k6L2Manager.radstellungenNav;
                int id = markerData.id - 1;

                if (markerData.id == 0)
                {
                    // Alle aus/einschalten
                    if (buttonLowGripContainer[0].itemActiveDeactive.IstButtonKlickbar())
                    {
                        // If nav item 0 is not clickable, the click is swallowed with no icon
                        // change and no manager call.
                        if (!buttonLowGripContainer[0].itemActiveDeactive.aktiv)
                        {
                            ButtonsAugeAktivInaktivByName("AugePopupRadstellungen", true);
                            radstellungenAlleAktiviert = true;
                        }
                        else
                        {
                            ButtonsAugeAktivInaktivByName("AugePopupRadstellungen", false);
                            radstellungenAlleAktiviert = false;
                        }

                        k6L2Manager.RadstellungenAlleAktivierenDeaktivierenKlick();
                    }
                }
                else
                {
                    // Individual entries are gated the same way, on the clickability of
                    // radstellungenNav[id].
                    if (buttonLowGripContainer[id].itemActiveDeactive.IstButtonKlickbar())
                    {
                        // Einzelnen aus/einschalten
                        if (!buttonLowGripContainer[id].itemActiveDeactive.aktiv)
                        {
                            ButtonAugeAktivByName(markerData.name);
                        }
                        else
                        {
                            ButtonAugeInAktivByName(markerData.name);
                        }

                        // The manager toggle runs only when the entry was clickable, and only
                        // after its icon was set from the prior state.
                        k6L2Manager.RadstellungenKlick(id);
                    }
                }
            }
            evnt.StopPropagation();
        }, TrickleDown.NoTrickleDown); 
    }

    // Bild Button mit Auge in das Aktive-Auge-Bild ändern (mit Button Objekt)
    private void ButtonAugeAktivByButton(Button button)
    {
        // The search starts from the button's parent, so it covers the whole template instance. On
        // an entry without an eye nothing is found and nothing changes.
        VisualElement container = button.parent.Q("Auge");
        if (container != null)
        {
            container.style.backgroundImage = new StyleBackground(imageAugeAktiv);
        }
    }

    // Bild Button mit Auge in das Inaktive-Auge-Bild ändern (mit Button Objekt)
    private void ButtonAugeInAktivByButton(Button button)
    {
        VisualElement container = button.parent.Q("Auge");
        if (container != null)
        {
            container.style.backgroundImage = new StyleBackground(imageAugeInaktiv);
        }
    }

    // Bild Button mit Auge in das Aktive-Auge-Bild ändern (mit Button Name)
    private void ButtonAugeAktivByName(string buttonContainerName)
    {
        // Searches from root for the element named after the entry, then for its Auge descendant.
        // This only finds entries of popups that are currently built.
        VisualElement buttonContainer = root.Q(buttonContainerName);
        VisualElement container = buttonContainer.Q("Auge");
        if (container != null)
        {
            container.style.backgroundImage = new StyleBackground(imageAugeAktiv);
        }
    }

    // Bild Button mit Auge in das Inaktive-Auge-Bild ändern (mit Button Name)
    private void ButtonAugeInAktivByName(string buttonContainerName)
    {
        VisualElement buttonContainer = root.Q(buttonContainerName);
        VisualElement container = buttonContainer.Q("Auge");
        if (container != null)
        {
            container.style.backgroundImage = new StyleBackground(imageAugeInaktiv);
        }
    }

    // Alle Buttons eines Popups in das Aktive-/ bzw Inaktive-Auge-Bild ändern
    private void ButtonsAugeAktivInaktivByName(string popupName, bool aktivieren)
    {
        VisualElement buttonContainer = root.Q(popupName);
        // Finds every descendant named Auge in the popup, including the toggle-all entry, and
        // applies the same image to all of them.
        UQueryBuilder<VisualElement> eyes = buttonContainer.Query<VisualElement>(name: "Auge");
        eyes.ForEach(element => 
        { 
            if (aktivieren)
            {
                element.style.backgroundImage = new StyleBackground(imageAugeAktiv);
            }
            else
            {
                element.style.backgroundImage = new StyleBackground(imageAugeInaktiv);
            }
        });
    }

    // Button enable
    private void ButtonEnabled(Button button)
    {
        button.SetEnabled(true);
    }

    // Button disabled
    private void ButtonDisabled(Button button)
    {
        button.SetEnabled(false);
    } 

    /// <summary>
    /// Here id indexes namenRadstellungen directly, so it is a popup entry position where 0 is the
    /// toggle-all entry. This is not the nav index the click handler uses after subtracting one.
    /// </summary>
    public void RadstellungenButtonOhneAugeAktivierenDeaktivieren(int id, bool aktivieren)
    {
        if (root == null) return;

        string buttonContainerName = namenRadstellungen[id];
        ButtonEnabledDisabledByName(buttonContainerName, aktivieren); 
    }

    /// <summary>
    /// Changes only the eye image, leaving the entry's enabled state as it is.
    /// </summary>
    public void RadstellungenButtonNurAugeAktivierenDeaktivieren(int id, bool aktivieren)
    {
        if (root == null) return;

        string buttonContainerName = namenRadstellungen[id];

        if (aktivieren)
        {
            ButtonAugeAktivByName(buttonContainerName);
        }
        else
        {
            ButtonAugeInAktivByName(buttonContainerName);
        }
    }

    /// <summary>
    /// Sets both the enabled state and the eye image of one entry to the same value.
    /// </summary>
    public void RadstellungenButtonMitAugeAktivierenDeaktivieren(int id, bool aktivieren)
    {
        if (root == null) return;

        string buttonContainerName = namenRadstellungen[id];
        ButtonEnabledDisabledByName(buttonContainerName, aktivieren); 

        if (aktivieren)
        {
            ButtonAugeAktivByName(buttonContainerName);
        }
        else
        {
            ButtonAugeInAktivByName(buttonContainerName); 
        }
    }

    /// <summary>
    /// Finds the entry by name from root and then its child named Button. If no Button child is
    /// found, nothing is changed.
    /// </summary>
    public void ButtonEnabledDisabledByName(string buttonContainerName, bool aktivieren)
    {
        if (root == null) return;

        VisualElement buttonContainer = root.Q(buttonContainerName);
        Button button = buttonContainer.Q<Button>("Button");

        if (button != null)
        {
            button.SetEnabled(aktivieren);
        }
    }
}
