using UnityEngine;

/// <summary>
/// Shows one result panel at a time. The panels' buttons are wired in the scene.
/// </summary>
public class ResultUI : MonoBehaviour
{
    [SerializeField] private GameObject winPanel;
    [SerializeField] private GameObject losePanel;
    [SerializeField] private GameObject gameCompletePanel;

    public void ShowWin()
    {
        Show(winPanel);
    }

    public void ShowLose()
    {
        Show(losePanel);
    }

    public void ShowGameComplete()
    {
        Show(gameCompletePanel);
    }

    public void Hide()
    {
        Show(null);
    }

    private void Show(GameObject panel)
    {
        winPanel.SetActive(winPanel == panel);
        losePanel.SetActive(losePanel == panel);
        gameCompletePanel.SetActive(gameCompletePanel == panel);
    }
}
