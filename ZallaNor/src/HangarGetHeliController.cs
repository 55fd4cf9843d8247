/*
 * Drives a hangar helicopter picker. Buttons set a move direction, which Update applies to the
 * camera's X position within minMaxCamXPos. Trigger zones report the cube in view through
 * camTrigger, which sets the button label and the selected index. gotHeliChoice saves that index
 * as PLAYER_HELI and loads scene 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HangarGetHeliController : MonoBehaviour {

	public Transform cam;
	MoveTo moveTo;
	float posX;
	/// <summary>
	/// Stays 1 until a trigger reports a cube, and moveTo starts as Stop.
	/// </summary>
	int heliSelected = 1;

	public Text buttGetIt;

	public Vector2 minMaxCamXPos;

	void Start()
	{
		posX = cam.position.x;
	}

	void Update()
	{
		switch (moveTo)
		{
			case MoveTo.Stop:
			
				break;

			case MoveTo.DX:
				// Moves 0.25 per frame, so speed follows frame rate. The bound is checked before
				// the step, so X can pass the limit by up to 0.25.
				if(posX < minMaxCamXPos.y)
				posX += 0.25f;
				break;

			case MoveTo.SX:
			if (posX > minMaxCamXPos.x)
				posX -= 0.25f;
				break;
		}

		cam.position = new Vector3(posX, cam.position.y, cam.position.z);
	}

    public void gotHeliChoice()
	{

        PlayerPrefs.SetInt("PLAYER_HELI", heliSelected);
        SceneManager.LoadScene(0);
    }

	public void gotStopButtonDown()
	{
		moveTo = MoveTo.Stop;
	}

	public void gotDXButtonDown()
	{
		moveTo = MoveTo.DX;
	}

	public void gotSXButtonDown()
	{
		moveTo = MoveTo.SX;
	}

	public void camTrigger(GameObject _go)
	{
		switch (_go.name)
		{
			case "Cube_0":
				buttGetIt.text = "海军陆战队UH-1N机上的士兵";
				heliSelected = 0;
				break;

			case "Cube_1":
				buttGetIt.text = "攻击船上的士兵";
				heliSelected = 1;
				break;

            case "Cube_2":
                buttGetIt.text = "运输攻击士兵到船上";
                heliSelected = 2;
                break;
        }
	}

	public enum MoveTo
	{
		Stop,
		DX,
		SX

	}
}
