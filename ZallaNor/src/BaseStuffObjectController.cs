/*
 * Gives a destructible base object a damage pool that ApplyDamage counts down, for example through
 * the ApplyDamage messages ExplosionOnAir sends. Once the pool drops below 1, the object spawns an
 * enlarged explosion and frees its smoke effect. It then tells the object tagged Player which side
 * lost it, optionally passes lethal damage to its children, and schedules its own removal.
 */
using UnityEngine;

public class BaseStuffObjectController : MonoBehaviour {


	public enum BaseStuffType {
		PlayerBaseStuff,
		EnemyBaseStuff
	}

	public BaseStuffType baseStuffType;

	public GameObject explosionOnDestroy;
	public GameObject smoleEffectOnDestroy;
	public float damageBeforeDestroy = 20f;
	public Animator _animator;
	public bool containsEnemyInside;
	/// <summary>
	/// Set once the pool runs out so later hits are ignored, including the 1000 damage that the
	/// BroadcastMessage below also delivers back to this same object.
	/// </summary>
	bool isDestroyed;

	void ApplyDamage(float damage) { 
		if (isDestroyed) { 
			return;
		}
		damageBeforeDestroy -= damage;
		// The threshold is below 1, not zero. With the default 20, two hits of 9.5 leave exactly 1
		// and the object survives; a further 0.5 leaves 0.5 and destroys it.
		if (damageBeforeDestroy < 1) {
			isDestroyed = true;
			//DESTROY
			if (explosionOnDestroy) {
				GameObject expl = Instantiate (explosionOnDestroy, this.transform.position, Quaternion.identity);
				ParticleSystem.MainModule partMOD = expl.GetComponent<ParticleSystem> ().main;
				partMOD.startSizeMultiplier = 10;
				Destroy (expl, 5f);
			}

			if (smoleEffectOnDestroy) {
				smoleEffectOnDestroy.SetActive (true);
				smoleEffectOnDestroy.transform.SetParent (null);
				Destroy (smoleEffectOnDestroy, 20f);
			}
			// Clearing the tag stops lookups by the old tag from matching it during the delayed
			// removal.
			this.gameObject.tag = "Untagged";
			switch (baseStuffType) {
			case BaseStuffType.PlayerBaseStuff:
				GameObject.FindGameObjectWithTag ("Player").SendMessage ("gotPlayerStuffDestroyed", SendMessageOptions.DontRequireReceiver);
				break;
			case BaseStuffType.EnemyBaseStuff:
				GameObject.FindGameObjectWithTag ("Player").SendMessage ("gotEnemiesStuffDestroyed", SendMessageOptions.DontRequireReceiver);

				break;
			}
			if (containsEnemyInside) {
				this.gameObject.BroadcastMessage ("ApplyDamage", 1000, SendMessageOptions.DontRequireReceiver);
			}

			// With an animator, it is enabled to play for 5 seconds before removal; without one
			// the object goes after 0.2 seconds.
			if (_animator != null) {
				_animator.enabled=true;
				Destroy(gameObject, 5f);
			} else {
				Destroy (gameObject, 0.2f);
			}
		}	
	}

}
