/*
 * Builds an endless climb from a fixed set of platforms. ResetFactory stacks them above the base,
 * and Update takes any one that has dropped below the camera and stacks it on the current top
 * again, rolling new pickups and hazards for it.
 */
using UnityEngine;

/// <summary>
/// Lays the platforms out above the base on alternating sides, and moves each one that falls below
/// the camera back to the top with new pickups and hazards.
/// </summary>
public class PlatformFactory : MonoBehaviour
{
    public Platform basePlatfrom;
    public Platform[] platforms;
    public Themes themes;
    public BackgroundManager backgroundManager;

    public float spacing = 2.5f;
    public float sideX = 2;
    public int springChance = 50;
    public int shieldChance = 10;
    public Vector2 wingOffset = new Vector2(1.3f, 0.6f);

    private Platform top;

    public void ResetFactory()
    {
        themes.Change(this, backgroundManager);
        // Starting from the base makes the first platform take the side opposite the base's.
        top = basePlatfrom;
        foreach (Platform platform in platforms)
        {
            PlaceOnTop(platform);
        }
    }

    void PlaceOnTop(Platform platform)
    {
        Direction side = top.side == Direction.Left ? Direction.Right : Direction.Left;
        // Each platform goes one spacing above the top, e.g. a top at y 5 gives 7.5, with x set to
        // the side's integer value times sideX.
        platform.Place(side, new Vector3((int)side * sideX, top.transform.position.y + spacing, 0));
        top = platform;

        bool hasRuby = Ruby.IsRubyTime();
        bool hasSpring = Spring.IsSpringTime() && Spring.IsAvailable(springChance);
        // Random.Range with ints excludes 4, so the value is 0 to 3: a spike on 0 and an enemy on
        // 1, each one chance in four, and neither otherwise.
        int hazard = Random.Range(0, 4);
        platform.ruby.SetActive(hasRuby);
        // A ruby rules out a shield, and a spring rules out a wing, a spike and an enemy.
        platform.shield.SetActive(!hasRuby && Shield.IsAvailable(shieldChance));
        platform.spring.SetActive(hasSpring);
        platform.wing.SetActive(!hasSpring && Wing.IsAvailable());
        platform.wing.transform.localPosition = new Vector3(-(int)side * wingOffset.x, wingOffset.y, 0);
        platform.spike.SetActive(!hasSpring && hazard == 0, side);
        platform.enemy.SetActive(!hasSpring && hazard == 1, side);
    }

    void Update()
    {
        foreach (Platform platform in platforms)
        {
            // A platform the player stands on stays put even when it is below the camera.
            if (!platform.hasPlayerStand && platform.IsRendererTopLessThanCameraBottom())
            {
                PlaceOnTop(platform);
            }
        }
    }
}
