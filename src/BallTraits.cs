/*
 * Gives the selected ball model its one-off bonus. GolfBall.SelectBall calls ApplyTrait on the
 * model it activates.
 */
using UnityEngine;

public class BallTraits : MonoBehaviour
{
    [System.Serializable]
    public enum Ball { Default, Gold, Green, Blue, Pink, Indicator }

    public Ball ball;
    private void Start()
    {

    }

    private void Update()
    {
    }

    public void ApplyTrait()
    {
        // Gold raises coinFactor, so a win pays 20 coins instead of 10. Green adds one shot. Pink
        // scales maxForce by 1.2, e.g. 10 to 12.
        switch (ball)
        {
            case Ball.Default:
                break;
            case Ball.Gold:
                GameManager.instance.coinFactor++;
                break;
            case Ball.Green:
                GameManager.instance.AddShots(1);
                break;
            case Ball.Pink:
                GameManager.instance.IncreaseBallForce(0.2f);
                break;
            case Ball.Blue:
                break;
            case Ball.Indicator:
            break;
            default:
                break;
        }
    }
}
