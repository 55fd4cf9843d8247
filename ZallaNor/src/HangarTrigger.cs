/*
 * Reports its own GameObject to the hangar controller on every physics step while a collider stays
 * inside.
 */
using UnityEngine;

public class HangarTrigger : MonoBehaviour {

	public HangarGetHeliController hangarGetHeliController;

	void OnTriggerStay(Collider other)
	{
		hangarGetHeliController.camTrigger(gameObject);
	}
}
