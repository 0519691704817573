/*
 * Makes a map checkpoint clickable once GameData reports the game finished. A click stores the
 * checkpoint's stage and section, selects a car and has MenuController refresh the map and panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckpointUIObject : MonoBehaviour {
    public int stageId;
    public int sectionId;

    public SpriteRenderer checkpointImage;
    public Color checkpointColor;

    private MenuController menuController;

    public void Start() {
        menuController = GameObject.FindGameObjectWithTag("MenuController").GetComponent<MenuController>();
    }

    public void OnMouseDown() {
        if (!GameData.IsGameFinished()) return;

        menuController.musicController.PlayClickSound();
        GameData.SetActualLevelId(stageId);
        GameData.SetActualSectionId(sectionId);
        // Stages count from 1 and car indices from 0, so stage 1 selects car 0.
        GameData.SetActualCarIndex(stageId - 1);
        menuController.SetActualCar();
        menuController.SetMapAfterGameEnd();
        menuController.SetUpgradePanels();
        menuController.SetStageName();
    }

    public void SetCheckpoint() {
        checkpointImage.color = checkpointColor;
    }

    public void AnimateCheckPoint(float delay) {
        LeanTween.value(this.gameObject, checkpointImage.color, checkpointColor, 0.4f);
    }
}
