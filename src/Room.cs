using UnityEngine;

/// <summary>
/// A room of the floor at grid cell (X, Y). Walking into its trigger makes it the current room.
/// </summary>
public class Room : MonoBehaviour
{
    public int X;
    public int Y;
    [SerializeField] private GameObject[] doors;

    public void CloseDoors()
    {
        foreach (GameObject door in doors)
        {
            door.SetActive(true);
        }

        AudioManager audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();
        audioManager.PlaySFX(audioManager.closeDoor);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            RoomController.instance.OnPlayerEnterRoom(this);
        }
    }
}
