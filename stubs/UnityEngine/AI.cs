// Stand-in for the engine's UnityEngine.AI: no navigation mesh; an agent walks straight to its
// destination at its speed, an obstacle is a component whose object the game switches.
namespace UnityEngine.AI
{
    public partial class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 target;
        bool moving;

        public Vector3 destination
        {
            get { return moving ? target : transform.position; }
            set
            {
                target = value;
                moving = true;
            }
        }

        /// <summary>The straight distance left to the destination; 0 without one.</summary>
        public float remainingDistance
        {
            get { return moving ? Vector3.Distance(transform.position, target) : 0f; }
        }

        void Update()
        {
            if (moving)
            {
                transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            }
        }
    }

    public partial class NavMeshObstacle : Behaviour
    {
    }
}
