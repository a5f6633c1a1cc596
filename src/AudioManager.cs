/*
 * Plays the game's sound effects. An ambient source starts on wake, and a never-ending coroutine
 * plays a random clip from a list at random intervals. Door, light and camera clicks all share the
 * buttonsClick source, so a new click replaces the clip of one still playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public Vector2 minMAxRandomNoiseDelay = new Vector2(10f, 30f);

    public AudioSource ambiantSound;
    public AudioSource randomNoise;
    public List<AudioClip> randomNoiseClips;
    public AudioSource lightNoise;
    public AudioSource buttonsClick;
    public List<AudioClip> doorOpenCloseClip;
    public AudioClip lightClickClip;
    public List<AudioClip> cameraClips;

    private Coroutine randomNoiseCoroutine;

    private void Awake()
    {
        ambiantSound.Play();
        randomNoiseCoroutine = StartCoroutine(RandomNoiseTick());
    }

    IEnumerator RandomNoiseTick()
    {
        while (true)
        {
            // Waits a random time between the x and y of minMAxRandomNoiseDelay, 10 to 30 seconds
            // by default. WaitForSeconds uses scaled time, so a timeScale of 0 holds the noise
            // back.
            yield return new WaitForSeconds(Random.Range(minMAxRandomNoiseDelay.x, minMAxRandomNoiseDelay.y));
            // Integer Random.Range excludes its upper bound, so any index from 0 to Count−1 can be
            // picked; an empty list throws here.
            randomNoise.clip = randomNoiseClips[Random.Range(0, randomNoiseClips.Count)];
            randomNoise.Play();
        }
    }

    public void DoorClick(bool _isClosed)
    {
        // Index 0 is the closing clip and index 1 the opening one.
        buttonsClick.clip = doorOpenCloseClip[_isClosed ? 0 : 1];
        buttonsClick.Play();
    }

    /// <summary>
    /// Turning the light on starts the lightNoise source and turning it off stops it; the click
    /// plays in both cases.
    /// </summary>
    public void LightClick(bool _isActive)
    {
        if (_isActive)
        {
            lightNoise.Play();
        }
        else
        {
            lightNoise.Stop();
        }

        buttonsClick.clip = lightClickClip;
        buttonsClick.Play();
    }

    /// <summary>
    /// GameCanvas passes 0 when opening the cameras, 1 when switching and 2 when closing, so
    /// cameraClips needs at least three entries.
    /// </summary>
    public void CameraClick(int _type)
    {
        buttonsClick.clip = cameraClips[_type];
        buttonsClick.Play();
    }
}
