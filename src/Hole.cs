/*
 * Declares a win when the ball comes to rest inside this hole.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hole : MonoBehaviour
{
    public void CheckForWin(Transform ball)
    {
        // Inside means within the sphere collider's radius times the x scale: radius 0.5 at scale
        // 2 gives 1 unit. Speed must be exactly zero.
        if (Vector3.Distance(ball.position, this.transform.position) <= GetComponent<SphereCollider>().radius * this.transform.localScale.x)
        {	
			if (ball.gameObject.GetComponent<Rigidbody>().velocity.magnitude == 0)
			{
				GameManager.instance.Win();
			}
        }
    }
    void OnTriggerStay(Collider c)
    {
		if (GameManager.instance.playing)
		{
			if (c.gameObject.tag == "Ball")
			{
				if (c.gameObject.GetComponent<Rigidbody>().velocity.magnitude == 0)
				{
					GameManager.instance.Win();
				}
			}
		}
    }
}
