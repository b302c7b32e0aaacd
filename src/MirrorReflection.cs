// The reflection on a flat cylinder, a renderer effect: nothing is rendered here, so it is empty.
using System;
using UnityEngine;

[Serializable]
public class MirrorReflection : MonoBehaviour
{
}
