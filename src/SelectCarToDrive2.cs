// The second row of cars. SelectCarToDrive1 only passes control to it by enabling it.
using System;
using UnityEngine;

[Serializable]
public class SelectCarToDrive2 : MonoBehaviour
{
}
