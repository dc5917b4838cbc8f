/*
 * Empty component that the race scene attaches as the interface's steering.
 */
using UnityEngine;

public class Steering : MonoBehaviour 
{
}
