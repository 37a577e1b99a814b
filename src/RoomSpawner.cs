/*
 * Spawns each configured enemy type into the room at random free points from its GridController.
 * InitialiseEnemySpawning must run after Start has found that grid.
 */
using UnityEngine;

public class RoomSpawner : MonoBehaviour
{

    public GridController tiles;

    [System.Serializable]
    public struct RandomSpawner
    {
        public string name;
        public SpawnerData spawnerData;
    }

    public RandomSpawner[] spawnerData;

    // Start is called before the first frame update
    void Start()
    {
        tiles = GetComponentInChildren<GridController>();
    }

    public void InitialiseEnemySpawning()
    {
        foreach(RandomSpawner spawner in spawnerData)
        {
            SpawnEnemies(spawner);// Spawn this type of enemies
        }
    }
    
    void SpawnEnemies(RandomSpawner data)
    {
        // The int overload of Random.Range excludes its upper bound, so the +1 makes maxSpawn
        // reachable: min 2 and max 4 give 2, 3 or 4.
        int spawnCount = Random.Range(data.spawnerData.minSpawn, data.spawnerData.maxSpawn+1);

        for (int i = 0; i < spawnCount; i++)
        {
            int point = Random.Range(0, tiles.availablePoints.Count);
            Instantiate(data.spawnerData.itemToSpawn, tiles.availablePoints[point], Quaternion.identity, transform);
            // Removing the used point keeps spawns from sharing a tile.
            tiles.availablePoints.RemoveAt(point);
        }
    }
}
