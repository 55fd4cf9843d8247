/*
 * Shows a rising points award: executeGoUp moves the object into view, shows the value, adds it to
 * the player's points label and starts Update lifting it until it is high on screen and destroys
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace BB2DGame
{
public class BBOnObjectiveController : MonoBehaviour {

	public Text textPointsValue;
	public int pointsValue = 100;
	public Canvas canvas;
	bool goUp;

	
	// Use this for initialization
	void Start () {
		canvas.enabled = false;
	}
	
	public void executeGoUp() {
		Vector3 targ = Camera.main.ViewportToWorldPoint(new Vector3(0.8f, 0.6f, 10));
		transform.position = targ;
		textPointsValue.text = "Points : " + pointsValue.ToString();
		canvas.enabled = true;
		goUp = true;

		Text playerPointsText = GameObject.FindGameObjectWithTag("Player").transform.Find("Canvas/TextPointsOnPlayer").GetComponent<Text>();
		// int.Parse throws unless the player label holds a plain whole number; for example "250"
		// plus 100 becomes "350".
		int valuePoint = int.Parse(playerPointsText.text);
		valuePoint+=pointsValue;
		playerPointsText.text = valuePoint.ToString();
	}
	
	// Update is called once per frame
	void Update () {
		if(goUp) {
			transform.Translate(Vector3.up * Time.deltaTime * 2, Space.World );
			if(Camera.main.WorldToScreenPoint(transform.position).y > 1000) {
				Destroy(gameObject);
			}
		}
	}
}
}
