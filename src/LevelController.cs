/*
 * Runs one level section: on Awake it places the loaded car at the start point, links the car,
 * camera, UI and music, and resets the static run results. The car reports the end of a run
 * through GameLost or SectionFinished. Whichever arrives first computes distance and average speed
 * from the time the Timer coroutine has counted since StartTimer, saves any new bests through
 * GameData and hands over to the UI. SectionFinished also advances the stored level and section.
 * Results are kept in static fields, so they can be read after the scene is gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelController : MonoBehaviour
{
    [Space(15)]
    [Header("Start / Finish")]
    [Space(5)]
    public Transform startPosition;
    public Transform finishPosition;

    [Space(15)]
    [Header("Car Things")]
    [Space(5)]
    public CarLoader carLoader;
    public CameraFollow cameraFollow;
    public CarController carController;

    [Space(15)]
    [Header("Controllers")]
    [Space(5)]
    public LevelUIController levelUIController;

    [Space(15)]
    [Header("Music Controller")]
    [Space(5)]
    public LevelMusicController musicController;

    [Space(15)]
    [Header("Music Controller")]
    [Space(5)]
    public CameraShake cameraShake;


    // RESULTS
    public static float distance;
    /// <summary>
    /// The best fields hold the record stored before this run, read in SetBestResultData, and are
    /// not updated when this run beats it.
    /// </summary>
    public static float bestDistance;
    public static float averageSpeed;
    public static float bestAverageSpeed;
    public static int zombiesHit;
    public static int mostZombiesHit;
    public static bool isGameover;
    public static int obstacleWeights;
    /// <summary>
    /// Seconds counted by Timer; it starts at zero with each new instance and is never reset here.
    /// </summary>
    private float time;


    void Awake()
    {
        GameObject playerCar = carLoader.GetCar();
        playerCar.transform.position = startPosition.position;
        carController = playerCar.GetComponent<CarController>();
        carController.levelController = this;
        cameraFollow.SetCarToFollow(playerCar);
        levelUIController.SetInGameUI();
        musicController.InitMusic();
        // Static results outlive the scene, so they are cleared here; the best values and
        // obstacleWeights are left as they are.
        distance = 0f;
        averageSpeed = 0f;
        zombiesHit = 0;
        isGameover = false;
    }

    // is called from the car controller
    public void GameLost()
    {
        // The car is stopped on every call, but the guard below means results are computed and
        // saved only once per run, whichever end arrives first.
        carController.StopCar();
        if (isGameover)
            return;

        isGameover = true;
        SetResultEvent();
        distance = Mathf.Abs(carController.transform.position.x - startPosition.position.x);
        // If StartTimer never ran, time is zero and the float division gives infinity, or NaN when
        // distance is also zero.
        averageSpeed = distance / time;
        SetBestResultData();
        levelUIController.GameLostRC();
    }

    void SetResultEvent()
    {
    }

    // is called from the finishLine controller
    public void SectionFinished()
    {
        carController.StopCar();
        if (isGameover)
            return;

        isGameover = true;
        SetResultEvent();
        // A finished section counts the full start-to-finish span, not where the car stopped.
        distance = Mathf.Abs(finishPosition.position.x - startPosition.position.x);
        averageSpeed = distance / time;

        // Called before the ids below change, so the bests are saved under the section just
        // completed.
        SetBestResultData();

        int lvl = GameData.GetActualLevelId();
        int sec = GameData.GetActualSectionId();
        if (!GameData.IsGameFinished())
        {
            // Sections run 1 to 3. Example: level 2 section 3 becomes level 3 section 1 and
            // selects car index 2; level 4 section 3 becomes level 5, which skips the car change.
            if (sec < 3)
            {
                sec++;
            }
            else
            {

                sec = 1;
                lvl++;
                if (lvl != 5)
                    GameData.SetActualCarIndex(lvl - 1);
            }
        }

        if (!GameData.IsGameFinished())
        {
            GameController.isLevelUp = true;
        }

        // Reaching level 5 marks the game finished instead of saving level 5. Once the game is
        // finished, the ids are left unchanged and saved back as they were.
        if (lvl == 5 && !GameData.IsGameFinished())
        {
            GameData.SetIfGameIsFinished(true);
        }
        else
        {
            GameData.SetActualSectionId(sec);
            GameData.SetActualLevelId(lvl);
        }
        levelUIController.SectionFinishedRC();
    }

    private void SetBestResultData()
    {
        int currLevel = GameData.GetActualLevelId();
        int currSection = GameData.GetActualSectionId();
        bestDistance = GameData.GetBestDistance(currLevel, currSection);
        // Strict comparisons, so a tie leaves the stored record untouched.
        if (distance > bestDistance)
        {
            GameData.SetBestDistance(distance, currLevel, currSection);
        }

        bestAverageSpeed = GameData.GetBestAvgSpeed(currLevel, currSection);
        if (averageSpeed > bestAverageSpeed)
        {
            GameData.SetBestAvgSpeed(averageSpeed, currLevel, currSection);
        }

        mostZombiesHit = (int)GameData.GetMostZombiesHit(currLevel, currSection);
        if (zombiesHit > mostZombiesHit)
        {
            GameData.SetMostZombiesHit(zombiesHit, currLevel, currSection);
        }
    }

    public void UpdateBulletCounter(int bullets)
    {
        levelUIController.UpdateBulletCounterText(bullets);
    }

    public void StartTimer()
    {
        StartCoroutine(Timer());
    }

    /// <summary>
    /// Adds the frame time once per frame until isGameover is set, then the coroutine ends.
    /// </summary>
    IEnumerator Timer()
    {
        while (!isGameover)
        {
            time += Time.deltaTime;
            yield return null;
        }
    }

    public void ShowNoFuelText()
    {
        levelUIController.ShowNoFuelText();
    }

    public void ShowNoTurboText()
    {
        levelUIController.ShowNoTurboText();
    }

    public void ShowTooSlowText()
    {
        levelUIController.ShowTooSlowText();
    }

    public void HideTooSlowText()
    {
        levelUIController.HideTooSlowText();
    }
}
