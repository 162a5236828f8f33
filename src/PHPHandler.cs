/*
 * An empty component class whose body defines no members at all.
 */
using UnityEngine;

public class PHPHandler : MonoBehaviour {	
}
