/*
 * Answer button that reports each click to the scene's QuizManager and toggles its own highlight
 * between blue when unselected and orange when selected. The manager can later recolour it through
 * the public methods to show right, wrong or missed answers. Every colour change sets all three
 * images together.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickAnswerButton : MonoBehaviour
{
	[Header("Farben für die Anzeige")]
	public Color colorBlau;
	public Color colorOrange;
	public Color colorGruen;
	public Color colorRot;
	public Color colorWeiss;

	[Header("Background und BorderImage")]
	public Image borderImage;
	public Image backgoundImageWeiss;
	public Image backgoundImage;

	/// <summary>
	/// 0 sends clicks to ActionYesNo and 1 to ActionMultipleChoice; any other value only toggles
	/// the colours.
	/// </summary>
	public int buttonType;

	QuizManager quizManager;
	Button button;
	public AnswerData answerData;
	public bool buttonSelected;

    void Awake()
	{
		buttonSelected = false;

		button = GetComponent<Button>();
		button.onClick.AddListener(OnClick);
		answerData = GetComponent<AnswerData>();
		quizManager = FindObjectOfType<QuizManager>();

		backgoundImage.color = colorBlau;
		borderImage.color = colorBlau;
		backgoundImageWeiss.color = colorBlau;

	}

	void OnClick()
	{

		// The manager is called before the toggle below, so during that call buttonSelected still
		// holds the state from before this click.
		if (buttonType == 0)
			quizManager.ActionYesNo(this.gameObject);
		else if (buttonType == 1)
			quizManager.ActionMultipleChoice(this.gameObject);

		if (buttonSelected)
		{            
			DisableButton();
        }
		else
        {
			backgoundImage.color = colorOrange;
			borderImage.color = colorOrange;
			backgoundImageWeiss.color = colorOrange;
			buttonSelected = true;
		}                
		
    }

	//Setzt den Button auf den ursprungsstatus zurück
	public void DisableButton()
	{
		backgoundImage.color = colorBlau;
		borderImage.color = colorBlau;
		backgoundImageWeiss.color = colorBlau;

		buttonSelected = false;
	}

	//Färbt den Button mit der Farbe Rot
	public void WrongButton()
	{
		backgoundImage.color = colorRot;
		borderImage.color = colorRot;
		backgoundImageWeiss.color = colorRot;
	}

	//Färbt den Button mit der Farbe Gruen
	public void CorrectButton()
	{
		backgoundImage.color = colorGruen;
		borderImage.color = colorGruen;
		backgoundImageWeiss.color = colorGruen;

	}

	//Färbt den Button Richtig wenn bei Falscher Antwort trotzdem richtige Antworten da sind
	public void WaereRichtigButton()
	{
		// Blue fill with a green border and a white inner image, unlike the solid green of
		// CorrectButton.
		backgoundImage.color = colorBlau;
		borderImage.color = colorGruen;
		backgoundImageWeiss.color = colorWeiss;

	}
}
