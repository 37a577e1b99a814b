using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The spawn points of its room: a grid of columns x rows around the room's centre. RoomSpawner takes
/// and removes them.
/// </summary>
public class GridController : MonoBehaviour
{
    [SerializeField] private int columns = 6;
    [SerializeField] private int rows = 4;
    [SerializeField] private float spacing = 1.5f;
    public List<Vector2> availablePoints = new List<Vector2>();

    // Filled in Awake, so the points are there before the room is first entered.
    void Awake()
    {
        for (int x = 0; x < columns; x++)
        {
            for (int y = 0; y < rows; y++)
            {
                availablePoints.Add(new Vector2(transform.position.x + (x - (columns - 1) / 2f) * spacing,
                                                transform.position.y + (y - (rows - 1) / 2f) * spacing));
            }
        }
    }
}
