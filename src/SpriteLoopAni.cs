/*
 * Cycles _targetSprite through the names in _spriteNameGroup between StartAni and StopAni, holding
 * each name for _delayTime seconds. ShowResultSprite sets one frame directly by index.
 */
using UnityEngine; 
using System.Collections;

public class SpriteLoopAni : MonoBehaviour 
{
    public UISprite _targetSprite;
	public string[] _spriteNameGroup;   
    public float _delayTime;
    public bool _doAni;
    
	void Start () 
    {
	}

    IEnumerator LoopAni()
    {
        for(int i = 0; i < _spriteNameGroup.Length; ++i)
        {
            if(_doAni)
            {
                _targetSprite.spriteName = _spriteNameGroup[i];
                yield return new WaitForSeconds(_delayTime);

                if(i == _spriteNameGroup.Length)
                {
                    i = 0; 
                }
            }
        }

        // After a full pass the coroutine starts itself again while _doAni is true. StopAni clears
        // the flag, so the current pass skips its remaining frames and then ends.
        if(_doAni)
        {
            StartCoroutine(LoopAni());
        }
    }

    void StartAni()
    {
        _doAni = true;
        // Stopping coroutines first keeps two passes from running at once when StartAni is called
        // again.
        StopAllCoroutines();
        StartCoroutine(LoopAni());
    }

    void StopAni()
    {
        _doAni = false;
    }

    void ShowResultSprite(int _value)
    {
        _targetSprite.spriteName = _spriteNameGroup[_value];
    }
}
