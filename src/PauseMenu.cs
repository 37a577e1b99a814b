/*
 * Pauses the game on Escape by setting Time.timeScale to 0, freeing the cursor and showing the
 * pause panel, and resumes by undoing each of those. GameIsPaused is static, so other scripts can
 * check it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    public static bool GameIsPaused = false;

    public GameObject pauseMenuUI;
    [SerializeField] private GameObject resumeMenu;
    [SerializeField] private GameObject settingsMenu;

    private AudioManager audioManager;

    void Start()
    {
        audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();
        // Time.timeScale and the static flag both survive scene loads, so the scene always starts
        // unpaused with the cursor locked.
        Resume();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GameIsPaused)
            {
                Resume();
            } else
            {
                Pause();
            }
        }
    }

    public void Resume() 
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        pauseMenuUI.SetActive(false);
        Time.timeScale = 1f;
        
        GameIsPaused = false;
    }

    public void Pause() 
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        pauseMenuUI.SetActive(true);
        // Pausing always opens on the resume panel, even if settings were open when it was last
        // closed.
        resumeMenu.SetActive(true);
        settingsMenu.SetActive(false);
        Time.timeScale = 0f;
        
        GameIsPaused = true;
    }

    public void Settings() 
    {
        resumeMenu.SetActive(false);
        settingsMenu.SetActive(true);

        audioManager.PlaySFX(audioManager.click);
    }

    public void HideSettings()
    {
        resumeMenu.SetActive(true);
        settingsMenu.SetActive(false);

        audioManager.PlaySFX(audioManager.click);
    }

    public void Quit()
    {
        // Saves the best floor before leaving, as EndGame does.
        GameController.SaveHighestScore();
        SceneManager.LoadSceneAsync("MainMenu");
    }
}
