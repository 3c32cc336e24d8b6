/*
 * Attaches this object's tk2dCameraAnchor to the tk2dCamera on the object tagged MainCamera.
 */
using UnityEngine;

public class AnchorController : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        tk2dCamera cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<tk2dCamera>();
        GetComponent<tk2dCameraAnchor>().SetCamera(cam);
    }
}
