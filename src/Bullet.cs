/*
 * Moves a fired projectile each frame, either along a gravity-affected arc or straight along its
 * facing, and records its heading for hit effects. OnEnable reads rotation, position and power
 * once to seed the arc, so power must be set before the object is enabled. Leaving the camera view
 * or entering any trigger goes through RiseOnHit, which reports to onHit and deactivates the
 * bullet.
 */
using UnityEngine;
using System;

public class Bullet : MonoBehaviour
{
	[HideInInspector]
	public bool isHitTheMark;
	[HideInInspector]
	public bool isHitTheWall;
	public Action<Bullet> onHit;
	[HideInInspector]
	public bool isSimple = false;
	public bool hit;
    protected float power;

    public static float GRAVITY = 3.5f;
    float angle;
    float xValue;
    float yValue;

    float _diffX;
    float _diffY;
    float _velocityY;

    float _prevXValue;
    float _prevYValue;
    public float angleBullet;

    public Transform targetTrail;

    public float Power { set { power = value; } }

    void OnEnable ()
    {
        // Degrees to radians; for example, z = 90 gives a starting velocity of (0, power).
        angle = transform.eulerAngles.z * 3.14f / 180f;
        _diffX = Mathf.Cos(angle) * power;
        _diffY = Mathf.Sin(angle) * power;
        _velocityY = _diffY;

        xValue = transform.position.x;
        yValue = transform.position.y;
    }

    // Update is called once per frame
    void Update ()
    {
        if (!isSimple)
        {
            // Only vertical velocity changes on the arc. Fired straight up with power 10, vertical
            // speed is 6.5 after one second.
            _velocityY -= GRAVITY * Time.deltaTime;

            xValue += _diffX * Time.deltaTime;
            yValue += _velocityY * Time.deltaTime;

            float diffX = xValue - _prevXValue;
            float diffY = yValue - _prevYValue;
            // Heading in radians from this frame's displacement; Enemy converts it to degrees to
            // rotate hit particles.
            angleBullet = Mathf.Atan2(diffY, diffX);
            _prevXValue = xValue;
            _prevYValue = yValue;
            transform.position = new Vector3(xValue, yValue, transform.position.z);
        }
        else
        {
            _prevXValue = transform.position.x;
            _prevYValue = transform.position.y;
            // Simple mode reads power every frame and moves along the local right axis.
            transform.position += transform.right * power * Time.deltaTime;
            xValue = transform.position.x;
            yValue = transform.position.y;

            float diffX = xValue - _prevXValue;
            float diffY = yValue - _prevYValue;
            angleBullet = Mathf.Atan2(diffY, diffX);
        }
        Vector3 posOutScreen = Camera.main.WorldToViewportPoint(transform.position);

        if (targetTrail != null)
        {
            targetTrail.position = transform.position;
            targetTrail.rotation = transform.rotation;
        }

        // Viewport coordinates outside 0..1 mean the main camera no longer sees the bullet.
        if (posOutScreen.x < 0 || posOutScreen.y < 0 || posOutScreen.x > 1 || posOutScreen.y > 1)
        {
            RiseOnHit();
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "character")
        {
            isHitTheMark = true;
        }

        if (collision.tag == "tower")
        {
            isHitTheWall = true;
        }

        RiseOnHit();
    }

    protected void RiseOnHit()
    {
        // Once hit is set, later calls return early, so onHit fires only once.
        if (hit)
        {
            return;
        }
        hit = true;
        if (onHit != null)
        {
            onHit(this);
        }
        this.gameObject.SetActive(false);
    }
}
