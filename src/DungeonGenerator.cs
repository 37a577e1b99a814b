using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a floor: the start room at cell (0, 0), then rooms on free neighbouring cells found by a
/// random walk, every room prefab at least once and the boss room last.
/// </summary>
public class DungeonGenerator : MonoBehaviour
{
    [SerializeField] private Room startRoom;
    [SerializeField] private Room[] roomPrefabs;
    [SerializeField] private Room bossRoom;
    [SerializeField] private int roomCount = 5;
    [SerializeField] private Vector2 roomSize = new Vector2(20, 12);

    private RoomController roomController;

    void Start()
    {
        roomController = GetComponent<RoomController>();
        roomController.startRoom = PlaceRoom(startRoom, 0, 0);
        GenerateFloor();
    }

    /// <summary>
    /// Removes every room but the start room and builds a new floor around it.
    /// </summary>
    public void ClearDungeon()
    {
        foreach (Room room in roomController.rooms)
        {
            if (room != roomController.startRoom)
            {
                Destroy(room.gameObject);
            }
        }
        roomController.rooms.RemoveAll(room => room != roomController.startRoom);
        GenerateFloor();
    }

    private void GenerateFloor()
    {
        List<Room> floor = new List<Room>(roomPrefabs);
        while (floor.Count < roomCount)
        {
            floor.Add(roomPrefabs[Random.Range(0, roomPrefabs.Length)]);
        }
        floor.Add(bossRoom);

        int x = 0;
        int y = 0;
        foreach (Room prefab in floor)
        {
            // Walks on through the rooms already placed until it steps onto a free cell.
            while (roomController.rooms.Exists(room => room.X == x && room.Y == y))
            {
                int direction = Random.Range(0, 4);
                x += direction == 0 ? 1 : direction == 1 ? -1 : 0;
                y += direction == 2 ? 1 : direction == 3 ? -1 : 0;
            }
            PlaceRoom(prefab, x, y);
        }

        Crossfade.instance.StartFloor();
    }

    private Room PlaceRoom(Room prefab, int x, int y)
    {
        Room room = Instantiate(prefab, new Vector3(x * roomSize.x, y * roomSize.y, 0), Quaternion.identity);
        room.X = x;
        room.Y = y;
        roomController.rooms.Add(room);
        return room;
    }
}
