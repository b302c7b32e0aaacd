using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class OrbitCamController : MonoBehaviour
{
    public virtual IEnumerator MoveFromToPosition(Vector3 from, Vector3 to, float time)
    {
        // A step each frame by the share of time elapsed. Lerp stops at 1, so the last step ends
        // exactly at to.
        var i = 0.0f;
        while (i < 1.0f)
        {
            i += Time.deltaTime / time;
            transform.position = Vector3.Lerp(from, to, i);
            yield return null;
        }
    }
}
