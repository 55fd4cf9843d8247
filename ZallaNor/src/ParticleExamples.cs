/*
 * Serializable entry holding a particle system prefab with its text, weapon flag and placement.
 */
using UnityEngine;
using System;


[Serializable]
public class ParticleExamples {
	public string title;
	[TextArea]
	public string description;
	public bool isWeaponEffect;
	public GameObject particleSystemGO;
	public Vector3 particlePosition;
	public Vector3 particleRotation;
}
