/*
 * Toggles all game audio between full and silent through AudioListener.volume. The choice is
 * stored under SoundVolume and shown by the CheckMarkSound sprite. Awake seeds 1.0 on the first
 * run so Start always reads a saved value, and VolumeChange flips between exactly 1.0 and 0.0.
 */
using UnityEngine;

public class SoundMgr : MonoBehaviour 
{
    private float _soundVolume;
    private UISprite _checkMarkSound;

    void Awake()
    {
        if(!PlayerPrefs.HasKey("SoundVolume"))
        {
            PlayerPrefs.SetFloat("SoundVolume", 1.0f);
        }
    }

    void Start()
    {
        _soundVolume = PlayerPrefs.GetFloat("SoundVolume");
        Debug.Log("Sound Volume is " + _soundVolume.ToString());

        // GameObject.Find does not return inactive objects, so CheckMarkSound must be active when
        // Start runs.
        _checkMarkSound = GameObject.Find("CheckMarkSound").GetComponent<UISprite>();

        // Only the exact values 1 and 0 change the check mark. Any other stored value leaves it as
        // the scene set it, and VolumeChange then leaves the volume unchanged.
        if(_soundVolume == 1.0f)
        {
            _checkMarkSound.gameObject.SetActive(true);
        }
        else if(_soundVolume == 0.0f)
        {
            _checkMarkSound.gameObject.SetActive(false); 
        }

        VolumeCheck();
    }

    void VolumeCheck()
    {
        AudioListener.volume = _soundVolume;
    }

    void VolumeChange()
    {
        if (_soundVolume == 1.0f)
        {
            _soundVolume = 0.0f;
            _checkMarkSound.gameObject.SetActive(false);
        }

        else if (_soundVolume == 0.0f)
        {
            _soundVolume = 1.0f;
            _checkMarkSound.gameObject.SetActive(true);   
        }

        AudioListener.volume = _soundVolume; 
        PlayerPrefs.SetFloat("SoundVolume", _soundVolume);
    }
}
