// Stand-in for the Unity engine (UnityEngine): Camera, an orthographic camera looking along +z from its transform position.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Half the view height in world units.</summary>
        public float orthographicSize = 5f;

        /// <summary>Width over height, from the screen.</summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>(0,0) bottom left, (1,1) top right; z is the distance in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(
                (position.x - c.x) / (2f * orthographicSize * aspect) + 0.5f,
                (position.y - c.y) / (2f * orthographicSize) + 0.5f,
                position.z - c.z);
        }

        /// <summary>Screen pixels (0,0 bottom left) to world; z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(
                c.x + (position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                c.y + (position.y / Screen.height - 0.5f) * 2f * orthographicSize,
                c.z + position.z);
        }
    }
}
