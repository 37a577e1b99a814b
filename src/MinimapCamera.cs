using UnityEngine;

public class MinimapCamera : MonoBehaviour
{
    private Transform m_Camera;
    private float m_movSpeed = 2.0f;
    private Vector3 m_position;

    // Start is called before the first frame update
    void Start()
    {
        m_Camera = GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (CameraController.instance.currRoom != null) 
        {
            // Room grid coordinates are scaled by 0.32 onto the x/z plane at height 5. For
            // example, room (2,1) maps to (0.64, 5, 0.32).
            m_position = new Vector3(CameraController.instance.currRoom.X * 0.32f, 5f, CameraController.instance.currRoom.Y * 0.32f);
            // Glides at 2 units/s instead of snapping to the new room.
            m_Camera.position = Vector3.MoveTowards(m_Camera.position, m_position, Time.deltaTime * m_movSpeed);
        }
    }
}
