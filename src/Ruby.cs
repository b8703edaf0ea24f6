/*
 * Controls a collectible that stays at a fixed local spot until it is made dynamic so it can fall,
 * and that hides itself when it touches layer 11.
 */
using UnityEngine;

public class Ruby : MonoBehaviour
{
    public Rigidbody2D rb;

    public static Vector3 rubyInitialPosition = new Vector3(0, 0.45f, 0);

    public void SetActive(bool value)
    {
        // Position and kinematic state are reset before every show or hide, so a reused ruby
        // starts back in place.
        ResetRuby();
        this.gameObject.SetActive(value);
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    public void ResetRuby()
    {
        transform.localPosition = rubyInitialPosition;
        rb.isKinematic = true;
    }

    public void FallDown()
    {
        rb.isKinematic = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == 11)
        {
            SetActive(false);
        }
    }

    public static bool IsRubyTime()
    {
        // Range(0, 2) returns 0 or 1, so this is true half the time.
        if (Random.Range(0, 2) == 1)
        {
            return true;
        }

        return false;
    }
}
