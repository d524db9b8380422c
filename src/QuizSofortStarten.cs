using UnityEngine;

/// <summary>
/// Starts the quiz for quizMarkerId each time this object is enabled.
/// </summary>
public class QuizSofortStarten : MonoBehaviour
{
    [Header("Marker ID für das Quiz")]
    public int quizMarkerId;

    private QuizManager quizManager;

    private void Awake()
    {
        // Automatisch den QuizManager suchen
        quizManager = FindFirstObjectByType<QuizManager>();
    }

    private void OnEnable()
    {
        kQuizStarten();
    }

    private void kQuizStarten()
    {
        // A marker id of zero or below, or no QuizManager in the scene, starts nothing.
        if (quizMarkerId > 0 && quizManager)
        {
            // Übergibt die Marker-ID direkt an den QuizManager, startet das Quiz sofort
            // Quiz Frage-Id 100 -> bedeutet, dass alle Quiz-Fragen benutzt und gemischt werden
            quizManager.GetQuistionsBySingleMarker(quizMarkerId, 100);
        }
    }
}
