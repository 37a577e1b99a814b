/*
 * Plays game audio through two sources: effects go out as overlapping one-shots, while music
 * replaces the current clip and loops.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [Header("-------- Audio Source --------")]
    [SerializeField] AudioSource musicSource;
    [SerializeField] AudioSource SFXSource;

    [Header("-------- Audio Clip --------")]
    public AudioClip backgroundMenu;
    public AudioClip backgroundGame;
    public AudioClip click;
    public AudioClip slash;
    public AudioClip dash;
    public AudioClip openDoor;
    public AudioClip closeDoor;
    public AudioClip slimeDeath;
    public AudioClip criticHit;
    public AudioClip mushroomDeath;


    void Start()
    {
        
    }

    public void PlaySFX(AudioClip clip)
    {
        SFXSource.PlayOneShot(clip);
    }
    public void PlayMusic(AudioClip clip)
    {
        // Play then starts the newly assigned clip from its beginning, replacing the previous
        // track.
        musicSource.clip = clip;
        musicSource.loop = true;
        
        musicSource.Play();
    }
}
