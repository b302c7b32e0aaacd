// A paint script on a car body. SelectCarToDrive1 only switches it on and off.
using System;
using UnityEngine;

[Serializable]
public class CarColorRogueV6 : MonoBehaviour
{
}
