/*
 * Bobs two tutorial arrows in opposite directions by distance, using LeanTween ping-pong loops
 * while enabled; speed is the number of seconds per leg, and only the first two arrows are
 * animated.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialArrowAnimation : MonoBehaviour
{
    
    public Vector2 distance;
    public RectTransform[] arrows;
    public float speed = 0.25f;

    Vector2[] originalPositions;
    
    void OnEnable()
	{
        originalPositions = new Vector2[arrows.Length];
        for (int i = 0; i < arrows.Length; i++)
		{
            originalPositions[i] = arrows[i].anchoredPosition;
        }
        LeanTween.move(arrows[0], originalPositions[0] - distance, speed).setLoopPingPong();
        LeanTween.move(arrows[1], originalPositions[1] + distance, speed).setLoopPingPong();
    }

    void OnDisable()
	{
        LeanTween.cancel(arrows[0]);
        LeanTween.cancel(arrows[1]);
        // Restoring the start positions means the next OnEnable records the true origins rather
        // than a point in the middle of a tween.
        arrows[0].anchoredPosition = originalPositions[0];
        arrows[1].anchoredPosition = originalPositions[1];
    }
}
