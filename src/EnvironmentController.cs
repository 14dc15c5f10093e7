/*
 * Drives the scrolling backdrop. ChangeEnvironment looks up the given Theme in each conformity
 * list to set the background sprite, moon tint, ground colours and a fresh pair of horizons, then
 * regenerates stars and clouds. Horizons scroll every frame once they exist, while ground tiles
 * scroll only between StartMovingGroud and StopMovingGround. Both go through MoveItem, which wraps
 * an item 1.5 widths left of the origin to the far end of its row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static GameController;

public class EnvironmentController : MonoBehaviour
{
    public float horizonSpeed;
    public Vector2 moonDt;
    public float moonSpeedAnimation;
    public float canvasHeight;
    public SpriteRenderer backgroundRenderer;
    public List<Ground> land;
    public List<SpriteThemeConformity> backgroundThemes;
    public List<GroundThemeConformity> groundThemes;
    public List<HorizonThemeConformity> horizonThemes;
    public Transform horizonParent;
    public SpriteRenderer moonRenderer;
    public List<ColorThemeConformity> moonThemes;
    public DecorationStarsController starsController;
    public DecorationCloudsController cloudsController;

    private List<Horizon> horizons = new List<Horizon>();
    private bool isMoving = false;

    public void StartMovingGroud(float speed)
    {
        isMoving = true;
        StartCoroutine(MoveGroundRoutine(speed));
    }

    public void ChangeEnvironment(Theme theme)
    {
        #region background
        backgroundRenderer.sprite = backgroundThemes.Find(item => item.theme == theme).sprite;
        #endregion

        #region moon
        moonRenderer.color = moonThemes.Find(item => item.theme == theme).color;
        #endregion

        #region land
        SetLandTheme(theme);
        #endregion

        #region horizons
        SetHorizonTheme(theme);
        #endregion

        starsController.GenerateStars();

        cloudsController.FirstSpawn();
    }

    public void StopMovingGround()
    {
        isMoving = false;
    }

    IEnumerator MoveGroundRoutine(float speed)
    {
        // While the ground moves, its speed is added to horizonSpeed and is taken back after the
        // loop ends. Each extra StartMovingGroud call starts another routine that adds its speed
        // again.
        horizonSpeed += speed;
        while (isMoving)
        {
            foreach (var it in land)
            {
                MoveItem(it.transform, it.Width, speed, land.Count, -it.Width * 1.5f);
            }
            yield return null;
        }
        horizonSpeed -= speed;
    }

    private void SetLandTheme(Theme theme)
    {
        var temp = groundThemes.Find(item => item.theme == theme);
        foreach (var it in land)
        {
            foreach (var item in it.stones)
            {
                item.color = temp.stonesColor;
            }
            it.floor.color = temp.floorColor;
            it.floorEdge.color = temp.floorEdgeColor;
            it.curves.color = temp.curvesColor;
            it.curvesShadow.color = temp.curvesShadowColor;
            it.wall.color = temp.wallColor;
        }
    }

    private void SetHorizonTheme(Theme theme)
    {
        if (horizons.Count > 0)
        {
            foreach (var item in horizons)
            {
                Destroy(item.gameObject);
            }
            horizons.Clear();
        }
        var newHorizon = horizonThemes.Find(item => item.theme == theme).horizon;
        // With two copies at x = 0 and x = width, MoveItem's wrap shifts a copy by 2 × width,
        // which keeps the strip continuous.
        for (int i = 0; i < 2; i++)
        {
            var horizon = Instantiate(newHorizon);
            horizon.transform.SetParent(horizonParent);
            horizon.transform.localPosition = new Vector3(newHorizon.width * i, 0, 0);
            horizons.Add(horizon);
        }
    }

    void Update()
    {
        // Nothing scrolls and the moon stays still until ChangeEnvironment has created the
        // horizons.
        if (horizons.Count == 0)
        {
            return;
        }
        foreach (var it in horizons)
        {
            MoveItem(it.transform, it.width, horizonSpeed, horizons.Count, -it.width * 1.5f);
        }
        MoonAnimation();
    }

    void MoveItem(Transform item, float width, float speed, int itemCount, float minPosX)
    {
        // Example: take three tiles of width 10 at 0, 10 and 20. When the first reaches -15, the
        // others sit at -5 and 5. It then jumps by 30 to 15, keeping the 10-unit spacing.
        if (item.localPosition.x <= minPosX)
        {
            item.localPosition += Vector3.right * width * itemCount;
        }
        // Displacement comes from the shared horizonSpeed field, so ground tiles and horizons move
        // at the same rate.
        item.transform.position += Vector3.left * Time.deltaTime * horizonSpeed;
    }

    void MoonAnimation()
    {
        // Both components advance equally, so their phase gap stays fixed and the moon traces a
        // closed loop around its parent. The radius is 13 / (canvasHeight / 2), for example 1 for
        // a canvasHeight of 26.
        moonDt += new Vector2(Time.deltaTime * moonSpeedAnimation, Time.deltaTime * moonSpeedAnimation);
        moonRenderer.transform.localPosition = new Vector3(Mathf.Cos(moonDt.x) * 13 / (canvasHeight / 2), Mathf.Sin(moonDt.y) * 13 / (canvasHeight / 2), 0);
    }
}
