/*
 * Steers a fired shell toward its target and applies damage on first contact. Before any hit, each
 * physics step pushes the rigidbody toward _target, and Start caps the shell's life at
 * m_MaxLifeTime. On collision, a shell with a target damages a collider sharing the target's tag.
 * A cluster bomb with no target damages colliders with the chosen tag and spawns an extra
 * explosion. SoldierShooting sets _target and m_Damage right after creating the shell.
 */
using UnityEngine;
using System;

namespace ZallaNor
{
    public class ShellExplosion : MonoBehaviour
    {
        public ParticleSystem m_ExplosionParticles;         // Reference to the particles that will play on explosion.
        public AudioSource m_ExplosionAudio;                // Reference to the audio that will play on explosion.

        public SGTroopGroupController.TroopControllerType troopControllerType;

        public Transform _target;
        /// <summary>
        /// Set on first contact. It ends the homing force in FixedUpdate and makes later collisions
        /// return early.
        /// </summary>
        bool gotHit;

        public bool useSoundOnHit;

        public GameObject explosionExtra;

        [HideInInspector]
        public bool isClusterBomb = false;

        [TagSelectorAttribute]
        public string ClusterBonbTargetToApplyDamage;

        public float m_Damage = 2;
        public float m_MaxLifeTime = 2f;

        void Start()
        {

            Destroy(gameObject, m_MaxLifeTime);
        }

        void FixedUpdate()
        {

            if (!gotHit)
            {

                if (_target)
                {
                    if (this.transform)
                    {

                        Vector3 direction = (_target.position - transform.position).normalized;
                        // A force of 5 along the unit direction is added each step on top of the
                        // shell's current motion, so the shell bends toward the target rather than
                        // jumping onto it. A Rigidbody is required.
                        this.GetComponent<Rigidbody>().AddForce(direction * 5);
                    }

                }
            }
        }

        private void OnCollisionEnter(Collision collision)
        {

            // Only the first contact is handled; the shell may live 2 more seconds after it.
            if (gotHit)
            {
                return;
            }
            gotHit = true;

            if (_target)
            {

                // Any collider with the target's tag takes damage, not only the target itself.
                // SendMessageUpwards also reaches the hit object's parents, so a squad root can
                // receive ApplyDamage.
                if (collision.collider.tag == _target.tag)
                {
                    if (useSoundOnHit)
                    {
                        m_ExplosionAudio.Play();
                    }
                    this.GetComponent<MeshRenderer>().enabled = false;


                    collision.collider.SendMessageUpwards("ApplyDamage", m_Damage, SendMessageOptions.DontRequireReceiver);

                }

                // With sound, the shell lives 2 more seconds so the clip can finish. The mesh is
                // hidden only on a matching hit.
                if (useSoundOnHit)
                {
                    Destroy(this.gameObject, 2);

                }
                else
                {
                    Destroy(this.gameObject);
                }

            }
            else if (isClusterBomb)
            {


                // This branch is reached only when the shell has no target and is flagged as a
                // cluster bomb. A shell with neither is destroyed by its lifetime alone.
                GameObject goClusterBomb = collision.collider.gameObject;


                // Ignores contact with other cluster bomb pieces so they do not blow each other
                // up, and such a contact does not count as the first.
                if (goClusterBomb.name.Contains("ClusterBomb"))
                {
                    gotHit = false;
                    return;
                }


                Collider getCollision = collision.collider;

                if (getCollision.tag == ClusterBonbTargetToApplyDamage)
                {

                    // Only the hit object itself receives the message here, unlike the targeted
                    // path, which also reaches parents.
                    getCollision.SendMessage("ApplyDamage", m_Damage, SendMessageOptions.DontRequireReceiver);
                }


                if (useSoundOnHit)
                {
                    m_ExplosionAudio.Play();
                }
                Instantiate(explosionExtra, transform.position, Quaternion.identity);


                Destroy(this.gameObject, 2);

            }
        }
    }
}
