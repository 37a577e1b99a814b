using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the floor's rooms. Only the enemies of the room the player is in are awake.
/// </summary>
public class RoomController : MonoBehaviour
{
    public static RoomController instance;
    public Room startRoom;
    public List<Room> rooms = new List<Room>();
    private List<Room> visitedRooms = new List<Room>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void OnPlayerEnterRoom(Room room)
    {
        CameraController.instance.currRoom = room;

        // A room spawns its enemies the first time it is entered.
        if (!visitedRooms.Contains(room))
        {
            visitedRooms.Add(room);
            RoomSpawner spawner = room.GetComponent<RoomSpawner>();
            if (spawner != null)
            {
                spawner.InitialiseEnemySpawning();
            }
        }

        foreach (Room other in rooms)
        {
            foreach (EnemyController enemy in other.GetComponentsInChildren<EnemyController>())
            {
                enemy.notInRoom = other != room;
            }
        }
    }
}
