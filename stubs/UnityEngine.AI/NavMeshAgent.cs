// Stand-in for UnityEngine.AI.NavMeshAgent (data only; no navigation mesh here).
namespace UnityEngine.AI
{
    public enum ObstacleAvoidanceType
    {
        NoObstacleAvoidance = 0, LowQualityObstacleAvoidance = 1, MedQualityObstacleAvoidance = 2, GoodQualityObstacleAvoidance = 3, HighQualityObstacleAvoidance = 4,
    }

    /// <summary>
    /// Plain stored values: Unity computes remainingDistance, pathPending and velocity from
    /// navigation.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public bool isStopped { get; set; }
        public bool pathPending { get; set; }
        public float radius { get; set; } = 0.5f;
        public float remainingDistance { get; set; }
        public Vector3 velocity { get; set; }
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
    }
}
