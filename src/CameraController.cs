using UnityEngine;

/// <summary>
/// The main camera glides to the room the player is in.
/// </summary>
public class CameraController : MonoBehaviour
{
    public static CameraController instance;
    public Room currRoom;
    [SerializeField] private float moveSpeedWhenRoomChange = 30f;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Update()
    {
        if (currRoom != null)
        {
            // The camera stays at z -10, in front of the 2D scene.
            Vector3 target = new Vector3(currRoom.transform.position.x, currRoom.transform.position.y, -10);
            transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime * moveSpeedWhenRoomChange);
        }
    }
}
