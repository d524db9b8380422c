using TMPro;
using UnityEngine;

public class TextTest : MonoBehaviour
{
    private TMP_TextInfo m_TextInfo;

    // Reference to the Text Mesh Pro component on the object.
    [SerializeField]
    private TMP_Text m_TextComponent;


    void Start()
    {

        // Get a reference to the text component.
        if (m_TextComponent == null)
        {
            m_TextComponent = GetComponent<TMP_Text>();

            // Without a TMP_Text, FindWord is never scheduled.
            if (m_TextComponent == null)
                return;
        }
        m_TextInfo = m_TextComponent.textInfo;

        // Delayed one second so TextMeshPro has generated the text info; before that wordCount can
        // still be zero.
        Invoke("FindWord", 1f);
    }

    private void FindWord()
    {
        Debug.Log("Wörter: " + m_TextInfo.wordCount);

        // Iterate through each word in the array.
        for (int index = 0; index < m_TextInfo.wordCount; index++)
        {
            TMP_WordInfo wordInfo = m_TextInfo.wordInfo[index];

            Debug.Log("Wort: " + wordInfo.GetWord());
        }
    }
}
