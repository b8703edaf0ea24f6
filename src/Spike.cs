/*
 * A hazard with its own active flag, placed on the left or right of its parent when shown.
 */
using UnityEngine;

public class Spike : MonoBehaviour
{
    public Collider2D collider2D;
    /// <summary>
    /// IsActive reports this flag, not the GameObject's state.
    /// </summary>
    private bool isActive;
    private static Vector3[] spikePosition = new Vector3[] {
        new Vector3(-0.7f, 0.3f, 0),
        new Vector3(0.7f, 0.3f, 0),
    };


    public bool IsActive()
    {
        return isActive;
    }

    public void SetActive(bool value)
    {        
        isActive = value;
        collider2D.enabled = value;
        gameObject.SetActive(value);
    }

    public void SetActive(bool value, Direction direction)
    {
        SetActive(value);

        if (value)
        {
            collider2D.enabled = true;

            // Right uses index 1, which is (0.7, 0.3), and Left uses index 0, which is (-0.7,
            // 0.3). Any other direction keeps the current position.
            if(direction == Direction.Right)
            {
                transform.localPosition = spikePosition[1];
            }
            else if(direction == Direction.Left)
            {
                transform.localPosition = spikePosition[0];
            }
        }
    }



}
