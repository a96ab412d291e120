/*
 * Plays the attached AudioSource after _startDelay seconds and then again every _loopDelay seconds
 * while the component runs. Each round starts a new coroutine.
 */
using UnityEngine;
using System.Collections;

public class SoundLoopPlay : MonoBehaviour 
{
    private AudioSource _audioSource;
    public float _startDelay;
    public float _loopDelay;

	IEnumerator Start () 
    {
        _audioSource = this.transform.GetComponent<AudioSource>();	
        yield return new WaitForSeconds(_startDelay);
        StartCoroutine(LoopPlay());
	}

    IEnumerator LoopPlay()
    {
        // AudioSource.Play restarts the clip from the beginning if it is still playing.
        _audioSource.Play();
        yield return new WaitForSeconds(_loopDelay);
        StartCoroutine(LoopPlay());
    }
}
