/*
 * Moves an enemy along its platform and drops it off. SetActive places it on the given side at
 * range, facing inward, and Move turns on or off the walk that Update carries out each frame. Fall
 * works once per activation: it disables the collider, then sinks the enemy 6 units a second for
 * about a second before hiding it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Walks to and fro on its platform while the player stands there; knocked off, it falls away.
/// </summary>
public class Enemy : MonoBehaviour
{
    public Collider2D collider2D;
    public float speed = 0.5f;
    public float range = 0.7f;

    private bool isActive;
    private bool moving;
    private float direction = -1;

    public bool IsActive()
    {
        return isActive;
    }

    public void SetActive(bool value, Direction side)
    {
        isActive = value;
        moving = false;
        collider2D.enabled = value;
        gameObject.SetActive(value);
        // With side Right and range 0.7, it starts at x 0.7 and walks toward -x.
        transform.localPosition = new Vector3((int)side * range, 0.4f, 0);
        direction = -(int)side;
    }

    public void Move(bool value)
    {
        moving = value;
    }

    public void Fall()
    {
        if (isActive)
        {
            isActive = false;
            moving = false;
            collider2D.enabled = false;
            StartCoroutine(Falling());
        }
    }

    IEnumerator Falling()
    {
        for (float t = 0; t < 1; t += Time.deltaTime)
        {
            transform.localPosition = transform.localPosition + new Vector3(0, -6 * Time.deltaTime, 0);
            yield return null;
        }
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (moving)
        {
            float x = transform.localPosition.x + direction * speed * Time.deltaTime;
            // The direction flips once |x| reaches range, but the step that reached it is still
            // applied.
            if (Mathf.Abs(x) >= range)
            {
                direction = -direction;
            }
            transform.localPosition = new Vector3(x, transform.localPosition.y, 0);
        }
    }
}
