/*
 * Base pathway. Each mapping method returns a neutral value (the zero vector, index -1 or distance
 * 0) unless a subclass overrides it.
 */
using UnityEngine;

public class Pathway
{
    public Pathway() {}
    public virtual Vector3 MapPathDistanceToPoint(float pathDistance, out int index)
    {
        index = -1;
        return Vector3.zero;
    }
    public virtual Vector3 MapPathDistanceToPoint(float pathDistance)
    {
        return Vector3.zero;
    }
    public virtual float MapPointToPathDistance(Vector3 point)
    {
        return 0f;
    }
}
