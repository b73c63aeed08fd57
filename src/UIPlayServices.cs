/*
 * Links menu buttons to PlayServices: keeps a label reading "Login" or "Logout", switches the
 * login state, and asks GameManager for the leaderboard when one exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlayServices : MonoBehaviour {

    public Text txtLogin;

	void Start () {
	
	}

    /// <summary>
    /// The label is refreshed every frame, so it follows login changes made anywhere.
    /// </summary>
    void Update()
    {
        if (txtLogin != null)
        {
            txtLogin.text = PlayServices.I.loggedIn ? "Logout" : "Login";
        }
    }

	public void ToggleLogin()
    {
        if (PlayServices.I.loggedIn)
            PlayServices.I.Logout();
        else	
            PlayServices.I.Login();
    }

    public void Leaderboard()
    {
        if(GameManager.instance != null)
            GameManager.instance.Leaderboard();
    }
}
