/*
 * Assigns a default gamepad mapping through cInput on start: each movement and look direction is
 * bound to one half of a joystick 2 axis, and the actions to joystick 2 buttons or axis halves.
 * The four axes are then built from pairs of those key names, negative direction first, so SetKey
 * must run before SetAxis refers to them.
 */
using UnityEngine;

public class cb_StandartGamePadInputs : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		cInput.SetKey("MoveUp", "Joy2 Axis 2-");
		cInput.SetKey("MoveDown", "Joy2 Axis 2+");
		cInput.SetKey("MoveLeft", "Joy2 Axis 1-");
		cInput.SetKey("MoveRight", "Joy2 Axis 1+");

		cInput.SetKey("LookUp", "Joy2 Axis 3-");
		cInput.SetKey("LookDown", "Joy2 Axis 3+");
		cInput.SetKey("LookLeft", "Joy2 Axis 4-");
		cInput.SetKey("LookRight", "Joy2 Axis 4+");

		cInput.SetKey("Jump", "Joystick2Button1");
        
	    cInput.SetKey("ButtonA", "Joy2 Axis 5-");
	    cInput.SetKey("ButtonB", "Joy2 Axis 5+");

		cInput.SetKey("PickUp", "Joystick2Button3");

		cInput.SetKey("ShowGUI", "Joystick2Button2");

		cInput.SetAxis("VerticalMove", "MoveDown", "MoveUp");
		cInput.SetAxis("HorizontalMove", "MoveLeft", "MoveRight");
		
		cInput.SetAxis("VerticalLook", "LookDown", "LookUp");
		cInput.SetAxis("HorizontalLook", "LookLeft", "LookRight");
		
	}
}
