using UnityEngine;

public class Themes : MonoBehaviour
{
    public Theme[] themes;

    /// <summary>
    /// Random.Range(0, 2) returns only 0 or 1, so only the first two themes are ever used.
    /// </summary>
    public int GetThemeNo() 
    {       
        return Random.Range(0, 2);
    }

    public void Change(PlatformFactory platforms, BackgroundManager backgrounds) 
    {
        var i = GetThemeNo();

        // Only the base platform and background sprites change; foreground is not applied here.
        platforms.basePlatfrom.spriteRenderer.sprite = themes[i].platform;
        backgrounds.@base.spriteRenderer.sprite = themes[i].background;

    }

}

[System.Serializable]
public class Theme 
{
    public Sprite background;
    public Sprite foreground;
    public Sprite platform;
}
