/*
 * Declares an empty Unity component with no fields, methods or behavior of its own.
 */
using UnityEngine;

[System.Serializable]
public class GUIAbout : MonoBehaviour
{
}
