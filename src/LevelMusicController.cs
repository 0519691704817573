/*
 * Plays a level's background music and its one-shot effects. InitMusic picks the loop for the
 * current level and fades it in when music is enabled. The play and stop methods fade the volume
 * with LeanTween tweens tied to this object, cancelling any running one first so two fades never
 * fight over the volume. Each effect method checks the sounds setting, then plays through the
 * shared soundSource, usually picking between clip variants at random and varying loudness through
 * SoundVolume.
 */
using UnityEngine;

public class LevelMusicController : MonoBehaviour
{
    [Space(15)]
    [Header("Audio sources")]
    [Space(5)]
    public AudioSource musicSource;
    public AudioSource soundSource;

    [Space(15)]
    [Header("Audio clips")]
    [Space(5)]
    public AudioClip buttonClick;

    [Space(5)]
    public AudioClip gpLoop1;
    public AudioClip gpLoop2;
    public AudioClip gpLoop3;
    public AudioClip gpLoop4;

    [Space(5)]
    public AudioClip zombieRoar1;
    public AudioClip zombieRoar2;
    public AudioClip zombieDeath1;
    public AudioClip zombieDeath2;
    public AudioClip zombieSplat;

    [Space(5)]
    public AudioClip shot1;
    public AudioClip shot2;

    [Space(5)]
    public AudioClip explosion;

    [Space(5)]
    public AudioClip crateBreak1;
    public AudioClip crateBreak2;
    public AudioClip crateBreak3;

    [Space(5)]
    public AudioClip coin1;
    public AudioClip coin2;

    /////////////////////////////////////////////////
    // ** METHODS ** ////////////////////////////////
    /////////////////////////////////////////////////


    public void InitMusic()
    {
        // Levels 1 to 4 each get their own loop; any other id keeps whatever clip the source
        // already has.
        if (GameData.GetActualLevelId() == 1)
        {
            musicSource.clip = gpLoop1;
        }
        else if (GameData.GetActualLevelId() == 2)
        {
            musicSource.clip = gpLoop2;
        }
        else if (GameData.GetActualLevelId() == 3)
        {
            musicSource.clip = gpLoop3;
        }
        else if (GameData.GetActualLevelId() == 4)
        {
            musicSource.clip = gpLoop4;
        }

        // Starting at zero lets PlayBackgroundMusic fade in from silence.
        musicSource.volume = 0f;

        if (GameData.IsMusicEnabled())
        {
            PlayBackgroundMusic();
        }
    }

    public void PlayBackgroundMusic()
    {
        if (LeanTween.isTweening(gameObject))
            LeanTween.cancel(gameObject);

        musicSource.Play();
        // Fades from the current volume to 0.7 over 0.6 seconds, so a call during a fade-out
        // continues from the level it had reached.
        LeanTween.value(gameObject, musicSource.volume, 0.7f, 0.6f)
            .setOnUpdate((float volume) => { musicSource.volume = volume; });
    }

    public void StopBackgroundMusic()
    {
        // When music is disabled this returns at once without touching the source.
        if (!GameData.IsMusicEnabled())
            return;

        if (LeanTween.isTweening(gameObject))
            LeanTween.cancel(gameObject);
        // The source is stopped only once the fade down to zero completes.
        LeanTween.value(gameObject, musicSource.volume, 0f, 0.6f)
            .setOnUpdate((float volume) => { musicSource.volume = volume; })
            .setOnComplete(() => { musicSource.Stop(); });
    }

    public void PlayClickSound()
    {
        if (!GameData.IsSoundsEnabled())
            return;

        soundSource.PlayOneShot(buttonClick);
    }

    public void PlayShotSound()
    {
        if (!GameData.IsSoundsEnabled())
            return;

        // The int overload excludes 99, so the values run 0 to 98 and 50 of those 99 pick shot1.
        // The added 0.1 gives a volume scale of 0.9 to 1.4.
        if (Random.Range(0, 99) < 50)
            soundSource.PlayOneShot(shot1, SoundVolume() + 0.1f);
        else
            soundSource.PlayOneShot(shot2, SoundVolume() + 0.1f);
    }

    public void PlayZombieDeathSound()
    {
        if (!GameData.IsSoundsEnabled())
            return;

        if (Random.Range(0, 99) < 50)
            soundSource.PlayOneShot(zombieDeath1, SoundVolume());
        else
            soundSource.PlayOneShot(zombieDeath2, SoundVolume());
    }

    public void PlayZombieRoarSound()
    {
        if (!GameData.IsSoundsEnabled())
            return;

        // Roars use a fixed 0.25 scale instead of SoundVolume.
        if (Random.Range(0, 99) < 50)
            soundSource.PlayOneShot(zombieRoar1, 0.25f);
        else
            soundSource.PlayOneShot(zombieRoar2, 0.25f);
    }

    public void PlayZombieSplatSound()
    {
        if (!GameData.IsSoundsEnabled())
            return;

        soundSource.PlayOneShot(zombieSplat, SoundVolume() + 0.1f);
    }

    public void PlayExplosionSound()
    {
        if (!GameData.IsSoundsEnabled())
            return;

        // Explosions play at 2.8 to 3.3 times the source volume.
        soundSource.PlayOneShot(explosion, SoundVolume() + 2f);
    }

    public void PlayCreateBreakSound()
    {
        if (!GameData.IsSoundsEnabled())
            return;

        // Values 0 to 98 split into three bands of 33 (0-32, 33-65 and 66-98), so the last test
        // always holds.
        int random = Random.Range(0, 99);
        if (random < 33)
            soundSource.PlayOneShot(crateBreak1, SoundVolume() - 0.1f);
        else if (random < 66)
            soundSource.PlayOneShot(crateBreak2, SoundVolume() - 0.1f);
        else if (random < 100)
            soundSource.PlayOneShot(crateBreak3, SoundVolume() - 0.1f);
    }

    public void PlayCoinSound()
    {
        if (!GameData.IsSoundsEnabled())
            return;

        // Values run 1 to 99, and 1-50 picks coin1, so coin1 wins 50 of 99 draws. Coins play at
        // the default scale of 1.
        if (Random.Range(1, 100) <= 50)
            soundSource.PlayOneShot(coin1);
        else
            soundSource.PlayOneShot(coin2);
    }

    /// <summary>
    /// The pitch applies to music and effects alike and stays until it is set again.
    /// </summary>
    public void SetPitch(float pitch)
    {
        soundSource.pitch = pitch;
        musicSource.pitch = pitch;
    }

    private float SoundVolume()
    {
        // The float overload includes both ends, giving a scale from 0.8 to 1.3.
        return Random.Range(0.8f, 1.3f);
    }
}
