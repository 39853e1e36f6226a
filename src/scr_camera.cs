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
        // Turns the yaw at a sine of rotate_amount degrees per second. Real time keeps it moving
        // even when timeScale is 0.
        transform.rotation = Quaternion.Euler(transform.eulerAngles.x, Mathf.Sin(Time.realtimeSinceStartup) * rotate_amount * Time.unscaledDeltaTime + transform.eulerAngles.y, transform.eulerAngles.z);
    }
}
