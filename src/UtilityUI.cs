using UnityEngine;

public class UtilityUI : MonoBehaviour
{
    public static UtilityUI I;

    void Awake()
    {
        I = this;
    }

    public void QuitToMenu()
    {
        Utility.instance.LoadLevel(0);
    }
}
