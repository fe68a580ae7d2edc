/*
 * Turns touches, or the left mouse button when SimulateTouch is set, into JoystickValue from a
 * virtual stick on the left of the screen and RotationValue from drags on the right. A Dynamic
 * stick appears where a finger lands in the left area. A Static stick starts only when a press
 * begins over the joystick object. Each stick follows one finger id in uiCamera world space and is
 * clamped to MaxAmount from its base. Start stores the instance used by the static SetSensitivity
 * and Pause, so those calls need Start to have run.
 */
using UnityEngine;
using System;

public class TouchController : MonoBehaviour {
	public bool SimulateTouch;
	[Serializable]
	public class JoystickClass
	{
		public enum TypeJoystick {Dynamic, Static}
		public TypeJoystick Type;
		public GameObject Joy;
		public GameObject Stick;	
		public DynamicJoystickClass DynamicJoystick;
		public StaticJoystickClass StaticJoystick;
		/// <summary>
		/// How far the stick may move from its base in uiCamera world units; this also bounds the
		/// length of JoystickValue.
		/// </summary>
		[Range(0.1f,1)]
		public float MaxAmount = 0.1f;
	}
	public JoystickClass Joystick;

	[Serializable]
	public class DynamicJoystickClass
	{
		/// <summary>
		/// -1 means no finger owns the stick.
		/// </summary>
		public int MoveId = -1;
		public bool Moved;
		public Rect MotionAreaJoystick;
	}
	
	
	[Serializable]
	public class StaticJoystickClass
	{
		public int MoveId = -1;
		public bool Moved;
		public Vector2 JoyPosition;
		public Vector2 StickPosition;
	}
	
	
	public Camera uiCamera;
	
	/// <summary>
	/// Stick offset from the base, no longer than MaxAmount, and zero after release.
	/// </summary>
	public Vector2 JoystickValue;
	/// <summary>
	/// Look delta for the current frame, scaled by Sensitivity and Time.smoothDeltaTime; zero after
	/// release.
	/// </summary>
	public Vector2 RotationValue;
	
	static TouchController instance;
	
	int RotationFingerId = -1;
	
	public Vector2 Sensitivity = new Vector2(1,1);
	
	Rect RotationMotionArea;
	Vector3 RotationLastPos;
	
	/// <summary>
	/// Goes through the instance set in Start, so a call before Start throws.
	/// </summary>
	public static void SetSensitivity(Vector2 sensitivity)
	{
		instance.Sensitivity = sensitivity;
	}

	/// <summary>
	/// Called on every pause toggle: stops the controller, or starts it again, with no stick or
	/// rotation left over.
	/// </summary>
	public static void Pause()
	{
		instance.enabled = !instance.enabled;
		instance.JoystickValue = Vector2.zero;
		instance.RotationValue = Vector2.zero;
	}

	void Start()
	{
		instance = this;

		if(Joystick.Type == JoystickClass.TypeJoystick.Dynamic)
		{
			Joystick.Joy.SetActive(false);
			Joystick.Stick.SetActive(false);
		}
		// The joystick area spans x 0 to width/2 - 50 and the rotation area x width/2 - 45 to the
		// right edge. At 1280 pixels wide that is 0–590 and 595–1280, with a 5-pixel strip in
		// neither.
		Joystick.DynamicJoystick.MotionAreaJoystick = new Rect(0, 0 , Screen.width/2 - 50, Screen.height);
		// StickPosition is where a released static stick returns.
		Joystick.StaticJoystick.JoyPosition = Joystick.Joy.transform.position;
		Joystick.StaticJoystick.StickPosition = Joystick.Stick.transform.position;
		RotationMotionArea = new Rect(Screen.width/2 - 45 , 0, Screen.width/2 +45, Screen.height);
	}
	
	/// <summary>
	/// With SimulateTouch set, touches are not read; otherwise the mouse is ignored.
	/// </summary>
	void Update()
	{
		if(SimulateTouch)
		{
			InputMouse();
		}
		else
		{
			InputTouch();
			InputRotation();
		}
	}

	
	void InputTouch()
	{
		if(Joystick.Type == JoystickClass.TypeJoystick.Dynamic)
		{
			InputDynamicJoystick();
		}
		else
		{
			InputStaticJoystick();
		}
	}
	
	/// <summary>
	/// Each touch is tested against all three phase groups in turn. A new touch in the joystick
	/// area takes ownership, even from a finger already holding it, and moves the base there.
	/// </summary>
	void InputDynamicJoystick()
	{
		int i = 0;
		int touchCount = Input.touchCount; 
	
		for (i = 0; i < touchCount; i ++) {
			Touch curTouch = Input.GetTouch(i); 
			if(curTouch.phase == TouchPhase.Began)
			{
				if(Joystick.DynamicJoystick.MotionAreaJoystick.Contains(curTouch.position))
				{
					Joystick.DynamicJoystick.MoveId = curTouch.fingerId;
					if(!Joystick.DynamicJoystick.Moved)
					{
						Joystick.Joy.SetActive(true);
						Joystick.Stick.SetActive(true);
						Joystick.DynamicJoystick.Moved = true;
					}
					Vector2 Pos = curTouch.position;
					// Pixels are divided by screen size and clamped to viewport 0–1 before
					// uiCamera maps them to world space, so a touch past the screen edge pins to
					// the edge.
					Pos.x = Mathf.Clamp01(Pos.x/Screen.width);
					Pos.y = Mathf.Clamp01(Pos.y/Screen.height);
					Joystick.Joy.transform.position = uiCamera.ViewportToWorldPoint(Pos);
				}
			}
			if(curTouch.phase == TouchPhase.Stationary || curTouch.phase == TouchPhase.Moved)
			{
				if(Joystick.DynamicJoystick.MoveId == curTouch.fingerId)
				{
					Vector3 Pos = curTouch.position; 
					Pos.x = Mathf.Clamp01(Pos.x/Screen.width);
					Pos.y = Mathf.Clamp01(Pos.y/Screen.height);
					Joystick.Stick.transform.position = uiCamera.ViewportToWorldPoint( Pos); 
					Joystick.Stick.transform.position = ClampStick(Joystick.Joy.transform.position, Joystick.Stick.transform.position);
					// Storing the Vector3 difference in the Vector2 drops z.
					JoystickValue = Joystick.Stick.transform.position - Joystick.Joy.transform.position;
				}
			}
			if(curTouch.phase == TouchPhase.Canceled || curTouch.phase == TouchPhase.Ended)
			{
				if(Joystick.DynamicJoystick.MoveId == curTouch.fingerId)
				{
					Joystick.DynamicJoystick.MoveId = -1;
					Joystick.DynamicJoystick.Moved = false;
					Joystick.Joy.SetActive(false);
					Joystick.Stick.SetActive(false);
					JoystickValue = Vector2.zero;
					Joystick.Stick.transform.position = Joystick.Joy.transform.position;
				}
			}
		}
	}
	
	
	
	void InputStaticJoystick()
	{
		int i = 0;
		int touchCount = Input.touchCount; 
	
		for (i = 0; i < touchCount; i ++) {
			Touch curTouch = Input.GetTouch(i); 
			if(curTouch.phase == TouchPhase.Began)
			{
				// UICamera.hoveredObject must be the joystick object when the touch begins.
				if(UICamera.hoveredObject == Joystick.Joy)
				{
					Joystick.StaticJoystick.MoveId = curTouch.fingerId;
					Joystick.StaticJoystick.Moved = true;
					Joystick.Stick.transform.position = curTouch.position;
				}
			}
			if(curTouch.phase == TouchPhase.Stationary || curTouch.phase == TouchPhase.Moved)
			{
				if(Joystick.StaticJoystick.Moved)
				{
					if(Joystick.StaticJoystick.MoveId == curTouch.fingerId)
					{
						Vector3 Pos = curTouch.position; 
						Pos.x = Mathf.Clamp01(Pos.x/Screen.width);
						Pos.y = Mathf.Clamp01(Pos.y/Screen.height);
						Joystick.Stick.transform.position = uiCamera.ViewportToWorldPoint(Pos); 
						Joystick.Stick.transform.position = ClampStick(Joystick.Joy.transform.position, Joystick.Stick.transform.position);
						JoystickValue = Joystick.Stick.transform.position - Joystick.Joy.transform.position;
					}
				}
			}
			if(curTouch.phase == TouchPhase.Canceled || curTouch.phase == TouchPhase.Ended)
			{
				// MoveId keeps its value, but Moved set to false stops further stick moves until a
				// new press.
				if(Joystick.StaticJoystick.MoveId == curTouch.fingerId)
				{
					JoystickValue = Vector2.zero;
					Joystick.StaticJoystick.Moved = false;
					Joystick.Stick.transform.position = Joystick.StaticJoystick.StickPosition;
				}
			}
		}
	}
	
	/// <summary>
	/// Repeats the touch logic with the left mouse button, checking press, hold and release
	/// separately in the same frame.
	/// </summary>
	void InputMouse()
	{
		if(Joystick.Type == JoystickClass.TypeJoystick.Dynamic)
		{
			if(Joystick.DynamicJoystick.MotionAreaJoystick.Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
			{
				if(!Joystick.DynamicJoystick.Moved)
				{
					Joystick.Joy.SetActive(true);
					Joystick.Stick.SetActive(true);
				}
				Joystick.DynamicJoystick.Moved = true;
				Vector3 Pos = Input.mousePosition;
				Pos.x = Mathf.Clamp01(Pos.x/Screen.width);
				Pos.y = Mathf.Clamp01(Pos.y/Screen.height);
				Joystick.Joy.transform.position = uiCamera.ViewportToWorldPoint(Pos);
			}
			if(Joystick.DynamicJoystick.Moved && Input.GetMouseButton(0))
			{
				Vector3 Pos = Input.mousePosition;
				Pos.x = Mathf.Clamp01(Pos.x/Screen.width);
				Pos.y = Mathf.Clamp01(Pos.y/Screen.height);
				Joystick.Stick.transform.position = uiCamera.ViewportToWorldPoint(Pos);
				Joystick.Stick.transform.position = ClampStick(Joystick.Joy.transform.position, Joystick.Stick.transform.position);
				JoystickValue = Joystick.Stick.transform.position - Joystick.Joy.transform.position;
			}
			if(Input.GetMouseButtonUp(0))
			{
				Joystick.DynamicJoystick.Moved = false;
				Joystick.Joy.SetActive(false);
				Joystick.Stick.SetActive(false);
				JoystickValue = Vector2.zero;
				Joystick.Stick.transform.position = Joystick.Joy.transform.position;
			}
		}
		if(Joystick.Type == JoystickClass.TypeJoystick.Static)
		{
			if(Input.GetMouseButtonDown(0))
			{
				if(UICamera.hoveredObject == Joystick.Joy)
				{
					Joystick.StaticJoystick.Moved = true;
					Joystick.Stick.transform.position = Input.mousePosition;
				}
			}
			if(Joystick.StaticJoystick.Moved && Input.GetMouseButton(0))
			{
				if(Joystick.StaticJoystick.Moved)
				{
					Vector3 Pos = Input.mousePosition;
					Pos.x = Mathf.Clamp01(Pos.x/Screen.width);
					Pos.y = Mathf.Clamp01(Pos.y/Screen.height);
					Joystick.Stick.transform.position = uiCamera.ViewportToWorldPoint(Pos);
					Joystick.Stick.transform.position = ClampStick(Joystick.Joy.transform.position, Joystick.Stick.transform.position);
					JoystickValue = Joystick.Stick.transform.position - Joystick.Joy.transform.position;
				}
			}
			if(Input.GetMouseButtonUp(0))
			{
				JoystickValue = Vector2.zero;
				Joystick.StaticJoystick.Moved = false;
				Joystick.Stick.transform.position = Joystick.StaticJoystick.StickPosition;
			}
		}
		if(RotationMotionArea.Contains(Input.mousePosition))
		{
			if(Input.GetMouseButtonDown(0))
			{
				// Mouse rotation drags are marked with id 1, which the hold and release checks
				// below test for.
				RotationFingerId = 1;
				RotationLastPos = Input.mousePosition;
			}
		}
		if(Input.GetMouseButton(0))
		{
			if(RotationFingerId == 1)
			{
				Vector3 Pos = Input.mousePosition;
				// Pixel delta since the last frame × sensitivity × smoothed frame time: a 10-pixel
				// move at sensitivity 1 and 0.016 s gives 0.16.
				RotationValue.x = (Pos.x - RotationLastPos.x) * Sensitivity.x * Time.smoothDeltaTime;
				RotationValue.y = (Pos.y - RotationLastPos.y) * Sensitivity.y * Time.smoothDeltaTime;
				RotationLastPos = Input.mousePosition;
			}
		}
		if(Input.GetMouseButtonUp(0))
		{
			if(RotationFingerId == 1)
			{
				RotationValue = Vector2.zero;
				RotationFingerId = -1;
			}
		}
	}
	
	/// <summary>
	/// Pulls a point back onto the circle of radius MaxAmount around p. With p at the origin, (0.3,
	/// 0.4, 0) is 0.5 away, and MaxAmount 0.1 gives (0.06, 0.08, 0). A point within range is
	/// returned unchanged.
	/// </summary>
	Vector3 ClampStick(Vector3 p, Vector3 downPosition)
	{
		if(Vector3.Distance(p, downPosition) > Joystick.MaxAmount)
		{
			Vector3 direction =  downPosition - p;
			direction.Normalize();
			return direction * Joystick.MaxAmount + p;
		}
		return downPosition;
	}
	
	/// <summary>
	/// A touch that begins in the rotation area takes over rotation, replacing any earlier finger.
	/// </summary>
	void InputRotation()
	{
		int i = 0;
		int touchCount = Input.touchCount; 
	
		for (i = 0; i < touchCount; i ++) {
			Touch curTouch = Input.GetTouch(i); 
			if(curTouch.phase == TouchPhase.Began)
			{
				if(RotationMotionArea.Contains(curTouch.position))
				{
					RotationFingerId = curTouch.fingerId;
				}
			}
			if(curTouch.phase == TouchPhase.Stationary || curTouch.phase == TouchPhase.Moved)
			{
				if(RotationFingerId == curTouch.fingerId)
				{
					// Uses the touch's own frame delta, so a Stationary finger gives zero rotation
					// for that frame.
					Vector2 d = curTouch.deltaPosition;
					RotationValue.x = d.x * Sensitivity.x * Time.smoothDeltaTime;
					RotationValue.y = d.y * Sensitivity.y * Time.smoothDeltaTime;
				}
			}
			if(curTouch.phase == TouchPhase.Canceled || curTouch.phase == TouchPhase.Ended)
			{
				if(RotationFingerId == curTouch.fingerId)
				{
					RotationValue = Vector2.zero;
					RotationFingerId = -1;
				}
			}
		}
	}
}
