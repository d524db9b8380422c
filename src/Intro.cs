/*
 * Button handler that replaces all open scenes with LoadDontDestroyObjects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Intro : MonoBehaviour
{
    public void LoadMainScene()
    {
        SceneManager.LoadScene("LoadDontDestroyObjects", LoadSceneMode.Single);
    }
}
