/*
 * Switches a shield pickup's object and collider together, and rolls whether one appears.
 */
using System;
using UnityEngine;

public class Shield : MonoBehaviour
{
    public Collider2D collider2D;

    public static bool IsAvailable(int probability)
    {
        // Range(0, 100) returns 0 to 99, so the chance is probability + 1 percent: 0 still gives
        // 1%, and 99 or more always succeeds.
        if (UnityEngine.Random.Range(0, 100) <= probability)
        {
            return true;
        }

        return false;
    }

    public void SetActive(bool b)
    {
        gameObject.SetActive(b);
        collider2D.enabled = b;
    }
}
