/*
 * Wing pickup and ride visual. While rotate is on, the left and right parts flap in mirror image,
 * and IsAvailable rolls whether a wing appears.
 */
using UnityEngine;

public class Wing : MonoBehaviour
{
    public Collider2D collider2D;

    public float frequency;
    public float distance;

    public Transform leftT;
    public Transform rightT;

    public SpriteRenderer leftSprite;
    public SpriteRenderer rightSprite;

    private float z;

    public bool rotate;

    private Vector3 temp;

    private void Update()
    {
        if (rotate)
        {
            // z keeps growing and is never reset, so the flap carries on from its last phase each
            // time it is shown again.
            z += Time.deltaTime * frequency;

            temp.z = Mathf.Sin(z) * distance;

            leftT.localRotation = Quaternion.Euler(temp);

            // The negated angle makes the right part mirror the left.
            temp.z = Mathf.Sin(z) * distance * -1;

            rightT.localRotation = Quaternion.Euler(temp);
        }
    }
    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    public static bool IsAvailable()
    {
        // True for 15 of the 100 values, which is a 15% chance.
        if (UnityEngine.Random.Range(0, 100) < 15)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The object, the collider and the flapping are switched together.
    /// </summary>
    public void SetActive(bool b)
    {
        gameObject.SetActive(b);
        collider2D.enabled = b;
        rotate = b;
    }

}
