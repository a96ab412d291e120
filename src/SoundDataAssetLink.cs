/*
 * Holds the clip table that SoundCall indexes and publishes it through a static field set in
 * Awake.
 */
using UnityEngine;

public class SoundDataAssetLink : MonoBehaviour 
{
    public static SoundDataAssetLink _soundDataAssetLink;
    public AudioClip[] _soundDataAsset;

    void Awake()
    {
        _soundDataAssetLink = this;
    }
}
