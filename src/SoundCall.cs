/*
 * Plays one clip from the shared SoundDataAssetLink table each time the object is enabled, after
 * _deleay seconds, and then destroys its own GameObject. _soundNum indexes the clip array, so it
 * must be within the array's length.
 */
using UnityEngine;
using System.Collections;

public class SoundCall : MonoBehaviour 
{
    private AudioSource _audio;
    public int _soundNum;
    public bool _isLoop;
    public float _volume = 1.0f;
    public float _destroyDelay = 2.0f;
    public float _deleay;
    private SoundDataAssetLink _soundDataAssetLink;

    void OnEnable()
    {
        StartCoroutine(SoundPlay());
    }

    IEnumerator SoundPlay()
    {
        _audio = GetComponent<AudioSource>();
        _soundDataAssetLink = SoundDataAssetLink._soundDataAssetLink;
        _audio.loop = _isLoop;
        _audio.volume = _volume;
        _audio.clip = _soundDataAssetLink._soundDataAsset[_soundNum];

        yield return new WaitForSeconds(_deleay);
        _audio.Play();

        // The destroy timer starts when playback starts, so with the default 2 seconds any clip
        // longer than that is cut off.
        yield return new WaitForSeconds(_destroyDelay);
        Destroy(this.gameObject);    
    }
}
