/*
 * Acts as a trapdoor to the next floor. Once Open swaps in the opened sprite, the player touching
 * it increments the floor number, clears the current dungeon, and moves the player and camera back
 * to the start room.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class TransitionController : MonoBehaviour
{
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] private Sprite openedTrapdoor;

    private bool isOpened;
    public void Open()
    {
        isOpened = true;
        spriteRenderer.sprite = openedTrapdoor;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Touching the closed trapdoor does nothing, since isOpened is set only by Open.
        if (collision.tag == "Player" && isOpened)
        {
            GameController.floorNumber++;
            RoomController.instance.GetComponent<DungeonGenerator>().ClearDungeon();
            ResetPlayerPosition();
        }
    }

    public void ResetPlayerPosition()
    {
        GameController.player.transform.position = Vector3.zero; // Jugador a (0,0,0)
        // The camera keeps z at -10 so it stays in front of the 2D scene.
        CameraController.instance.transform.position = new Vector3(0, 0, -10); // Cámara reposicionada

        if (RoomController.instance != null)
        {
            Room startRoom = RoomController.instance.startRoom;
            RoomController.instance.OnPlayerEnterRoom(startRoom); // Método para activar habitación al entrar
        }
    }
}
