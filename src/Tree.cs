/*
 * Sways a transform back and forth around the z axis each time Run is called.
 */
using UnityEngine;

public class Tree : MonoBehaviour
{
    public float frequency;
    public float distance;

    private float z;
    private Vector3 temp;
    private Transform t;

    void Start()
    {
        // Run uses this cached transform, so it must not be called before Start.
        t = transform;
    }

    public void Run()
    {
        z += Time.deltaTime * frequency;

        // The angle is sin(z) times distance in degrees, swinging between -distance and +distance;
        // frequency sets how fast z advances.
        temp.z = Mathf.Sin(z) * distance;

        t.localRotation = Quaternion.Euler(temp);
    }

}
