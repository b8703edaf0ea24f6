/*
 * Hides its own GameObject whenever OnDeactive is called.
 */
using UnityEngine;

public class TapToPlay : MonoBehaviour
{
    public void OnDeactive()
    {
        gameObject.SetActive(false);
    }
}
