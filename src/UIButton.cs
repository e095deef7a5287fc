using UnityEngine;

/// <summary>
/// Interactive graphical button based on events
/// 
/// </summary>
[RequireComponent(typeof (UIElement))]
public class UIButton : MonoBehaviour, IFocusHandler
{
	/// <summary>
	/// texture for idle state
	/// </summary>
	public Texture2D textureIdle;
	
	/// <summary>
	/// texture for pressed state
	/// </summary>
	public Texture2D texturePressed;
	
	/// <summary>
	/// texture for selected state
	/// </summary>
	public Texture2D textureSelected;
	
	/// <summary>
	/// texture for disabled state
	/// </summary>
	public Texture2D textureDisabled;
	
	/// <summary>
	/// allow multiple fingers to press/release the button
	/// </summary>
	public bool allowMultiTouch;
	
	
	/// <summary>
	/// GUI texture associated with current object
	/// </summary>
	private GUITexture gfx;
	
	/// <summary>
	/// current state
	/// </summary>
	private ButtonState m_state = ButtonState.Idle;

	// object with text located in children objects
	private UITextField uitext;
	
	/// <summary>
	/// hasFocus property 
	/// </summary>
	private bool hasFocus;
	
	/// <summary>
	/// is this button is selected - if so - idle state shows the selected texture
	/// </summary>
	private bool selected;
	
	/// <summary>
	/// last finger id for single touch mode
	/// </summary>
	private int lastFingerIndex = -1;


	/// <summary>
	/// max finger distance to consider move as click
	/// </summary>
	private float maxFingerMovement = 12f;
	
	/// <summary>
	/// caches last finger down position for single touch mode
	/// </summary>
	private Vector2 fingerDownPos;
	
	


	/// <summary>
	/// Attaches events to events dispatcher
	/// </summary>
	public void OnEnable()
	{
		// These events are static. OnDisable removes the same handlers.
		FingerGestures.OnFingerDown += OnFingerDown; 
		FingerGestures.OnFingerUp += OnFingerUp;
	}

	/// <summary>
	/// Detaches events from events dispatcher
	/// </summary>
	public void OnDisable()
	{
		FingerGestures.OnFingerDown -= OnFingerDown; 
		FingerGestures.OnFingerUp -= OnFingerUp;
		
		// A button disabled while pressed would otherwise keep focus.
		ReleaseFocus();
	}
	
	/// <summary>
	/// create GUI texture object on current item
	/// </summary>
	public void Awake()
	{
		// State textures go to this GUITexture, and hit tests use its rect.
		gfx = gameObject.AddComponent<GUITexture>();
		uitext = GetComponentInChildren<UITextField>();		
		
		m_state = ButtonState.Idle;
		
		// Missing selected or disabled textures fall back to idle. This is checked only here, not
		// in SetTextures.
		if(textureSelected == null)
			textureSelected = textureIdle;

		if(textureDisabled == null)
			textureDisabled = textureIdle;
	}

	/// <summary>
	/// Load initial texture and invoke text setting
	/// </summary>
	public void Start()
	{
		UpdateTexture();
		UpdateText();
	}
	
	/// <summary>
	/// get current state
	/// </summary>
	/// <returns>current state</returns>
	public ButtonState GetState()
	{
		return m_state;	
	}
	
	/// <summary>
	/// Reloads texture for current state
	/// </summary>
	private void UpdateTexture()
	{
		// Reapplies the current state's texture, for example after selected or the textures
		// change.
		SetState(GetState());
	}

	/// <summary>
	/// Changes state of button, applying new texture from associated state texture property
	/// </summary>
	/// <param name="_newState">state enum value</param>
	public void SetState(ButtonState _newState)
	{
		switch (_newState)
		{
		case ButtonState.Idle:
			// selected only changes the Idle look.
			ApplyTexture(selected ? textureSelected : textureIdle);
			SetEnabled( true );
			break;
		case ButtonState.Pressed:
			ApplyTexture(texturePressed);
			SetEnabled( true );
			break;
		case ButtonState.Disabled:
			ApplyTexture(textureDisabled);
			// Disabled dims the text, and OnFingerDown ignores touches.
			SetEnabled( false );
			break;
		default:
			ApplyTexture(textureIdle);
			SetEnabled( true );
			break;
		}
		
		// Assigned after the switch, so SetState(GetState()) only refreshes the look.
		m_state = _newState;
	}

	/// <summary>
	/// Actually changes texture
	/// </summary>
	/// <param name="tex">new texture</param>
	private void ApplyTexture(Texture2D tex)
	{
		if(gfx == null)
			Debug.LogWarning("ui button texture is null");
		gfx.texture = tex;
	}

	/// <summary>
	/// Sets all state textures simultaneously
	/// </summary>
	/// <param name="_idle">idle state</param>
	/// <param name="_pressed">pressed state</param>
	/// <param name="_selected">selected state</param>
	/// <param name="_disabled">disabled state</param>
	public void SetTextures(Texture2D _idle, Texture2D _pressed, 
	                        Texture2D _selected, Texture2D _disabled)
	{
		textureIdle = _idle;
		texturePressed = _pressed;
		textureSelected = _selected;
		textureDisabled = _disabled;
		
		UpdateTexture();
		UpdateText();
	}
	
	// ==============================================================
	//
	// Attached events actions
	//
	// ==============================================================
	

	/// <summary>
	/// On fingers down, request focus, when button is not disabled (pressed state)
	/// or in other case (when it has disabled state) ignore event
	/// </summary>
	/// <param name="_fingerIndex"></param>
	/// <param name="_fingerPos"></param>
	private void OnFingerDown(int _fingerIndex, Vector2 _fingerPos)
	{
		// Without multitouch, only finger 0 counts.
		if(!allowMultiTouch && _fingerIndex != 0)
			return;
		
		if(m_state == ButtonState.Disabled) 
			return;
		
		// check if hit object 
		if(gfx.HitTest(_fingerPos))
		{	
			UIElement uie = gameObject.GetComponent<UIElement>();
			// Pressed state comes only from OnGetFocus, once focus is granted.
			FocusManager.RequestFocus(this, FocusPriority.UIObject, uie.zIndex);
			
			// Kept so OnFingerUp can match the same finger and measure its movement.
			lastFingerIndex = _fingerIndex;
			fingerDownPos = _fingerPos;
		}
	}

	/// <summary>
	/// Check whether the finger is up in movement range
	/// </summary>
	private bool IsDistanceInRange(Vector2 _fingerPos)
	{
		float d = (fingerDownPos - _fingerPos).sqrMagnitude;
		
		// pixels in target screen size that are taken as sensivity threshold - we must scale it to current resolution
		// (we want the sensivity to scale with size of the button)
		float max = maxFingerMovement * Screen.width / UIScaleManager.GetTargetScreenSize().x;
		
		// Squared distances are compared. With maxFingerMovement 12, target width 1024 and a
		// 2048-wide screen, max is 24 px, so d up to 576 still counts as a click.
		return d <= max*max;
	}

	
	/// <summary>
	/// Got focus handler - mainly indended to set proper state
	/// </summary>
	public void OnGetFocus()
	{
		SetState( ButtonState.Pressed );
		hasFocus = true;
	}
	
	/// <summary>
	/// On fingers up dispatch event, if following conditions are met: it has focus 
	/// for current element and this event was initialized with the same finger and mouse release was inside button bounds
	/// </summary>
	/// <param name="_fingerIndex">finger id</param>
	/// <param name="_fingerPos">finger position</param>
	/// <param name="_timeHeldDown">time spend</param>
	private void OnFingerUp(int _fingerIndex, Vector2 _fingerPos, float _timeHeldDown)
	{
		if(!allowMultiTouch && _fingerIndex != 0)
			return;
		
		if(hasFocus && lastFingerIndex == _fingerIndex 		// hasFocus should be checked first to filter finger ups for other buttons
			&& gfx.HitTest( _fingerPos ) && IsDistanceInRange(_fingerPos))	// then we check position
		{
			DispatchEvent( CustomEvent.ButtonClick );
			// Cleared only after a click.
			lastFingerIndex = -1;
		}
		
		// Any finger-up returns Pressed to Idle, even without a click. Disabled is left as it is.
		if( GetState() == ButtonState.Pressed )
			SetState(ButtonState.Idle);
		
		// Focus is released on every finger-up this button handles.
		ReleaseFocus();
	}	
	
	void ReleaseFocus()
	{
		if (hasFocus)
			FocusManager.ReleaseFocus(this);
		
		hasFocus = false;
	}
	
	public void OnDestroy()
	{
		ReleaseFocus();
	}

	/// <summary>
	/// Dispatch event via event dispatcher
	/// </summary>
	/// <param name="_eventType">EventType enum value</param>
	private void DispatchEvent(CustomEvent _eventType)
	{
		// The click sound plays even when no listener exists.
		SoundPlayer.Instance.Play( SoundPlayer.ESound.ButtonClick );
		
		// Every EventListener on this object gets the event, in GetComponents order.
		EventListener[] components = GetComponents<EventListener>();
		if (components == null || components.Length == 0)
		{
			print("button has no listeners... click will do nothing");
		}
		else
		{
			for (int i = 0; i < components.Length; ++i)
			{
				components[i].HandleEvent( _eventType );
			}
		}
	}

	/// <summary>
	/// Updates text containing by UIText object
	/// </summary>
	private void UpdateText()
	{
		if(uitext == null)
			return;
		
		if(gfx == null || gfx.texture == null)
			uitext.SetDimension(0, 0);
		else
			uitext.SetDimension(gfx.texture.width, gfx.texture.height);
	}
	
	
	/// <summary>
	/// Set enabled property in children objects based on the state: disabled or not
	/// </summary>
	/// <param name="_enabled">the state of children</param>
	private void SetEnabled(bool _enabled)
	{
		// Disabled text is drawn at half alpha.
		float alpha = _enabled ? 1f : 0.5f;
		
		if( uitext != null ) uitext.fontColor.a = alpha;
	}


	/// <summary>
	/// Setting selected state
	/// </summary>
	public void SetSelected(bool _selected)
	{
		selected = _selected;
		UpdateTexture();
		UpdateText();
	}

}

public enum ButtonState
{
	Idle,
	Pressed,
	Disabled
}
