/*
 * Runs a stroking minigame for one animal, either with a brush item or by hand. Setup points the
 * animal at its brush target and moves the camera. Without an item it asks for input focus at
 * once; with an item, focus is requested when a drag begins. While the game is active, each drag
 * move over the animal adds its screen-normalized length to strokeDistance and to the progress
 * bar. Reaching maxStroke uses the item or applies nonItemStrokeProperties, then stops the game.
 * Recent finger deltas also set the animal's animation speed each frame, and OnDestroy undoes the
 * camera, zoom, focus and animation changes.
 */
using UnityEngine;

public class StrokeMinigame : MonoBehaviour, IFocusHandler
{
    public ParticleSystem strokeEffect = null;
    public UIElement brushImage;
	public UIProgressBar progressBar;
	public GameObject progressBarBgBrush;
	public GameObject progressBarBgStroke;
	public Properties nonItemStrokeProperties;

    private Animal animal = null;
    private Item item = null;
    private bool strokeWithItem = false;

    private bool hasFocus = false;
    private bool gameActive = false;
	/// <summary>
	/// Ring buffer of the latest 20 movement samples. Its average is the finger speed that drives
	/// the animation.
	/// </summary>
	private float[] fingerDeltas = new float[20];
	private int nextDeltaIndex = 0;
    private bool fingerMoved = false;
	/// <summary>
	/// Accumulated stroke length in screen units. The game ends when it reaches maxStroke.
	/// </summary>
	private float strokeDistance = 0;
    private float sensitivity = 20.0f;
    private float minAnimSpeed = 0.3f;
    private float maxStroke = 4;

    public void Setup(Animal _animal, Item _item)
    {
        animal = _animal;
        item = _item;

        SkipAni();

        AnimalBox box = animal.GetBox();
        AnimalTarget brushTarget = box.GetTargetByType(AnimalTargetType.StrokeBrush);
        animal.GetFollower().target = brushTarget;

        strokeEffect.transform.parent = animal.transform;
		strokeWithItem = (_item != null);
		
		// Without an item, no drag is needed to get focus. With an item, OnDragBegin requests it.
		if (!strokeWithItem) {
			print("stroking game without item");
	        FocusManager.RequestFocus(this, FocusPriority.Minigame);
        }

		CameraTarget camTarget = GetComponent<CameraTarget>();
		camTarget.targetCamera = box.strokeCamera;
		CameraControl.GetInstance().SetTarget( gameObject );
		
		progressBarBgBrush.SetActiveRecursively( strokeWithItem );
		progressBarBgStroke.SetActiveRecursively( !strokeWithItem );

        // Zoom by click and by swipe stay off while the minigame exists, and OnDestroy turns them
        // back on.
        ClickBehaviorZoomTo.isEnabled = false;
        SwipeBehaviorZoomTo.isEnabled = false;

        animal.SetColliderEnabled(true);
	}
	
    public void Awake()
    {
		strokeEffect.gameObject.active = true;
        strokeEffect.enableEmission = false;
        
        brushImage.gameObject.active = false;
    }

	public void Update () 
	{
		UpdateFingerSpeedTracking();
        // The inventory is hidden every frame while the minigame runs. OnDestroy shows it again
        // only when still in game.
        Inventory.SetActive(false);
	}

    public void OnEnable()
    {
        FingerGestures.OnFingerDragBegin += OnDragBegin;
        FingerGestures.OnFingerDragMove += OnDragMove;
        FingerGestures.OnFingerDragEnd += OnDragEnd;
    }

    public void OnDisable()
    {
        FingerGestures.OnFingerDragBegin -= OnDragBegin;
        FingerGestures.OnFingerDragMove -= OnDragMove;
        FingerGestures.OnFingerDragEnd -= OnDragEnd;
    }

    public void OnDragBegin(int _fingerIndex, Vector2 _fingerPos, Vector2 _startPos)
    {
        Debug.Log("requesting stroke focus");
        FocusManager.RequestFocus(this, FocusPriority.Minigame);
    }

    public void OnGetFocus()
    {
        Debug.Log("got stroke focus");
        gameActive = true;
        hasFocus = true;

        brushImage.gameObject.active = strokeWithItem;
    }

	public void OnDragMove(int _fingerIndex, Vector2 _fingerPos, Vector2 _delta)
	{
        if (gameActive && strokeWithItem)
        {
            UpdateBrushImagePosition(_fingerPos);
        }

        // A move off the animal stops the particles and skips both the distance update and the end
        // check.
        if (!IsFingerOverDog(_fingerPos))
        {
            print("stroke outside of dog");
            strokeEffect.enableEmission = false;
            return;
        }

        if (gameActive) 
        {
			RaycastHit hitInfo = ClickRayCast.GetHitInfo();

			strokeEffect.transform.position = hitInfo.point;
	        strokeEffect.enableEmission = true;

            // Dividing by the screen size makes progress independent of resolution, so a drag
            // across the whole width adds 1.
            _delta.x /= Camera.main.GetScreenWidth();
            _delta.y /= Camera.main.GetScreenHeight();
            float delta = _delta.magnitude;
            AddFingerDelta(delta);
            strokeDistance += delta;

            fingerMoved = true;
            
            progressBar.fill = strokeDistance / maxStroke;
        }

		// Checked on every move over the animal, while strokeDistance only grows when gameActive
		// is set.
		if (strokeDistance >= maxStroke)
		{
			if (strokeWithItem)
            {
				animal.UseItem(item);
                animal.props.gotBrushedToday = true;
            }
            else
            {
                animal.props.properties.Apply(nonItemStrokeProperties);
            }
		MinigameManager.StopGame();

            // The final distance, which may overshoot maxStroke by the last delta, is added to the
            // achievement total.
            Game.GetSaveData().achievementData.totalStrokeDistance += strokeDistance;

        }
	}

	public void OnDragEnd(int _fingerIndex, Vector2 _fingerPos)
	{
		strokeEffect.enableEmission = false;

        brushImage.gameObject.active = false;

        // Focus is released at the end of every drag, so each new drag asks for it again in
        // OnDragBegin.
        if (hasFocus)
        {
            FocusManager.ReleaseFocus(this);
            hasFocus = false;
        }
	}

    private void UpdateBrushImagePosition(Vector2 _fingerPos)
    {
        GUITexture gt = brushImage.guiTexture;

        Rect screenRect = new Rect(_fingerPos.x, _fingerPos.y, 0f, 0f);
        screenRect = UIScaleManager.ReverseApplyScaleInfo(screenRect);

        print("uiPos: " + screenRect);

        int imageWidth = 0;
        int imageHeight = 0;
        if (gt.texture != null)
        {
            imageWidth = gt.texture.width;
            imageHeight = gt.texture.height;
        }
        Vector2 targetPos = new Vector2();
        // Centers the image on the finger. For example, a point at (300, 400) with a 64x64 texture
        // gives (268, 368). Without a texture, no offset is applied.
        targetPos.x = screenRect.x - (imageWidth / 2);
        targetPos.y = screenRect.y - (imageHeight / 2);

        print("screenPos: " + targetPos);

        brushImage.position = targetPos;
    }

    private bool IsFingerOverDog(Vector2 _fingerPos)
    {
        GameObject go = ClickRayCast.GetObjectUnderPoint((int)_fingerPos.x, (int)_fingerPos.y);

        // Only a hit on the animal's own game object counts. Any other object under the point
        // returns false.
        bool foundDog = (go == animal.gameObject);
        return foundDog;
    }

	private float GetFingerSpeed()
	{
		float speed = 0.0f;
		for (int i = 0; i < fingerDeltas.Length; i++)
		{
			speed += fingerDeltas[i];
		}
		// Averages all 20 slots, including zeros from idle frames, so the speed falls off
		// gradually after the finger stops.
		return speed / fingerDeltas.Length;
	}

	private void AddFingerDelta(float _delta)
	{
		fingerDeltas[nextDeltaIndex] = _delta;
		nextDeltaIndex ++;
		if (nextDeltaIndex >= fingerDeltas.Length) {
			nextDeltaIndex = 0;
		}
	}

	public void UpdateFingerSpeedTracking()
	{
        // A frame without movement records a zero, so the average decays.
        if (!fingerMoved)
        {
            AddFingerDelta(0f);
        }
        fingerMoved = false;


		float animSpeed = 1.0f;
        if (gameActive)
        {
            // Example: if all 20 samples are 0.01, the speed is 0.01 and the animation runs at
            // 0.01 * 20 + 0.3 = 0.5.
            animSpeed = (GetFingerSpeed() * sensitivity) + minAnimSpeed;
        }
		
		if (animal != null)
		{
            foreach(AnimationState animState in animal.gameObject.animation)
            {
                animState.speed = animSpeed;
            }
		}
	}

    public void OnDestroy()
    {
        // Cleared first, so the UpdateFingerSpeedTracking call below resets every animation to
        // speed 1.
        gameActive = false;
        ClickBehaviorZoomTo.isEnabled = true;
        SwipeBehaviorZoomTo.isEnabled = true;

        if (strokeEffect != null)
        {
            strokeEffect.enableEmission = false;
            Destroy(strokeEffect.gameObject);
            strokeEffect = null;
        }
        
        if (hasFocus)
        {
            FocusManager.ReleaseFocus(this);
            hasFocus = false;
        }

        SkipAni();

        UpdateFingerSpeedTracking();

        // Back in the main menu neither the items nor the camera return to the game.
        if (animal != null && Game.GetMenuController().isIngame)
        {
            Inventory.SetActive(true);
            CameraControl cam = Camera.main.GetComponent<CameraControl>();
            if (cam != null)
            {
                cam.UseTempTargetNow();
            }

            CameraControl.GetInstance().SetTarget(animal.GetBox().gameObject);
        }

        // The animal is sent back to its pose target even when the game is no longer in progress.
        if (animal != null)
        {
            animal.SetToTarget(animal.GetBox().GetTargetByType(AnimalTargetType.Pose));
        }
    }

    private void SkipAni()
    {
        if (animal != null)
        {
            AnimationQueue queue = (AnimationQueue)animal.GetComponent(typeof(AnimationQueue));
            queue.ClearQueue();
            queue.SkipAnimation();
        }
    }
}
