/*
 * Unity component whose Start does nothing.
 */
using UnityEngine;

public class IABAndroidManager : MonoBehaviour
{

    private void Start()
    {
    }

}
