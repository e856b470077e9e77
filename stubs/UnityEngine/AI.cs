// Stand-in for the Unity engine's navigation (NavMeshAgent, NavMeshPath, NavMeshHit): there is no navmesh, so no path is found and agents do not move by themselves.
namespace UnityEngine.AI
{
    public enum ObstacleAvoidanceType { NoObstacleAvoidance = 0, HighQualityObstacleAvoidance = 4 }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public sealed class NavMeshPath
    {
        public Vector3[] corners { get { return new Vector3[0]; } }
    }

    public sealed class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public float radius { get; set; } = 0.5f;
        public int avoidancePriority { get; set; } = 50;
        public bool isStopped { get; set; }
        public bool updateRotation { get; set; } = true;
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        public Vector3 destination { get; set; }
        public Vector3 velocity { get; set; }
        public NavMeshPath path { get; set; } = new NavMeshPath();
        public bool hasPath { get { return false; } }

        /// <summary>
        /// Always false here; Unity's agent paths over a baked navmesh.
        /// </summary>
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) { return false; }
        public bool Raycast(Vector3 targetPosition, out NavMeshHit hit)
        {
            hit = new NavMeshHit { position = transform.position };
            return false;
        }
    }
}
