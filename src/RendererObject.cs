/*
 * Base behaviour for sprite objects that are placed next to one another and tested against the
 * view of the orthographic main camera. Awake caches the renderer's bounds once, or Reset does so
 * in the editor, and the SetPositionTo methods use that cache. The camera tests read the
 * renderer's live bounds instead. Camera edges are the camera position plus or minus
 * orthographicSize vertically, and plus or minus orthographicSize times aspect horizontally.
 */
using UnityEngine;

public class RendererObject : MonoBehaviour
{
    public bool active;
    public int index;

    public Camera mainCam;
    public SpriteRenderer spriteRenderer;


    /// <summary>
    /// A cached copy of the bounds. Positioning uses these extents, so a sprite changed after Awake
    /// is not reflected here.
    /// </summary>
    protected Bounds bounds;

    private bool init;

    public virtual void Awake()
    {
        // The init flag lets Awake be called again, for example from a subclass, without caching
        // the bounds again.
        if (init)
        {
            return;
        }

        init = true;

        bounds = spriteRenderer.bounds;

        mainCam = Camera.main;
    }

    private void Reset()
    {
        // Editor reset hook that takes the SpriteRenderer from the same GameObject.
        spriteRenderer = GetComponent<SpriteRenderer>();

        bounds = spriteRenderer.bounds;

        mainCam = Camera.main;
    }

    public bool IsRendererRightLessThanCameraLeft()
    {
        // Example: a camera at x 0 with size 5 and aspect 0.5625 has its left edge at -2.8125. A
        // sprite at x -4 with half-width 1 has its right edge at -3, so this returns true.
        if ((spriteRenderer.transform.position.x + spriteRenderer.bounds.extents.x) < (mainCam.transform.position.x - (mainCam.orthographicSize * mainCam.aspect)))
        {
            return true;
        }

        return false;
    }

    public bool IsRendererTopLessThanCameraTop()
    {
        if (spriteRenderer.transform.position.y + spriteRenderer.bounds.extents.y < mainCam.transform.position.y + mainCam.orthographicSize)
        {
            return true;
        }

        return false;
    }

    public bool IsRendererTopLessThanCameraBottom()
    {
        if (spriteRenderer.transform.position.y + spriteRenderer.bounds.extents.y < mainCam.transform.position.y - mainCam.orthographicSize)
        {
            return true;
        }

        return false;
    }

    public bool IsRendererBottomLessThanCameraTop()
    {
        if (spriteRenderer.transform.position.y - spriteRenderer.bounds.extents.y < mainCam.transform.position.y + mainCam.orthographicSize)
        {
            return true;
        }

        return false;
    }

    public bool IsRendererRightLessThanCameraRight()
    {
        if ((spriteRenderer.transform.position.x + spriteRenderer.bounds.extents.x) < (mainCam.transform.position.x + (mainCam.orthographicSize * mainCam.aspect)))
        {
            return true;
        }

        return false;
    }

    public void SetPosition(Vector3 position)
    {
        transform.position = position;
    }

    public void SetPositionToRight(RendererObject relative, float xOffset = 0, float yOffset = 0)
    {
        // Puts this object's left edge xOffset past relative's right edge. With relative at x 0
        // and half-width 1, and this half-width 0.5, x becomes 1.5. Vertically the object rises by
        // the difference in half-heights, which Abs keeps non-negative.
        Vector3 pos = new Vector3(relative.transform.position.x + relative.bounds.extents.x + xOffset + bounds.extents.x,
            relative.transform.position.y + Mathf.Abs(relative.bounds.extents.y - bounds.extents.y) + yOffset, 0);
        transform.position = pos;
    }

    public void SetPositionToRight(RendererObject @base, RendererObject relative, float xOffset = 0, float yOffset = 0)
    {
        // Uses the same x rule, but y comes from @base and is lowered by the difference in
        // half-heights.
        Vector3 pos = new Vector3(relative.transform.position.x + relative.bounds.extents.x + xOffset + bounds.extents.x,
            @base.transform.position.y - Mathf.Abs(@base.bounds.extents.y - bounds.extents.y) + yOffset, 0);
        transform.position = pos;
    }

    public void SetPositionToTop(RendererObject relative, float xOffset = 0, float yOffset = 0)
    {
        // Stacks this object so its bottom edge meets relative's top edge, plus the offsets.
        Vector3 pos = new Vector3(relative.transform.position.x + xOffset,
            relative.transform.position.y + Mathf.Abs(relative.bounds.extents.y + bounds.extents.y) + yOffset, 0);
        transform.position = pos;
    }

    public void SetPositionToBottom(RendererObject relative, float xOffset = 0, float yOffset = 0)
    {
        // yOffset is inside the subtracted term, so a positive yOffset moves the object further
        // down.
        Vector3 pos = new Vector3(relative.transform.position.x + xOffset,
            relative.transform.position.y - (Mathf.Abs(relative.bounds.extents.y + bounds.extents.y) + yOffset), 0);
        transform.position = pos;

    }

    public virtual void SetActive(bool value)
    {
        // Keeps the active field in step with the GameObject's state.
        active = value;
        this.gameObject.SetActive(value);
    }


    public void SetParent(RendererObject target)
    {
        this.transform.SetParent(target.transform);
    }

    public void SetParent(Transform target)
    {
        this.transform.SetParent(target);
    }

    public void SetLayer(int layer)
    {
        this.gameObject.layer = layer;
    }

    public bool CompareLayer(int layer)
    {
        if (gameObject.layer == layer)
        {
            return true;
        }

        return false;
    }
}
