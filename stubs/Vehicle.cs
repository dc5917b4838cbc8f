// Stand-in for the vehicle physics, which cannot be had here: the player's car keeps the inputs
// that the physics would read, and a level's deformable cars have no mesh to deform or reset.
using UnityEngine;

public class CarController : MonoBehaviour
{
	public float motorInput;
	public float steerInput;
}

public class DeformableCar : MonoBehaviour
{
	public void ResetDeformation()
	{
	}
}
