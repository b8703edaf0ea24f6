using UnityEngine;

/// <summary>
/// A platform to land on, with its pickups and hazards. Once the player rides it, it sways sideways.
/// </summary>
public class Platform : RendererObject
{
    public Direction side;
    public bool used;
    public bool hasPlayerStand;
    public GameObject pointSensor;

    public Enemy enemy;
    public Ruby ruby;
    public Spring spring;
    public Wing wing;
    public Spike spike;
    public Shield shield;

    public float speed = 0.5f;
    public float distance = 0.6f;

    private bool moving;
    private float clock;
    private float startX;

    public void Move(bool value, float delay)
    {
        if (value && !moving)
        {
            startX = transform.position.x;
            clock = -delay;
        }
        moving = value;
    }

    /// <summary>
    /// Puts the platform at a new spot, unused and still.
    /// </summary>
    public void Place(Direction side, Vector3 position)
    {
        Move(false, 0);
        this.side = side;
        transform.position = position;
        used = false;
        hasPlayerStand = false;
        pointSensor.SetActive(true);
    }

    void Update()
    {
        if (moving)
        {
            clock += Time.deltaTime;
            if (clock > 0)
            {
                transform.position = new Vector3(startX - (int)side * Mathf.Sin(clock * speed) * distance, transform.position.y, 0);
            }
        }
    }
}
