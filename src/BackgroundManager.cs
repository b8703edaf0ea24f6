using UnityEngine;

/// <summary>
/// Stacks the background pieces from the camera up; a piece that leaves the view below goes on top.
/// </summary>
public class BackgroundManager : MonoBehaviour
{
    public RendererObject @base;
    public RendererObject[] pieces;

    private static BackgroundManager instance;
    private RendererObject top;

    void Awake()
    {
        instance = this;
    }

    public void Reset()
    {
        @base.SetPosition(new Vector3(0, 0, 0));
        top = @base;
        foreach (RendererObject piece in pieces)
        {
            piece.SetPositionToTop(top);
            top = piece;
        }
    }

    public static void Refresh()
    {
        instance.MoveUp(instance.@base);
        foreach (RendererObject piece in instance.pieces)
        {
            instance.MoveUp(piece);
        }
    }

    void MoveUp(RendererObject piece)
    {
        if (piece.IsRendererTopLessThanCameraBottom())
        {
            piece.SetPositionToTop(top);
            top = piece;
        }
    }
}
