/*
 * Switches the spring object on or off and offers two random rolls for whether one appears.
 */
using UnityEngine;

public class Spring : MonoBehaviour
{
    public Collider2D collider2d;

    public void SetActive(bool value)
    {   
        // The collider is switched on with every call, undoing the switch-off that Player applies
        // on landing.
        collider2d.enabled = true;
        gameObject.SetActive(value);
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    public static bool IsSpringTime()
    {
        // 20 of the 100 possible values are multiples of 5, so this is true 20% of the time.
        if (Random.Range(0, 100) % 5 == 0)
        {
            return true;
        }

        return false;
    }

    public static bool IsAvailable(int probability)
    {
        // Values run 0 to 99, so the chance is probability + 1 percent.
        if (UnityEngine.Random.Range(0, 100) <= probability)
        {
            return true;
        }

        return false;
    }

}
