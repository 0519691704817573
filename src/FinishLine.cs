using UnityEngine;

/// <summary>
/// Trigger at the end of a section that finishes it when the car reaches it.
/// </summary>
public class FinishLine : MonoBehaviour
{
    private LevelController levelController;

    void Start()
    {
        levelController = GameObject.FindGameObjectWithTag("LevelController").GetComponent<LevelController>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == (int)Constants.Layers.Player)
        {
            levelController.SectionFinished();
        }
    }
}
