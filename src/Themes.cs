/*
 * Picks one of the first two themes at random and applies its platform and background sprites to
 * the base platform, every pooled platform, the base background and every background piece.
 */
using UnityEngine;

public class Themes : MonoBehaviour
{
    public Theme[] themes;

    public int GetThemeNo() 
    {       
        // Range(0, 2) returns 0 or 1, so themes needs at least two entries and later entries are
        // never chosen.
        return Random.Range(0, 2);
    }

    public void Change(PlatformFactory platforms, BackgroundManager backgrounds) 
    {
        var i = GetThemeNo();

        // The foreground is not applied here.
        platforms.basePlatfrom.spriteRenderer.sprite = themes[i].platform;
        backgrounds.@base.spriteRenderer.sprite = themes[i].background;
        foreach (Platform platform in platforms.platforms)
        {
            platform.spriteRenderer.sprite = themes[i].platform;
        }
        foreach (RendererObject piece in backgrounds.pieces)
        {
            piece.spriteRenderer.sprite = themes[i].background;
        }

    }

}

[System.Serializable]
public class Theme 
{
    public Sprite background;
    public Sprite foreground;
    public Sprite platform;
}
