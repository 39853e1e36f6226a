using UnityEngine;

public class scr_camera : MonoBehaviour
{
    public float rotate_amount;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Adds a sine term to the current yaw every frame. realtimeSinceStartup keeps it moving
        // even when timeScale is 0.
        transform.rotation = Quaternion.Euler(transform.eulerAngles.x, Mathf.Sin(Time.realtimeSinceStartup) * rotate_amount + transform.eulerAngles.y, transform.eulerAngles.z);
    }
}
