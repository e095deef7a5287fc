/*
 * Drives a vertical slider. A touch on the handle's GUITexture requests focus and records the
 * finger. Moves of that finger are turned from screen pixels into layout units and snapped to a
 * step from 0 to maxValue, which places the handle. A lifted finger returns the look to Idle and
 * gives focus back. hasFocus is set only by OnGetFocus, so focus is released only after it was
 * recorded.
 */
using UnityEngine;

[RequireComponent(typeof(UIElement))]
public class UIButtonSlider : MonoBehaviour, IFocusHandler
{
	public float slideDistance = 300;
	public int maxValue = 4;
	public int startValue = 1;
	public Texture2D textureIdle;
	public Texture2D texturePressed;
	public Texture2D textureDisabled;
	public bool allowMultiTouch = false;
	public int currentSliderValue;
	public UIElement handleUIElement;

	GUITexture gfx;
	UIElement uiElement;
	ButtonState m_state;
	bool hasFocus = false;

	/// <summary>
	/// Finger that started the drag, or -1 while no drag is running; moves from any other finger
	/// are ignored.
	/// </summary>
	int lastFingerIndex = -1;

	public void OnEnable()
	{
		// hook fingergesture events 
		FingerGestures.OnFingerDown += OnFingerDown;
		FingerGestures.OnFingerUp += OnFingerUp;
		FingerGestures.OnFingerMove += OnFingerMove;
	} // OnEnable()


	public void OnDisable()
	{
		// unhook finger gesture events
		FingerGestures.OnFingerDown -= OnFingerDown;
		FingerGestures.OnFingerUp -= OnFingerUp;
		FingerGestures.OnFingerMove -= OnFingerMove;
		ReleaseFocus();
	} // OnDisable()

	public void Awake()
	{

		// Awake caches the handle's GUITexture before Start and the touch handlers use it.
		gfx = handleUIElement.gameObject.GetComponent<GUITexture>();
		uiElement = gameObject.GetComponent<UIElement>();

		m_state = ButtonState.Idle;

		if (textureDisabled == null)
		{
			// Use normal state as disabled as well
			textureDisabled = textureIdle;
		}
	}

	public void Start()
	{
		this.SetState(m_state);
		SetHandleSubdiv(startValue);
	}

	public void SetState(ButtonState _newState)
	{
		switch (_newState)
		{
			case ButtonState.Idle:
				ApplyTexture(textureIdle);
				break;

			case ButtonState.Pressed:
				ApplyTexture(texturePressed);

				// Some eyecandy
				if (m_state != ButtonState.Pressed)
				{
					SoundPlayer.Instance.Play(SoundPlayer.ESound.ButtonClick);
				}
				break;

			case ButtonState.Disabled:
				ApplyTexture(textureDisabled);
				break;

			default:
				ApplyTexture(textureIdle);
				break;
		}

		m_state = _newState;
	}

	private void ApplyTexture(Texture2D tex)
	{
		if (gfx == null)
		{
			Debug.LogWarning("ui button texture is null");
		}
		gfx.texture = tex;
	}

	void OnFingerDown(int _fingerIndex, Vector2 _fingerPos)
	{
		if (!allowMultiTouch && _fingerIndex != 0)
		{
			return;
		}
		if (m_state == ButtonState.Disabled)
		{
			return;
		}

		// The hit test is against the handle's texture, so touching elsewhere on the track starts
		// no drag.
		if (gfx.HitTest(_fingerPos))
		{
			UIElement element = gameObject.GetComponent<UIElement>();
			FocusManager.RequestFocus(this, FocusPriority.UIObject, element.zIndex);
			lastFingerIndex = _fingerIndex;
		}
	}

	public void OnGetFocus()
	{
		SetState(ButtonState.Pressed);
		hasFocus = true;
	}


	void OnFingerMove(int _fingerIndex, Vector2 _fingerPos)
	{
		if ((!allowMultiTouch && _fingerIndex != 0) || lastFingerIndex != _fingerIndex)
		{
			return;
		}

		Rect fingerRect = new Rect(_fingerPos.x, _fingerPos.y, 0, 0);
		fingerRect = UIScaleManager.ReverseApplyScaleInfo(fingerRect);

		Vector2 pos = uiElement.GetAccumulatedPosition();

		// Height of the finger above the element as a fraction of the track: with slideDistance
		// 300 and maxValue 4, a finger 150 units up gives 0.5, which floors to step 2.
		float distance = (fingerRect.y - pos.y) / slideDistance;
		distance = Mathf.Clamp01(distance);

		int subDivIdx = Mathf.FloorToInt(maxValue * distance);

		SetHandleSubdiv(subDivIdx);
	}

	void SetHandleSubdiv(int _subdiv)
	{
		currentSliderValue = _subdiv;
		// Inverse of the step mapping, as the handle's local offset: step 2 of 4 on a 300 track
		// sits at y 150.
		handleUIElement.position = new Vector2(0, (_subdiv * slideDistance) / maxValue);
	}

	void OnFingerUp(int _fingerIndex, Vector2 _fingerPos, float _timeHeldDown)
	{
		if (!allowMultiTouch && _fingerIndex != 0)
		{
			return;
		}

		if (lastFingerIndex == _fingerIndex)
		{
			lastFingerIndex = -1;
		}

		if (m_state == ButtonState.Pressed)
			SetState(ButtonState.Idle);

		ReleaseFocus();
	}

	void ReleaseFocus()
	{
		if (hasFocus)
		{
            FocusManager.ReleaseFocus(this);
		}
		hasFocus = false;
	}

	public void OnDestroy()
	{
		ReleaseFocus();
	}
}
