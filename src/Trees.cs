/*
 * Advances the sway of every tree in the array once per frame.
 */
using UnityEngine;

public class Trees : MonoBehaviour
{
    public Tree[] trees;
    int i;

    int t;

    void Start()
    {
        // The array length is read once here and reused every frame.
        t = trees.Length;
    }

    void Update()
    {
        i = 0;
        while (i < t)
        {
            trees[i].Run();
            i++;
        }
    }


}
