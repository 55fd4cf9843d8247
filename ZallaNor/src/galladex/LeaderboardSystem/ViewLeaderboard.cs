/*
 * Leaderboard MonoBehaviour with only an empty constructor, so it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using GallaDex.LeaderboardSystem;
using ZallaNor;


namespace GallaDex.LeaderboardSystem {
	public class ViewLeaderboard : MonoBehaviour {
		
		public ViewLeaderboard() {
		}
	}
}
