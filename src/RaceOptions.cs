// A menu panel. SelectCarToDrive1 only opens and closes it.
using System;
using UnityEngine;

[Serializable]
public class RaceOptions : MonoBehaviour
{
}
