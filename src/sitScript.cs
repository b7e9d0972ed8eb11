/*
 * Holds a seat's id and whether an animal occupies it.
 */
using UnityEngine;

public class sitScript : MonoBehaviour 
{
	public int sitId;
	public bool hasAnimalOn;
}
