/*
 * Gently rocks the object by setting its local rotation every frame from two sine waves, each with
 * a random starting phase, so copies don't sway in step.
 */
using UnityEngine;

public class BBShipBobble : MonoBehaviour
{
	private Transform mTrans;
	private Vector3 mOffset;
	private Vector2 mTime;

	void Start ()
	{
		mTrans = transform;
		mOffset.x = Random.Range(0f, 10f);
		mOffset.y = Random.Range(0f, 10f);
	}

	void Update ()
	{
		float scale = 2f;
		float delta = Time.deltaTime * scale;
		mTime.x += delta * 0.7326f;
		mTime.y += delta * 1.2265f;
		// X swings up to 1.5 degrees and Z up to 3 degrees.
		Vector3 ang = new Vector3(Mathf.Sin(mOffset.x + mTime.x) * 0.75f * scale, 0f, Mathf.Sin(mOffset.y + mTime.y) * 1.5f * scale);
		mTrans.localRotation = Quaternion.Euler(ang);
	}
}
