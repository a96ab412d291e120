/*
 * Drives the main camera in one of two modes switched by TurnTap. In tap mode, mouse clicks
 * raycast into the scene, spawn a tap effect, report the tap to the system manager, and add a
 * boss-hit effect on objects tagged BossMonster. In drag mode, a single touch pans the camera
 * unless UI work has locked it. ZoomIn and ZoomOut step the field of view.
 */
using UnityEngine;

public class TouchCamera : MonoBehaviour
{
	private Camera _camera;
	private Vector2 nowPos;
	private Vector2 prePos;
	private Vector3 movePos;
	private float Speed = 0.03f;
	public GameObject _tapFx;
	public GameObject _bossHitFx;
	/// <summary>
	/// True means tap mode and false means drag mode; Start begins in tap mode.
	/// </summary>
	bool _onDrag;
	/// <summary>
	/// Set by UiOnDragOff and cleared by UiOffDragOn so that panning pauses while a UI panel is in
	/// use.
	/// </summary>
	bool _onWorkingUi;
	UISprite _iconOnDrag;
	/// <summary>
	/// Field of view in degrees, kept between 15 and 30 in steps of 5, starting at 25.
	/// </summary>
	int _zoomLv;

	void Start ()
	{
		_camera = GetComponent<Camera>();
		_zoomLv = 25;
		_onDrag = true;
		_iconOnDrag = GameObject.Find ("Icon_OnDrag").GetComponent<UISprite>();
		IconColor ();

	}
	
	void Update ()
	{
		if (!_onDrag) {

			if (Input.touchCount == 1 && !_onWorkingUi) {
		
				Touch _tap = Input.GetTouch (0);
		
				if (_tap.phase == TouchPhase.Began) {
					prePos = _tap.position - _tap.deltaPosition;
				} else if (_tap.phase == TouchPhase.Moved) {
					nowPos = _tap.position - _tap.deltaPosition;
					// The camera moves opposite to the finger at 0.03 units per pixel, so a 100 px
					// rightward drag shifts it 3 units along local -x and the scene follows the
					// finger.
					movePos = (Vector3)(prePos - nowPos) * Speed;
					GetComponent<Camera>().transform.Translate (movePos);
					prePos = _tap.position - _tap.deltaPosition;
				} else if (_tap.phase == TouchPhase.Ended) {
				}
		
			} 
		} else {
			if (Input.GetMouseButtonDown (0)) {
				RaycastHit hit;
				Ray ray = _camera.ScreenPointToRay (Input.mousePosition);
				if (Physics.Raycast (ray, out hit)) {
					GameObject _fx = Instantiate (_tapFx, hit.point, _tapFx.transform.rotation) as GameObject;
					_fx.SetActive (true);

					SystemMgr._systemMgr.SendMessage ("SubmitTap");

					if (hit.transform.gameObject.tag == "BossMonster") {
						GameObject _fx_boss = Instantiate (_bossHitFx, hit.point, _tapFx.transform.rotation) as GameObject;
						_fx_boss.SetActive (true);

					}


				}
			}

		}
		
		
	}

	void TurnTap ()
	{
		if (_onDrag) {
			_onDrag = false;
		} else if (!_onDrag) {
			_onDrag = true;
		}

		IconColor();
	}

	void UiOnDragOff ()
	{

		_onWorkingUi = true;
	}

	void UiOffDragOn ()
	{
		_onWorkingUi = false;
	}

	void IconColor ()
	{
		if (_onDrag) {
			// The grey, translucent icon marks tap mode and opaque white marks drag mode.
			_iconOnDrag.color = new Color (0.5f, 0.5f, 0.5f, 0.7f);
		} else if (!_onDrag) {
			_iconOnDrag.color = new Color (1,1,1,1);
		}
	}

	void ZoomIn ()
	{
		// From 25, two calls reach 20 and then 15, and later calls change nothing.
		if (_zoomLv > 15) {
			_zoomLv -= 5;
			_camera.fieldOfView = _zoomLv;	
		}

	}

	void ZoomOut ()
	{
		// From 25, one call reaches 30, and later calls change nothing.
		if (_zoomLv < 30) {
			_zoomLv += 5;
			_camera.fieldOfView = _zoomLv;
		}

	}
}
