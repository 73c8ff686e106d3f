/*
 * Spins the object every frame by rotateVector degrees per second, about its own axes or the world
 * axes.
 */
using UnityEngine;

namespace MysticArsenal
{
public class MysticRotation : MonoBehaviour
{
    public spaceEnum rotateSpace;
    [Header("Rotate axises by degrees per second")]
    public Vector3 rotateVector = Vector3.zero;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (rotateSpace == spaceEnum.Local)
            transform.Rotate(rotateVector * Time.deltaTime);
        // Space.World applies the angles about the global axes; the Rotate call above uses local
        // space.
        if (rotateSpace == spaceEnum.World)
            transform.Rotate(rotateVector * Time.deltaTime, Space.World);
    }
	
    public enum spaceEnum
    {
        Local,
        World
    }
}
}
