/*
 * Keeps this object at the target's position plus a fixed offset, ignoring rotation.
 */
using UnityEngine;

public class Follow : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;
    void Start()
    {

    }
    void Update()
    {
        transform.position = target.position + offset;
    }
}
