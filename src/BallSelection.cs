using UnityEngine;
using UnityEngine.UI;

public class BallSelection : MonoBehaviour
{
    public Button[] ballButtons;

    public void Setup()
    {
        for (int i = 0; i < ballButtons.Length; i++)
        {
            int ball = i;
            ballButtons[i].interactable = !Store.instance.balls[i].locked;
            ballButtons[i].onClick.RemoveAllListeners();
            ballButtons[i].onClick.AddListener(() => GameManager.instance.SelectBall(ball));
        }
    }
}
