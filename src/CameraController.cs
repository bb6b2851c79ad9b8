/*
 * Sets the camera's orthographic size to scale times sizePerScale, so scale 2 gives 20.
 */
using UnityEngine;

public class CameraController : Singleton<CameraController>
{
    [SerializeField] private Camera cam;
    [SerializeField] private float sizePerScale = 10;

    public void SetOrthoSizeCamera(float scale)
    {
        cam.orthographicSize = scale * sizePerScale;
    }
}
