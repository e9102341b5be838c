// Stand-in for the car-physics asset's RCC_Settings and RCC_Camera: the steering flags (both off
// at first) and the follow camera's distance and height. No car physics runs here.
using UnityEngine;

public class RCC_Settings : ScriptableObject
{
	public static readonly RCC_Settings Instance = new RCC_Settings();

	public bool useAccelerometerForSteering;

	public bool useSteeringWheelForSteering;
}

public class RCC_Camera : Behaviour
{
	public float distance = 6f;

	public float height = 3f;
}
