/*
 * A serializable camera preset holding a name, position, orthographic size, and movement bounds
 * stored as (min, max).
 */
using UnityEngine;

[System.Serializable]
public class CameraClass
{
    [SerializeField]
    public string cameraName;

    [SerializeField]
    public Vector3 cameraPos;

    [SerializeField]
    public float cameraScale;

    [SerializeField]
    public Vector2 cameraMoveBoundaryX;

    [SerializeField]
    public Vector2 cameraMoveBoundaryY;
}
