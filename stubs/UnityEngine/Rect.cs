// Stand-in for the Unity engine (UnityEngine): Rect, a 2D rectangle.
namespace UnityEngine
{
    public struct Rect
    {
        public float width;
        public float height;

        /// <summary>
        /// x and y are dropped here, unlike Unity's Rect, which keeps the position.
        /// </summary>
        public Rect(float x, float y, float width, float height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
