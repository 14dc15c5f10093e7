/*
 * Starts the star's animation at a random phase and speed, so stars twinkle out of step.
 */
using UnityEngine;
public class Star : MonoBehaviour
{
    public Animator starAnimator;
    public Vector2 minMaxAnimationSpeed;

    public void SetAnimation()
    {
        starAnimator.CrossFade("star", 0, -1, Random.Range(0f, 1f));
        starAnimator.speed = Random.Range(minMaxAnimationSpeed.x, minMaxAnimationSpeed.y);
    }
}
