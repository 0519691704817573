/*
 * Drives menu audio through two sources: a music source faded in and out with LeanTween, and a
 * second source for one-shot effects. InitMusic silences the music and fades it in only when
 * GameData reports music enabled; each effect method checks GameData's sound flag before playing
 * its clip.
 */
using UnityEngine;

public class MenuMusicController : MonoBehaviour
{
    #region Audio sources
    [Space(15)]
    [Header("Audio sources")]
    [Space(5)]
    public AudioSource musicSource;
    public AudioSource soundSource;
    #endregion

    #region Audio clips
    [Space(15)]
    [Header("Audio clips")]
    [Space(5)]
    public AudioClip buttonClick;
    public AudioClip katching;
    public AudioClip drill;
    public AudioClip coin1;
    public AudioClip coin2;
    #endregion

    public void InitMusic()
    {
        musicSource.volume = 0f;
        if (GameData.IsMusicEnabled())
        {
            PlayBackgroundMusic();
        }
    }
    public void PlayBackgroundMusic()
    {
        // Any running fade on this object is cancelled first, so a pending fade-out cannot
        // complete and call Stop just after the music has been restarted.
        if(LeanTween.isTweening(gameObject))
        {
            LeanTween.cancel(gameObject);
        }

        musicSource.Play();
        // Fades from the current volume to 0.7 over 0.6 seconds, so a restart in the middle of a
        // fade-out rises from wherever the volume was.
        LeanTween.value(gameObject, musicSource.volume, 0.7f, 0.6f)
                .setOnUpdate((float volume) => { musicSource.volume = volume; });
    }

    public void StopBackgroundMusic()
    {
        if (LeanTween.isTweening(gameObject))
        {
            LeanTween.cancel(gameObject);
        }

        LeanTween.value(gameObject, musicSource.volume, 0f, 0.6f)
                .setOnUpdate((float volume) => { musicSource.volume = volume; })
                .setOnComplete(() => { musicSource.Stop(); });
    }
    public void PlayClickSound()
    {
        if (!GameData.IsSoundsEnabled())
        {
            return;
        }
        soundSource.PlayOneShot(buttonClick);
    }
    public void PlayDrillSound()
    {
        if (!GameData.IsSoundsEnabled())
        {
            return;
        }
        soundSource.PlayOneShot(drill);
    }
    public void PlayKatchingSound()
    {
        if (!GameData.IsSoundsEnabled())
        {
            return;
        }
        soundSource.PlayOneShot(katching);
    }
    public void PlayCoinSound()
    {
        if (!GameData.IsSoundsEnabled())
        {
            return;
        }
        // The integer Range(1, 100) yields 1 to 99, so values 1–50 pick coin1 and 51–99 pick
        // coin2.
        if (Random.Range(1, 100) <= 50)
        {
            soundSource.PlayOneShot(coin1);
        }
        else
        {
            soundSource.PlayOneShot(coin2);
        }
    }
}
