/*
 * Holds scene references to in-game menus, labels, the power bar, buttons and swipe dead zones.
 * Other scripts reach them through a static instance, which Awake assigns or the getter finds in
 * the scene on first access.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIElements : MonoBehaviour
{
	public static UIElements _instance;

	public static UIElements instance
	{
		get
		{
			if (_instance == null) _instance = FindObjectOfType<UIElements>();
			return _instance;
		}
	}

	public GameObject ingameMenu;
	public GameObject winMenu;
	public GameObject loseMenu;
	public GameObject ballSelectionMenu;

	public Text shotsLeftText;
	public Text winText;
	public Text nextLevelText;
	public Text moreShotsText;
	public Text coinsGainedText;
	public Text coinsCurrentText;

	public Image powerbar;
	public Image powerbarBG;

	public Button shootButton;
	public Button moreShotsButton;
	public Button nextLevelButton;
	public Button doubleCoinsButton;

	public RectTransform[] swipeDeadzones;

	void Awake()
	{
		_instance = this;
	}
}
