/*
 * Plain data holder for one placed good's transform, bounds, id and type.
 */
using UnityEngine;

public class GoodData
{
    public Vector3 position;
    public Vector3 angle;
    public Vector3 scale;
    public Vector3 size;
    public Vector3 center;
    public string goodID;
    public string goodType;
}
