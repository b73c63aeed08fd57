/*
 * Draws an aim line along the forward direction of the object it sits on. It is hidden while the
 * ball rolls or after play ends.
 */
using UnityEngine;

public class Indicator : MonoBehaviour {

	LineRenderer lR1;
	GolfBall ball;

	public float maxLineDistance = 10;


	/// <summary>
	/// Acts only when b is true, and then removes both the line object and this component.
	/// </summary>
	public void RemoveIndicator(bool b)
    {
        if (b)
        {
			Destroy(lR1.gameObject);
			Destroy(this);
        }
    }

	void Start ()
	{
		ball = GameManager.instance.ball.GetComponent<GolfBall>();

		GameObject lR1GO =new GameObject("LR1");
		lR1 = lR1GO.AddComponent<LineRenderer>();
        lR1.receiveShadows = false;
        lR1.castShadows = false;
		lR1.SetWidth(0.05f, 0.05f);
		lR1.material = ball.indicatorMaterial;
	}
	void LateUpdate () {
		if(!GameManager.instance.playing || ball.rolling)
		{
			lR1.enabled = false;
			return;
		}

		Vector3 end;
		RaycastHit hit;
		// The line stops at the first surface nearer than maxLineDistance. Otherwise it runs the
		// full length.
		if (Physics.Raycast(transform.position, transform.forward, out hit) && hit.distance < maxLineDistance)
		{
			end = hit.point;
			lR1.enabled = true;
			lR1.SetPosition(0, transform.position);
			lR1.SetPosition(1, end);
		}
        else
        {
			end = (transform.position + transform.forward*(maxLineDistance));
			lR1.enabled = true;
			lR1.SetPosition(0, transform.position);
			lR1.SetPosition(1, end);
		}
	}

}
