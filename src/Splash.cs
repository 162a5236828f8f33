/*
 * Component with an empty body, so attaching it does nothing.
 */
using UnityEngine;

public class Splash : MonoBehaviour {
}
