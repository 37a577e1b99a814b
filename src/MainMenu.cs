/*
 * Runs the main menu. It shows the best floor saved by GameController, frees the cursor that the
 * game scene locks, and switches between the main and settings panels, playing a click for each
 * button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class MainMenu : MonoBehaviour
{
    private AudioManager audioManager;
    private Canvas canvas;
    [SerializeField] private GameObject main;
    [SerializeField] private GameObject settings;
    [SerializeField] private TextMeshProUGUI scoreText;
    public int highestScore;

    void Start()
    {
        // Reads 0 when no score has been saved.
        highestScore = PlayerPrefs.GetInt("HighestScore");
        scoreText.text = "Last Floor Reached: " + highestScore.ToString();

        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        main.SetActive(true);
        settings.SetActive(false);

        audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();
        audioManager.PlayMusic(audioManager.backgroundMenu);
    }

    public void PlayGame() 
    {
        // The scene loads asynchronously, so the click on the next line still plays in this frame.
        SceneManager.LoadSceneAsync("BasementMain");
        audioManager.PlaySFX(audioManager.click);
    }

    public void ShowSettings() 
    {
        main.SetActive(false);
        settings.SetActive(true);

        audioManager.PlaySFX(audioManager.click);
    }

    public void HideSettings()
    {
        main.SetActive(true);
        settings.SetActive(false);

        audioManager.PlaySFX(audioManager.click);
    }

    public void CloseGame() 
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();

        audioManager.PlaySFX(audioManager.click);
    }
}
