/*
 * Moves two transforms left forever, one coroutine each: every 0.04 s by 0.005 local units, and
 * below x -9 they jump to 11, wrapping a 20-unit span.
 */
using UnityEngine;
using System.Collections;

public class MenuSunLive : MonoBehaviour
{

    public Transform[] sunDisk = new Transform[2];

    private void Start()
    {
        StartCoroutine(CloudLive(sunDisk[0]));
        StartCoroutine(CloudLive(sunDisk[1]));
    }

    private IEnumerator CloudLive(Transform cloud)
    {
        while (true)
        {
            cloud.Translate(-0.005f, 0, 0, Space.Self);
            if (cloud.localPosition.x < -9f) cloud.localPosition = new Vector3(11, cloud.localPosition.y, cloud.localPosition.z);
            yield return new WaitForSeconds(0.04f);
        }
    }
}
