/*
 * In Awake, optionally zeroes the object's RectTransform offsets so it fills its anchors, then
 * hides the object unless disable is turned off.
 */
using UnityEngine;

public class UIStartHelper : MonoBehaviour 
{
    public bool resetPosition = true;
    public bool disable = true;

	void Awake ()
	{
	    if(resetPosition)
		{
			RectTransform t = GetComponent<RectTransform>();
            t.offsetMin = t.offsetMax = new Vector2(0, 0);
		}

		gameObject.SetActive(!disable);
	}
}
