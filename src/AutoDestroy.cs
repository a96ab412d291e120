using UnityEngine;

/// <summary>
/// Destroys its object _delayTime seconds after it is first enabled.
/// </summary>
public class AutoDestroy : MonoBehaviour
{
	public float _delayTime = 1.0f;

	void Start()
	{
		Destroy(gameObject, _delayTime);
	}
}
