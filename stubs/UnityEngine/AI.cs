// Stand-in for the engine's navigation: a NavMeshAgent walks straight toward its destination at
// its speed each frame, keeping its height, and stops within its stopping distance. There is no
// navigation mesh.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour, IFrameUpdated
    {
        Vector3 target;
        public float speed = 3.5f;
        public float angularSpeed = 120;
        public float stoppingDistance;
        public bool hasPath { get; private set; }
        public Vector3 velocity { get; private set; }
        public bool isOnOffMeshLink => false;

        /// <summary>As the engine reports it: on the surface the agent walks on (its own height).</summary>
        public Vector3 destination { get => hasPath ? new Vector3(target.x, transform.position.y, target.z) : transform.position; set => SetDestination(value); }

        public bool SetDestination(Vector3 target)
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            this.target = target;
            hasPath = true;
            return true;
        }

        void IFrameUpdated.FrameUpdate(float deltaTime)
        {
            if (!hasPath) { velocity = Vector3.zero; return; }
            Vector3 to = target - transform.position;
            to.y = 0;
            float dist = to.magnitude;
            if (dist <= stoppingDistance || dist < 0.01f) { velocity = Vector3.zero; if (dist < 0.01f) hasPath = false; return; }
            Vector3 dir = to / dist;
            float step = speed * deltaTime;
            // Arriving, it stops just inside its stopping distance, at rest, as the engine's agent does.
            bool arrives = step >= dist - stoppingDistance;
            transform.position += dir * (arrives ? dist - stoppingDistance * 0.999f : step);
            velocity = arrives ? Vector3.zero : dir * speed;
            Vector3 flat = new Vector3(dir.x, 0, dir.z);
            if (flat.sqrMagnitude > 1e-6f)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * deltaTime);
        }
    }
}
