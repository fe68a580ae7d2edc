/*
 * Drives a first-person puzzle player by feeding summed axis input and the A, B and jump buttons
 * into the UFPS event handler each frame. It also raycasts from the screen centre to tint the A
 * and B backgrounds by what is aimed at. A press of A or B casts again and dispatches on the tag
 * of the hit object's parent, or on its own tag when it has no parent, to a cube handler. A passes
 * true and B passes false, so each handler gives the two buttons opposite actions. Picked-up cubes
 * shrink into a hidden stock counted by Cubes and are placed back last in, first out.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class PlayerShooter : MonoBehaviour 
{
	public vp_FPPlayerEventHandler Player;
	
	/// <summary>
	/// Stock of picked-up cubes whose shrink has finished; in this class only ParkCube raises it
	/// and only a placement lowers it.
	/// </summary>
	public int Cubes;
	/// <summary>
	/// Mask for all three raycasts in this class: tinting, A and B.
	/// </summary>
	public LayerMask Layer;
	
	public VCButtonBase ButtonA;
	public VCButtonBase ButtonB;
	public VCButtonBase Jump;
		
	public UISprite SpriteA;
	public UISprite SpriteB;

	public float AlphaButtons = 0.85f;
	private float SpeedColor = 5f;
	
	/// <summary>
	/// Pushed when a shrink starts and read at index Cubes - 1 on placement, so the last cube
	/// counted is the first put back.
	/// </summary>
	private List<GameObject> CubesPickedUp = new List<GameObject>();
	private GameObject PickingUpCube;
	
	private CharacterController mCharacterController;
		
	/// <summary>
	/// Set by ParkCube and cleared when a pickup starts, so no cube can be placed while one is
	/// still shrinking.
	/// </summary>
	private bool isOnCubePickUp;

	void Start () 
	{
		// Stores the spawn position before the checkpoint move below overwrites it; with the steps
		// swapped, a reached checkpoint would be stored instead.
		KillZone.StartPos = transform.parent.position;
		mCharacterController = transform.root.GetComponent<CharacterController>();
		
		if(Player == null)
		{
			Player = transform.root.GetComponent<vp_FPPlayerEventHandler>();
		}
		
		// A zero vector counts as no checkpoint reached, so the player stays where the scene put
		// it.
		if(CheckPointSystem.Point != Vector3.zero)
		{
			transform.parent.position = CheckPointSystem.Point;
		}
		
		// Inspector references win and missing ones are looked up by name; the sprite lookups
		// throw if no object of that name exists.
		if(ButtonA == null)
		{
			ButtonA = VCButtonBase.GetInstance("ButtonA");
		}
		
		if(ButtonB == null)
		{
			ButtonB = VCButtonBase.GetInstance("ButtonB");
		}
		
		if(Jump == null)
		{
			Jump = VCButtonBase.GetInstance("ButtonJump");
		}
		
		if(SpriteA == null)
		{
			SpriteA = GameObject.Find("ButtonABackground").GetComponent<UISprite>();
		}
		
		if(SpriteB == null)
		{
			SpriteB = GameObject.Find("ButtonBBackground").GetComponent<UISprite>();
		}
	}
	
	void Awake()
	{
		// A missing key reads as 1. Only 0, 0.5 and 1 are mapped, to quality levels 1, 2 and 3;
		// any other stored value leaves the level unchanged. Awake runs before Start.
		float mGraphics = PlayerPrefs.GetFloat("Graphics", 1);

		if(mGraphics == 0)
		{
			QualitySettings.SetQualityLevel(1);
		}

		if(mGraphics == 0.5f)
		{
			QualitySettings.SetQualityLevel(2);
		}

		if(mGraphics == 1)
		{
			QualitySettings.SetQualityLevel(3);
		}
	}
	
	void Update () 
	{        
		UpdateUFps();
		ColorButtons();
	}
	
	void UpdateUFps()
	{
		// Each sum of keyboard and cInput axes is clamped, so both at once can't exceed full
		// speed: 1 + 0.6 gives 1.6, clamped to 1.
		Player.InputMoveVector.Set(new Vector2(Mathf.Clamp(vp_Input.GetAxisRaw("Horizontal") + cInput.GetAxis("HorizontalMove"), -1f, 1f), 
												Mathf.Clamp(vp_Input.GetAxisRaw("Vertical") + cInput.GetAxis("VerticalMove"), -1f, 1f)));
		
		// && binds tighter than ||, so both input sources are ignored while Time.timeScale is 0.
		// The Interact start and stop run after the cube action, in the same frame.
		if (ButtonA.PressEndedThisFrameToggle && Time.timeScale != 0.0f || cInput.GetKeyDown("ButtonA") && Time.timeScale != 0.0f)
		{
			OnButtonA();
			
			Player.Interact.TryStart();
    		Player.Interact.TryStop();
		}
		
		if (ButtonB.PressEndedThisFrameToggle && Time.timeScale != 0.0f || cInput.GetKeyDown("ButtonB") && Time.timeScale != 0.0f)
		{
			OnButtonB();
			
			Player.Interact.TryStart();
    		Player.Interact.TryStop();
		}
		
		// Jump has no timeScale check, and cInput.GetButton is true on every frame the key is
		// held, so the jump is tried each of those frames.
		if (Jump.PressBeganThisFrame || cInput.GetButton("Jump"))
		{
			Player.Jump.TryStart();
    		Player.Jump.TryStop();
		}
	}
	
	/// <summary>
	/// Only chooses a target colour each frame; OnColorButton moves the sprites part way towards
	/// it. Code 1 tints A, 2 tints B, 3 tints both, and 4 fades both to white, as a miss does.
	/// </summary>
	void ColorButtons()
	{
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width/2, Screen.height/2));
			
		if(Physics.Raycast(ray, out hit, Mathf.Infinity, Layer))
		{
			if(hit.transform.parent)//Los cubos, estamos separando entidades para obtener los mejores frames.
			{
				switch(hit.transform.parent.tag)
				{
					case "CubeJump":
						OnColorButton(3, Color.green);
					break;
				
					case "CubeStretch":
						OnColorButton(3, new Color(1, 0.5f, 0, 1));//Naranja
					break;
				
					default:
						OnColorButton(4, Color.white);
					break;
				}
			}
			else
			{
				switch(hit.transform.tag)
				{
					case "CubePickUp":
						OnColorButton(1, Color.red);
					break;
				
					case "CubeUse":
						OnColorButton(3, Color.magenta);
					break;
					
					case "CubeSetPickUp":
						OnColorButton(2, new Color(0.74f, 0.13f, 0.54f, 1));//Fuxia
					break;
					
					case "CubeDrag":
						// Drag cubes are tinted only within 1.6 units of the camera.
						if(hit.distance <= 1.6f)
						{
							OnColorButton(3, Color.cyan);
						}
						else
						{
							OnColorButton(4, Color.white);
						}
					break;
					
					default:
						OnColorButton(4, Color.white);
					break;
				}
			}
		}
		else
		{
			OnColorButton(4, Color.white);
		}
	}
	
	/// <summary>
	/// Casts the same centre ray as ColorButtons at the moment of the press. CubeRubik is matched
	/// only by a parent's tag and CubeLaser only by the object's own tag. Any other tag, or a miss,
	/// plays the error sound and changes nothing.
	/// </summary>
	public virtual void OnButtonA()
	{
		print("OnButtonA");
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width/2, Screen.height/2));
		
		if(Physics.Raycast(ray, out hit, Mathf.Infinity, Layer))
		{
			if(hit.transform.parent)//Los cubos, estamos separando entidades para obtener los mejores frames.
			{
				switch(hit.transform.parent.tag)
				{
					case "CubeRubik":
						
						AudioController.Play("Fire", this.transform);
						OnCubeRubik(hit, true);
						break;
					
					case "CubeJump":
						
						AudioController.Play("Fire", this.transform);
						OnCubeJump(hit, true);
						
						break;
					
					case "CubePickUp":
						
						AudioController.Play("Fire", this.transform);
						OnCubePickUp(hit, true);
						
						break;
					
					case "CubeUse":
						
						AudioController.Play("Fire", this.transform);
						OnCubeUse(hit, true);
						
						break;	
						
					case "CubeStretch":
						
						AudioController.Play("Fire", this.transform);
						OnCubeStretch(hit, true);
						
						break;
						
					default:
						
						AudioController.Play("FireError", this.transform);
						
						break;
				}
			}
			else
			{
				switch(hit.transform.tag)
				{
					case "CubeJump":
						
						AudioController.Play("Fire", this.transform);
						OnCubeJump(hit, true);
						
						break;
						
					case "CubePickUp":
						
						AudioController.Play("Fire", this.transform);
						OnCubePickUp(hit, true);
						
						break;
						
					case "CubeUse":
						
						AudioController.Play("Fire", this.transform);
						OnCubeUse(hit, true);
						
						break;
						
					case "CubeStretch":
						
						AudioController.Play("Fire", this.transform);
						OnCubeStretch(hit, true);
						
						break;
						
					case "CubeLaser":
						
						AudioController.Play("Fire", this.transform);
						OnCubeLaser(hit, true);
						
						break;
					
					default:
						
						AudioController.Play("FireError", this.transform);
						
						break;
				}
			}
		}
		else
		{
			AudioController.Play("FireError", this.transform);
		}
	}
	
	/// <summary>
	/// Routes like OnButtonA with Active false, except that a parentless hit matches CubeSetPickUp
	/// instead of CubePickUp, so B places stock cubes against those surfaces.
	/// </summary>
	public virtual void OnButtonB()
	{
		print("OnButtonB");
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width/2, Screen.height/2));
		
		if(Physics.Raycast(ray, out hit, Mathf.Infinity, Layer))
		{
			if(hit.transform.parent)//Los cubos, estamos separando entidades para obtener los mejores frames.
			{
				switch(hit.transform.parent.tag)
				{
					case "CubeRubik":
						
						AudioController.Play("Fire", this.transform);
						OnCubeRubik(hit, false);
						break;
					
					case "CubeJump":
						
						AudioController.Play("Fire", this.transform);
						OnCubeJump(hit, false);
						
						break;
					
					case "CubePickUp":
						
						AudioController.Play("Fire", this.transform);
						OnCubePickUp(hit, false);
						
						break;
					
					case "CubeUse":
						
						AudioController.Play("Fire", this.transform);
						OnCubeUse(hit, false);
						
						break;	
						
					case "CubeStretch":
						
						AudioController.Play("Fire", this.transform);
						OnCubeStretch(hit, false);
						
						break;
						
					default:
						
						AudioController.Play("FireError", this.transform);
						
						break;
				}
			}
			else
			{
				switch(hit.transform.tag)
				{
					case "CubeJump":
						
						AudioController.Play("Fire", this.transform);
						OnCubeJump(hit, false);
						
						break;
						
					case "CubeSetPickUp":
						
						AudioController.Play("Fire", this.transform);
						OnCubePickUp(hit, false);
						
						break;
						
					case "CubeUse":
						
						AudioController.Play("Fire", this.transform);
						OnCubeUse(hit, false);
						
						break;
						
					case "CubeStretch":
						
						AudioController.Play("Fire", this.transform);
						OnCubeStretch(hit, false);
						
						break;
						
					case "CubeLaser":
						
						AudioController.Play("Fire", this.transform);
						OnCubeLaser(hit, false);
						
						break;
					
					default:
						
						AudioController.Play("FireError", this.transform);
						
						break;
				}
			}
		}
		else
		{
			AudioController.Play("FireError", this.transform);
		}
	}
	
	/// <summary>
	/// A calls OnDisable and B calls OnActive on the first GreenJumpCube on the hit object or its
	/// children.
	/// </summary>
	private void OnCubeJump(RaycastHit hit, bool Active)
	{
		var script = hit.transform.GetComponentInChildren<GreenJumpCube>();
		
		if(Active)
		{
			script.OnDisable();
		}
		else
		{
			script.OnActive();
		}
	}
	
	private void OnCubePickUp(RaycastHit hit, bool Active)
	{
		if(Active)
		{
			// A cube still shrinking from an earlier press is already taken.
			if(CubesPickedUp.Contains(hit.transform.gameObject))
				return;
			// Only one cube can be in flight. A second pickup before the tween ends overwrites
			// this field, and ParkCube then moves only the latest cube.
			PickingUpCube = hit.transform.gameObject;
			CubesPickedUp.Add(PickingUpCube);
			isOnCubePickUp = false;
	
			// The scale shrinks to zero over 0.2 s while spinning. When the tween ends,
			// ParkCube counts the cube and parks it.
			HOTween.To(hit.transform, 
			           0.2f, 
			           new TweenParms().Prop("localScale", new Vector3(0, 0, 0)).Prop("rotation", new Vector3(-360, -360, -360), true).Ease(EaseType.EaseInSine).OnStepComplete(ParkCube));
		}
		else
		{
			if(isOnCubePickUp && Cubes > 0)
			{
				bool isItObstruction = false;
				
				// The target cell is one unit out from the face that was aimed at: a cube at (3,
				// 0, 5) hit on its top face gives (3, 1, 5).
				Vector3 position = hit.collider.transform.position;
				position += hit.normal;
				
				// A 0.45 radius fits inside the neighbouring unit cell, so it catches anything
				// occupying that cell and nothing in the cells around it. Layer 30, drag cubes and
				// ice cubes block placement.
				Collider[] colls = Physics.OverlapSphere(position, 0.45f);
		    	
				for(int i = 0; i < colls.Length; i++)
				{
					if(colls[i].gameObject.layer == 30 || colls[i].CompareTag("CubeDrag") || colls[i].CompareTag("CubeIce"))
					{
						isItObstruction = true;
					}
				}
				
				// Placement is also refused while the character is airborne.
				if(mCharacterController.isGrounded == false)
				{
					isItObstruction = true;
				}
				
				if(isItObstruction == false)
				{
					// With Cubes 2 and list [c0, c1], c1 is moved and regrown, Cubes drops to 1
					// and RemoveAt(1) drops c1. The relative 360 spin mirrors the pickup spin.
					CubesPickedUp[Cubes - 1].transform.position = position;
					
					HOTween.To(CubesPickedUp[Cubes - 1].transform, 
			           0.2f, 
			           new TweenParms().Prop("localScale", new Vector3(1, 1, 1)).Prop("rotation", new Vector3(360, 360, 360), true).Ease(EaseType.EaseInSine));
		   
					Cubes --;
					CubesPickedUp.RemoveAt(Cubes);
				}
			}
		}
	}
	/// <summary>
	/// Runs as the pickup tween's OnStepComplete callback: it counts the cube, allows placement and
	/// parks the cube far off with no rotation, so a placement only has to move it back and restore
	/// its scale.
	/// </summary>
	private void ParkCube()
	{
		Cubes ++;
		isOnCubePickUp = true;
		
		PickingUpCube.transform.position = new Vector3(2000, 2000, 2000);
		PickingUpCube.transform.eulerAngles = Vector3.zero;
	}
	
	/// <summary>
	/// Uses the CubeUse component on the hit object itself, not on its children.
	/// </summary>
	private void OnCubeUse(RaycastHit hit, bool Active)
	{
		var mBoxUse = hit.transform.GetComponent<CubeUse>();
		
		if(Active)
		{
			mBoxUse.OnPressA();
		}
		else
		{
			mBoxUse.OnPressB();
		}
	}
	/// <summary>
	/// Steps the platform along waypoints 0 to 4: A moves up one and B moves down one, and at
	/// either end the press does nothing, so A at waypoint 4 leaves it at 4.
	/// </summary>
	void OnCubeStretch(RaycastHit hit, bool Active)
	{
		var mPlatformStretch = hit.transform.GetComponent<vp_MovingPlatform>();
		
		if(Active)
		{
			if(mPlatformStretch.TargetedWaypoint != 4)
			{
				mPlatformStretch.GoTo(mPlatformStretch.TargetedWaypoint + 1);
			}
			
			print(mPlatformStretch.TargetedWaypoint);
		}
		else
		{
			if(mPlatformStretch.TargetedWaypoint != 0)
			{
				mPlatformStretch.GoTo(mPlatformStretch.TargetedWaypoint - 1);
			}

			print(mPlatformStretch.TargetedWaypoint);
		}
	}
	
	/// <summary>
	/// The component sits on the parent while the hit piece is chosen by name. A rotates up for any
	/// Up piece and down otherwise; B rotates left for any Left piece and right otherwise.
	/// </summary>
	private void OnCubeRubik(RaycastHit hit, bool Active)
	{
		var mCubeRubik = hit.transform.parent.GetComponent<CubeRubik>();
		
		if(Active)
		{
			if(hit.transform.name == "UpLeftBack" || hit.transform.name == "UpLeftForward" || hit.transform.name == "UpRightBack" || hit.transform.name == "UpRightForward")
			{
				mCubeRubik.OnRotateUp(); 
			}
			else
			{
				mCubeRubik.OnRotateDown();
			}
		}
		else
		{
			if(hit.transform.name == "UpLeftForward" || hit.transform.name == "DownLeftForward" || hit.transform.name == "UpLeftBack" || hit.transform.name == "DownLeftBack")
			{
				mCubeRubik.OnRotateLeft();
			}
			else
			{
				mCubeRubik.OnRotateRight();
			}
		}
	}
	
	void OnCubeLaser(RaycastHit hit, bool Active)
	{
		var mCubeLaser = hit.transform.GetComponent<CubeLaser>();
		
		if(Active)
		{
			mCubeLaser.RotateLeft();
		}
		else
		{
			mCubeLaser.RotateRight();	
		}
	}
	
	/// <summary>
	/// Fades instead of setting. Each call closes the fraction Time.deltaTime × SpeedColor of the
	/// gap, about 0.083 at 60 frames per second, so a colour is nearly reached within a second.
	/// Color.Lerp clamps the fraction at 1. Values other than 1 to 4 change nothing.
	/// </summary>
	private void OnColorButton(int Button, Color mColor)
	{
		mColor.a = AlphaButtons;
		Color white = Color.white;
		white.a = AlphaButtons;
		
		if(Button == 1)
		{
			SpriteA.color = Color.Lerp(SpriteA.color, mColor, Time.deltaTime * SpeedColor);
			SpriteB.color = Color.Lerp(SpriteB.color, white, Time.deltaTime * SpeedColor);
		}
		else if(Button == 2)
		{
			SpriteA.color = Color.Lerp(SpriteA.color, white, Time.deltaTime * SpeedColor);
			SpriteB.color = Color.Lerp(SpriteB.color, mColor, Time.deltaTime * SpeedColor);
		}
		else if(Button == 3)
		{
			SpriteA.color = Color.Lerp(SpriteA.color, mColor, Time.deltaTime * SpeedColor);
			SpriteB.color = Color.Lerp(SpriteB.color, mColor, Time.deltaTime * SpeedColor);
		}
		else if(Button == 4)
		{
			SpriteA.color = Color.Lerp(SpriteA.color, white, Time.deltaTime * SpeedColor);
			SpriteB.color = Color.Lerp(SpriteB.color, white, Time.deltaTime * SpeedColor);
		}
	}
}
