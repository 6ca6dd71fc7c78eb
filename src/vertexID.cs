/*
 * Stores a mesh vertex index, position, turn angles and scale.
 */
using UnityEngine;

public class vertexID 
{
    public int id = -1;
    public Vector3 vertex;
    public float angleDiff = 0.0f;
    public float angleOffset = 0.0f;
    public float scaleOffset = 1;
}
