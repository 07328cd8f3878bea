// Stand-in for Unity's Ray: real maths.
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 mDirection;
        public Vector3 origin;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; mDirection = direction.normalized; }
        public Vector3 direction { get => mDirection; set => mDirection = value.normalized; }
    }
}
