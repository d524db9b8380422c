/*
 * Counts intro showings in PlayerPrefs. From the third showing on, the skip button appears 3 s
 * after enable and hides again 6 s later. Clicking it loads the scene "LoadDontDestroyObjects".
 */
using UnityEngine;
using UnityEngine.UIElements;

public class UIIntroUberspringen : MonoBehaviour
{

    UIDocument uIDocument;
    Button buttonUberspringen;

    void OnEnable()
    {
        // GetInt returns 0 for a missing key, so the first enable stores 1 and the third stores 3.
        PlayerPrefs.SetInt("IntroVideo", (PlayerPrefs.GetInt("IntroVideo") + 1));
       
        uIDocument = GetComponent<UIDocument>();
        var rootElement = uIDocument.rootVisualElement;
        // If no Button with this name exists, Q returns null and the next line throws.
        buttonUberspringen = rootElement.Q<Button>("UberspringenButton");
        buttonUberspringen.clicked += IntroButtonClick;

        ButtonAusblenden();

        if (PlayerPrefs.GetInt("IntroVideo") >= 3)
        {//3.mal zeigen
            Invoke("ButtonAnzeigen", 3);
        }
    }


    private void ButtonAnzeigen()
    {
        buttonUberspringen.style.display = DisplayStyle.Flex;
        Invoke("ButtonAusblenden", 6);
    }

    private void ButtonAusblenden()
    {
        buttonUberspringen.style.display = DisplayStyle.None;
    }


    void IntroButtonClick()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("LoadDontDestroyObjects");
    }

    void OnDisable()
    {
        // Unsubscribing stops a later enable from adding a second handler to the same button.
        buttonUberspringen.clicked -= IntroButtonClick;
    }
}
