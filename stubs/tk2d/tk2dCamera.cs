// Stand-in for the 2D Toolkit (tk2d) plug-in: the camera and an anchor that moves with it.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
}

public class tk2dCameraAnchor : MonoBehaviour
{
    Transform cam;
    Vector3 offset;

    public void SetCamera(tk2dCamera camera)
    {
        cam = camera.transform;
        offset = transform.position - cam.position;
    }

    void Update()
    {
        if (cam != null)
        {
            transform.position = cam.position + offset;
        }
    }
}
