/*
 * Moves each layer vertically by the target's height times that layer's rate, measured from the
 * height the layer had at Awake.
 */
using UnityEngine;

/// <summary>
/// Each layer rises with the target at its own rate.
/// </summary>
public class Parallaxer : MonoBehaviour
{
    public Transform[] layers;
    public float[] rates;

    private Transform target;
    private float[] startY;

    void Awake()
    {
        startY = new float[layers.Length];
        for (int i = 0; i < layers.Length; i++)
        {
            startY[i] = layers[i].localPosition.y;
        }
    }

    public void ResetTarget(Transform target)
    {
        this.target = target;
    }

    /// <summary>
    /// Example: a layer that started at y 1 with rate 0.2 sits at 3 when the target is at y 10; x
    /// is kept and z is forced to 0. ResetTarget must run before the first frame, and rates needs
    /// an entry for each layer.
    /// </summary>
    void LateUpdate()
    {
        for (int i = 0; i < layers.Length; i++)
        {
            layers[i].localPosition = new Vector3(layers[i].localPosition.x, startY[i] + target.position.y * rates[i], 0);
        }
    }
}
