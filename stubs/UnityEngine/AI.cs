// Stand-in for Unity's navigation (UnityEngine.AI.NavMeshAgent) and scene management
// (UnityEngine.SceneManagement): agents move straight to their destination; scenes are builders the host registers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, angularSpeed = 120f, acceleration = 8f, stoppingDistance;
        public bool isStopped, updateRotation = true, isOnNavMesh = true;
        public Vector3 velocity;
        bool hasDestination;
        Vector3 target;
        public bool hasPath { get { return hasDestination; } }
        public Vector3 destination { get { return hasDestination ? target : transform.position; } set { SetDestination(value); } }
        public float remainingDistance { get { return hasDestination ? Vector3.Distance(Flat(transform.position), Flat(target)) : 0f; } }
        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }
        /// <summary>
        /// Always returns true, ignoring isOnNavMesh, unlike Unity, which fails off the NavMesh;
        /// the agent then moves straight at full speed, not along a planned path with acceleration.
        /// </summary>
        public bool SetDestination(Vector3 target) { this.target = target; hasDestination = true; return true; }
        public void ResetPath() { hasDestination = false; velocity = Vector3.zero; }

        internal static void StepAll(float dt)
        {
            foreach (NavMeshAgent a in World.objects.Where(g => g.activeInHierarchy && !g.IsAsset).SelectMany(g => g.components).OfType<NavMeshAgent>().ToArray())
                if (!a.destroyed && a.enabled) a.Move(dt);
        }

        void Move(float dt)
        {
            velocity = Vector3.zero;
            if (!hasDestination || isStopped || remainingDistance <= stoppingDistance) return;
            Vector3 dir = (Flat(target) - Flat(transform.position)).normalized;
            float step = Mathf.Min(speed * dt, remainingDistance - stoppingDistance);
            velocity = dir * speed;
            transform.position += dir * step;
            if (updateRotation) transform.rotation = Quaternion.LookRotation(dir);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
        public bool IsValid() { return name != null; }
    }
    public enum LoadSceneMode { Single, Additive }
    public class AsyncOperation : CustomYieldInstruction { public bool isDone = true, allowSceneActivation = true; public float progress = 1f; }

    public static class SceneManager
    {
        internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static Scene active = new Scene { name = "", buildIndex = -1 };
        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(int sceneBuildIndex) { Load(scenes[sceneBuildIndex].Key, sceneBuildIndex); }
        public static void LoadScene(string sceneName) { Load(sceneName, scenes.FindIndex(s => s.Key == sceneName)); }
        /// <summary>
        /// isDone and progress already read finished though the load is only queued, unlike Unity,
        /// where they advance over later frames.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
        static void Load(string name, int index)
        {
            if (index < 0) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            StandIn.pendingScene = () =>
            {
                World.Clear(false);
                active = new Scene { name = name, buildIndex = index };
                World.BuildScene(scenes[index].Value);
            };
        }
    }
}
