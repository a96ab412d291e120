/*
 * On click, plays the shared sound list's clip at the configured index through an audio source
 * added at start.
 */
using UnityEngine;

public class BN_SoundCall : MonoBehaviour
{
	public int _soundNum;
	AudioSource _audio;
	
	void Start () 
	{
		gameObject.AddComponent<AudioSource>();
		_audio = GetComponent<AudioSource>();
	}
	
	void OnClick()
	{	
		_audio.clip = SoundDataAssetLink._soundDataAssetLink._soundDataAsset[_soundNum];
		_audio.Play();		
	}
}
