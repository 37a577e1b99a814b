/*
 * Drives the main menu, the settings panel and the pause menu through scripted clicks and keys
 * given to Run. It then checks the returned text together with GameController statics,
 * PlayerPrefs, Cursor and Time. Steps are chained, such as play, Escape, quit, so each check sees
 * the state the whole sequence leaves.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MenuShowsBestFloorFreesCursorAndPlaysMusic()
    {
        PlayerPrefs.SetInt("HighestScore", 3);
        PlayerPrefs.Save();
        // Play resets the floor number to 0, yet the menu still shows the stored 3 after quitting
        // from pause.
        string output = Run("click play", "key Escape", "click quit", "show");
        Assert.Contains("Score: Last Floor Reached: 3", output);
        Assert.Contains("music: backgroundMenu", output);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }

    [Fact]
    public void PlayResetsStatsLocksCursorAndFadesInFloorOne()
    {
        GameController.floorNumber = 4;
        GameController.Health = 1;
        string output = Run("click play", "show");
        Assert.Equal(0, GameController.floorNumber);
        Assert.Equal(8, GameController.Health);
        Assert.Contains("music: backgroundGame", output);
        // The banner reads Floor 1 while floorNumber is 0; a later Run after one second no longer
        // shows it.
        Assert.Contains("Floor: Floor 1", output);
        Assert.Contains("cursor: hidden, Locked", output);
        Assert.Equal(7, RoomController.instance.rooms.Count);
        Assert.DoesNotContain("Floor: Floor 1", Run("wait 1", "show"));
    }

    [Fact]
    public void SettingsOpenAndCloseFromMenuAndPause()
    {
        Run("click settings");
        Assert.NotNull(Object.FindObjectOfType<SettingsScript>());
        Assert.Contains("Controls: Move", Run("click controls", "show"));
        Assert.DoesNotContain("Controls: Move", Run("click audio", "show"));
        Run("click back");
        Assert.Null(Object.FindObjectOfType<SettingsScript>());

        Run("click play", "key Escape", "click settings");
        Assert.NotNull(Object.FindObjectOfType<SettingsScript>());
        Run("click back");
        Assert.Null(Object.FindObjectOfType<SettingsScript>());
        Run("click settings", "click close");
        Assert.Null(Object.FindObjectOfType<SettingsScript>());
    }

    [Fact]
    public void SlidersSetTheMixerInDecibelsAndANewPanelReadsThemBack()
    {
        // The expected decibels match 20·log10 of the slider value: 0.1 gives -20 and 1 gives 0.
        Assert.Contains("volume: sfx -20 dB, music 0 dB", Run("click settings", "slider sfx 0.1", "slider music 1", "show"));
        Run("click back", "click play", "key Escape", "click settings");
        // Slider 0 is sfx and slider 1 is music; a new panel opened from pause must read back the
        // earlier values.
        Assert.Equal(0.1f, All<Slider>()[0].value, 3);
        Assert.Equal(1f, All<Slider>()[1].value, 3);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Run("click quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void EscapePausesAndResumesAndQuitSavesTheBestFloor()
    {
        Run("click play", "key Escape");
        // A time scale of 0 freezes play while paused, and a second Escape restores 1 and hides
        // the cursor.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Cursor.visible);
        Run("key Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Cursor.visible);
        GameController.floorNumber = 2;
        Assert.Contains("scene: MainMenu", Run("key Escape", "click quit"));
        Assert.Equal(2, PlayerPrefs.GetInt("HighestScore"));
    }
}
