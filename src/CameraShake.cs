/*
 * Shakes the camera around the local position captured on enable, using three presets each stored
 * as {start, amount, decay}. Update jitters while shake is above 0.01 and decays it toward zero,
 * or, for a negative start, jitters by amount divided by shake while climbing back; then it
 * restores the position and clears every flag. The monster-attack preset blocks the other two
 * until it ends.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour 
{
    public Transform camTransform;
    public float shake = 0f;
    public float shakeAmount = 20f;
    public float decreaseFactor = 1.0f;

    public bool _onShake;
    public bool _isMonsterAttackReady;
    public bool _isShakeBig;
    public bool _isShakeSmall;
    /// <summary>
    /// The negative start uses the division branch: -3 with amount 10 gives a radius near 3.3 that
    /// grows toward 100 as shake nears -0.1, lasting about 2.9 seconds at decay 1.
    /// </summary>
    public float[] _monsterAttackReady = new float[3]{-3.0f, 10, 1.0f};
    public float[] _shakeBig = new float[3]{1.0f, 250, 1.0f};
    public float[] _shakeSmall = new float[3]{0.5f, 120, 1.0f};

    Vector3 originalPos;

   void Awake ()
   {
        if(camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        } 
    }

    void OnEnable()
    {
        // Any camera move made during a shake is overwritten, since every frame offsets from this
        // saved position.
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        if(_onShake == true)
        {
            // Values between -0.1 and 0.01 count as finished and snap the camera back.
            if (shake > 0.01)
            {
                camTransform.localPosition = originalPos + Random.insideUnitSphere * (shakeAmount * shake);
                shake -= Time.deltaTime * decreaseFactor;
            }
            else if(shake < -0.1)
            {
                camTransform.localPosition = originalPos + Random.insideUnitSphere * (shakeAmount / shake);
                shake += Time.deltaTime * decreaseFactor;
            }
            else 
            {
                shake = 0f;
                AllShakeOff();
                camTransform.localPosition = originalPos;
            }
        }
    }
    
    void OnShakeMonsterAttackReady () //몬스터둥실
    {
        // Flags are cleared first so a new preset replaces the running one instead of mixing.
        AllShakeOff();
        shake = _monsterAttackReady[0];
        shakeAmount = _monsterAttackReady[1];
        decreaseFactor = _monsterAttackReady[2];
        _isMonsterAttackReady = true;
        _onShake = true;
    }

    void OnShakeBig () //필드 몬스터사망
    {
        // Ignored while the monster-attack shake runs, so that shake is never cut short.
        if(_isMonsterAttackReady == false)
        {
            AllShakeOff();
            shake = _shakeBig[0];
            shakeAmount = _shakeBig[1];
            decreaseFactor = _shakeBig[2];
            _isShakeBig = true;
            _onShake = true;
        }     
    }

    void OnShakeSmall () //뽑기뽑기
    {
        if(_isMonsterAttackReady == false)
        {
            AllShakeOff();
            shake = _shakeSmall[0];
            shakeAmount = _shakeSmall[1];
            decreaseFactor = _shakeSmall[2];
            _isShakeSmall = true;
            _onShake = true;
        }      
    }

    void AllShakeOff()
    {
        _onShake = false;
        _isMonsterAttackReady = false;
        _isShakeBig = false;
        _isShakeSmall = false;
    }
}
