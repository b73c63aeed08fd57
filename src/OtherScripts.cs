/*
 * Empty marker components. Courses finds each course's start point through StartPosition.
 */
using UnityEngine;

public class CameraTargetCourse : MonoBehaviour
{

}

public class StartPosition : MonoBehaviour
{

}
