/*
 * Attaches a TrapData reference to a GameObject and has no behaviour of its own.
 */
using UnityEngine;


public class Trap : MonoBehaviour {
	
	public TrapData trapData;
}
