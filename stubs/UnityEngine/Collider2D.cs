// Stand-in for the Unity engine (UnityEngine): 2D rigidbody and trigger colliders, moved and tested by Physics2D.Simulate.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        private Vector2 _velocity;
        private Vector2 _target;
        internal bool HasTarget;

        // units per second, applied each fixed step
        public Vector2 velocity
        {
            get { return _velocity; }
            set { _velocity = value; }
        }

        // moves the body to this world position on the next fixed step (instead of its velocity)
        public void MovePosition(Vector2 position)
        {
            _target = position;
            HasTarget = true;
        }

        internal void Step(float dt)
        {
            var p = transform.position;
            if (HasTarget)
            {
                HasTarget = false;
                transform.position = new Vector3(_target.x, _target.y, p.z);
            }
            else if (_velocity.x != 0 || _velocity.y != 0)
            {
                transform.position = new Vector3(p.x + _velocity.x * dt, p.y + _velocity.y * dt, p.z);
            }
        }
    }

    // Every collider is treated as a trigger; the circle is the only shape the game uses.
    public class Collider2D : Behaviour
    {
        // world centre and lossy scale (product of the localScale of the object and its parents)
        internal void World(out float x, out float y, out float sx, out float sy)
        {
            var p = transform.position;
            x = p.x;
            y = p.y;
            sx = 1;
            sy = 1;
            for (var t = transform; t != null; t = t.parent)
            {
                sx *= t.localScale.x;
                sy *= t.localScale.y;
            }
            sx = System.Math.Abs(sx);
            sy = System.Math.Abs(sy);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }
}
