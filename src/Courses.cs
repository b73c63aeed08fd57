/*
 * Finds each course's parts by child name and keeps only the chosen course active.
 */
using UnityEngine;

public class Courses : MonoBehaviour
{
	[System.Serializable]
	public struct Course
	{
		[HideInInspector] public Transform course;
		[HideInInspector] public Transform startPosition;
		[HideInInspector] public Hole hole;
		public int shots;
	}
	public Course[] courses;
	bool loadedCourses;
	[HideInInspector] public int activeCourse;

	void LoadCourses()
	{
		for (int i = 0; i < courses.Length; i++)
		{
			// Children named 1, 2, 3… fill array slots 0, 1, 2…. A missing child leaves that
			// slot's references unset. A found child must have a StartPosition among its children.
			Transform course = transform.Find(string.Empty + (i + 1));
			if (course != null)
			{
				courses[i].course = course;
				courses[i].startPosition = course.gameObject.GetComponentInChildren<StartPosition>().transform;
				courses[i].hole = course.gameObject.GetComponentInChildren<Hole>();
			}
		}
		loadedCourses = true;
	}

	public void LoadCourse(int c)
	{
		if (!loadedCourses)
		{
			LoadCourses();
		}
		for (int i = 0; i < courses.Length; i++)
		{
			courses[i].course.gameObject.SetActive(false);
		}
		courses[c].course.gameObject.SetActive(true);
		activeCourse = c;
	}

}
