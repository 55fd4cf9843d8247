/*
 * Holds shared tuning values as static fields. Its static helpers spawn a sound object, run
 * raycast checks, measure distances and save small data as text files under
 * Application.persistentDataPath. Nothing here needs an instance, and BulletController and
 * ExplosionOnAir read the damage and radius values directly.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.IO;

namespace galladex.utility{
	public class BBCommonStaticData : MonoBehaviour {
		public static float explosionOnAirRadiusImpact = 50f;
		public static float explosionOnAirDamageFactor = 20f;
		public static float playerBulletDamageToApplyOnHit = 20f;
		public static float playerLife = 100f;
		public static float enemyRoketDamageToApply = 20f;
		public static float enemyKamikazePlaneDamageToApplyOnHitPlayerProps = 20f;

		public static float cannonsYRotCalibrationFactor = 0f;

		/// <summary>
		/// Spawns the "soundRunTime" prefab from Resources at pos and hands it the clip. Playback
		/// is left to MeldaRix.SoundRunTime.
		/// </summary>
		public static void executeRunTimeSound(AudioClip ac, Vector3 pos){
			GameObject soundrunTime = Instantiate(Resources.Load("soundRunTime"), pos, Quaternion.identity) as GameObject;

			soundrunTime.GetComponent<MeldaRix.SoundRunTime>()._clip = ac;
		}

		/// <summary>
		/// Same as the two-argument overload, and it also sets loopForEver when asked. Passing
		/// false leaves the prefab's own value.
		/// </summary>
		public static void executeRunTimeSound(AudioClip ac, Vector3 pos, bool loopForEver){
			GameObject soundrunTime = Instantiate(Resources.Load("soundRunTime"), pos, Quaternion.identity) as GameObject;

			soundrunTime.GetComponent<MeldaRix.SoundRunTime>()._clip = ac;
			if(loopForEver){
				soundrunTime.GetComponent<MeldaRix.SoundRunTime>().loopForEver = true;
			}

		}

		/// <summary>
		/// Only the nearest hit counts. The result is true when that object's name contains "Flak"
		/// (case-sensitive), and false on any other hit or on no hit.
		/// </summary>
		public static bool gotTargetRayCasted(Transform t){

			Ray ray = new Ray(t.position, t.forward);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit)){
		
				if(hit.transform.name.Contains("Flak")){
					return true;
				}else{
					return false;
				}

			}else{
				return false;
			}
		}

		public static float getAltitude(Transform t){

			// The ray starts 10 units below t, so nothing within those 10 units is hit, including
			// t's own collider. Adding 10 back gives the height above the ground under t. For
			// example, t at y 100 with ground at 0 gives a hit distance of 90 and a result of 100.
			// With no hit, the world y is returned.
			Ray ray = new Ray(t.position - (Vector3.up * 10f), -Vector3.up);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit)){
				return hit.distance + 10f;
			}else{
				return t.position.y;
			}

		}
        
        public static float getDistance(Vector3 a, Vector3 b, bool getFlat){
            
            Vector3 a_to_b = a-b;
            if(getFlat){
                a_to_b.y = 0f;
            }
            return (a_to_b.magnitude);
        }

		public static float getDistance(Vector3 a, Vector3 b, bool getFlat, out bool isInRange, float rangeToCheck){

			Vector3 a_to_b = a-b;
			if(getFlat){
				a_to_b.y = 0f;
			}
			float result = a_to_b.magnitude;
			// The comparison is strict and uses squared lengths. With range 5, a distance of
			// exactly 5 is out of range.
			if(a_to_b.sqrMagnitude < rangeToCheck*rangeToCheck){
				isInRange = true;
			}else{
				isInRange = false;
			}

			return result;
		}

		public static void saveInt(int value, String fileName){
			File.WriteAllText(Application.persistentDataPath + "/"+ fileName,""+value);
		}

		/// <summary>
		/// The file must exist, so call _fileExists first. int.Parse throws if the first line is
		/// not an integer.
		/// </summary>
		public static int getSavedInt(string fileName){
			
			string line = "-1";
			using(StreamReader r = new StreamReader(Application.persistentDataPath +"/"+ fileName)){
			     line = r.ReadLine();
			}
			return int.Parse(line);
			
		}

		public static void saveStringList(List<string> dataList, string fileName){
		File.WriteAllLines(Application.persistentDataPath + "/"+ fileName,dataList.ToArray());
	}

	/// <summary>
	/// Returns one entry per line, so strings saved with line breaks come back split.
	/// </summary>
	public static List<string> getStringList(string fileName){

		List<string> list = new List<string>();
		using(StreamReader r = new StreamReader(Application.persistentDataPath +"/"+ fileName)){
		    string line;
			while((line = r.ReadLine()) != null){
				list.Add(line);
			}
		}
		return list;
	}

	public static bool _fileExists(string fileName){

		if(File.Exists(Application.persistentDataPath + "/"+fileName)){
			return true;
		}

		return false;
	}

	}

}
