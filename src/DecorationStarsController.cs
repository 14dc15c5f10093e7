/*
 * Fills its own transform with a random number of stars at random positions and uniform scales,
 * and starts each star's animation. The previous children are destroyed first.
 */
using UnityEngine;
public class DecorationStarsController : MonoBehaviour
{
    public Star star;
    public Vector2 minMaxStarScale;
    public Vector2 minMaxStarsCount;
    public Vector2 minStarPos;
    public Vector2 maxStarPos;

    public void GenerateStars()
    {
        foreach (Transform item in transform)
        {
            Destroy(item.gameObject);
        }
        // Truncating the float draw means (10, 20) gives 10 to 19 stars unless the draw lands
        // exactly on 20.
        int count = (int)Random.Range(minMaxStarsCount.x, minMaxStarsCount.y);
        for (int i = 0; i < count; i++)
        {
            var tempStar = Instantiate(star);
            tempStar.transform.SetParent(transform);
            tempStar.transform.position = new Vector3(Random.Range(minStarPos.x, maxStarPos.x), Random.Range(minStarPos.y, maxStarPos.y), transform.position.z);
            float tempScale = Random.Range(minMaxStarScale.x, minMaxStarScale.y);
            tempStar.transform.localScale = new Vector3(tempScale, tempScale, 1);
            tempStar.SetAnimation();
        }
    }
}
