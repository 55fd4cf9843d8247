/*
 * Drives a soldier's legacy Animation clips from its troop group's NavMesh agent and handles its
 * death. Start waits two to three seconds, then fetches the Animation and the
 * SGTroopGroupController on the root. Update does nothing until that lookup succeeds. ApplyDamage
 * is reached by SendMessage; it spawns a ragdoll, reports the death to the group controller and
 * destroys the soldier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
namespace ZallaNor
{
	
	public class SGSoldierController : MonoBehaviour {

		public enum AnimState
		{
			combat_idle,
			combat_shoot,
			combat_run
		}
		[HideInInspector]
		public AnimState animState;
		
		private Animation anim;

		private bool destroing = false;
		private float myHealt = 1;
 
		public GameObject dieRagDoll;

		private SGTroopGroupController sGTroopGroupController;
		 
		// Use this for initialization
		IEnumerator Start () {
			        yield return new WaitForSeconds(Random.Range(2f,3f));
			        anim = GetComponent<Animation>();
			sGTroopGroupController = transform.root.gameObject.GetComponent<SGTroopGroupController>();
		}
		
		// Update is called once per frame
		 void Update () {
			if(!sGTroopGroupController)
				return;


				// Clip names come from the enum's ToString, so the clips must be named
				// combat_idle, combat_shoot and combat_run; a shoot clip that is playing is never
				// interrupted here.
				if(!anim.IsPlaying(AnimState.combat_shoot.ToString()))
				{
					if(!sGTroopGroupController.agent.isStopped)
					{
						if(!anim.IsPlaying(AnimState.combat_run.ToString()))
						{
							anim.Play(AnimState.combat_run.ToString());
						}
					}
					else {
						if(!anim.IsPlaying(AnimState.combat_idle.ToString()))
						{
							anim.Play(AnimState.combat_idle.ToString());
						}
					}
				}
		}
    
        void gotFireMessage()
        {
        }

		public void setSoldierAnimation(bool shoot)
		{
		}

   	 	void ApplyDamage(float damage)
    	{
    	    if (destroing)
    	        return;

    	    myHealt -= damage;
    	     // Health starts at 1, so any positive damage kills: a rocket's 20 leaves -19.
    	     if(myHealt < 1)
    	     {
     	         destroing = true;

                GameObject ragDoll = Instantiate(dieRagDoll,new Vector3(transform.position.x,transform.position.y + Random.Range(0.5f , 3.5f),transform.position.z),transform.rotation);
                Destroy(ragDoll,20);
                transform.root.gameObject.GetComponent<SGTroopGroupController>().GotTroopElementDie(gameObject);
                Destroy(this.gameObject);
     	     }
   	 	}
	}
}
