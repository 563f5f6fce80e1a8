/*
 * Loads the scene named by menuSceneName when ReturnToMenu is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReturnToMenuButton : MonoBehaviour
{
    [SerializeField] private string menuSceneName = "Menu";

    public void ReturnToMenu()
    {
        SceneManager.LoadScene(menuSceneName);
    }
}
