/*
 * Builds paged level-select buttons at startup and lets the player flip between pages, each shown
 * as a "Course". Start creates one animated page object per block of levelsPerPage levels. Each
 * button is locked or unlocked from that page's saved progress, and an unlocked button sends its
 * level number to Utility through LoadLevel. Select shows one page at a time and wraps around at
 * either end.
 */
using System.Collections;
using System.Collections.Generic; 
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UILevelSelection : MonoBehaviour 
{
    public GameObject[] selectionUIs;

    public Text course;

    public int levels;
    public int levelsPerRow;
    public int levelsPerPage;

    public float xStart;
    public float yStart;

    public float xSpacing;
    public float ySpacing;

    public float levelButtonSize;

    public Sprite levelButtonTextureUnlocked;
    public Sprite levelButtonTextureLocked;

    public Font font;
    public int fontSize;

    public RuntimeAnimatorController animCtrl;

    private int selected;

	void Start ()
    {
        // Rounds up so a partial last page still exists; for example, 20 levels at 9 per page give
        // 3 pages, the last holding 2.
        int pages = Mathf.CeilToInt((float)levels / levelsPerPage);
        selectionUIs = new GameObject[pages];

        for (int p = 0; p < pages; p++)
        {
            GameObject page = new GameObject("" + p);

            page.transform.parent = transform;

            RectTransform rt = page.AddComponent<RectTransform>();

            rt.anchorMin = Vector3.zero;
            rt.anchorMax = Vector3.one;

            rt.anchoredPosition = Vector3.zero;
            rt.sizeDelta = Vector3.zero;

            rt.localScale = Vector3.one;

            page.AddComponent<Animator>().runtimeAnimatorController = animCtrl;


            // Progress is stored per page under "HighestLvl1", "HighestLvl2" and so on. It is
            // compared with the button's index within the page, and a missing key reads as 0.
            int highestLvl = PlayerPrefs.GetInt("HighestLvl" + (p + 1));

            for (int i = 0; i < levelsPerPage; i++)
            {
                int iLocal = i;
                i = p * levelsPerPage + i;

                // Stops the last page at the real level count.
                if (i >= levels)
                    break;

                GameObject level = new GameObject("" + (i + 1));
    

                level.transform.parent = page.transform;

                RectTransform levelRT = level.AddComponent<RectTransform>();

                level.AddComponent<CanvasRenderer>();
                Image image = level.AddComponent<Image>();
                image.preserveAspect = true;

                Button btn = level.AddComponent<Button>();

                // The first button of each page is always unlocked; locked buttons get no click
                // listener and no number.
                if (iLocal <= highestLvl || iLocal == 0)
                {
                    image.sprite = levelButtonTextureUnlocked;

                    btn.onClick.RemoveAllListeners();
                    // The button object is named with the global level number, so LoadLevel
                    // receives it as text. For example, page p=1, iLocal 2 and 9 per page give the
                    // name "12".
                    btn.onClick.AddListener(() => { LoadLevel(btn.name); });
                }
                else
                    image.sprite = levelButtonTextureLocked;

                // Positions are in anchor units, so start, spacing and size are fractions of the
                // page. With 3 per row, iLocal 4 is column 1, row 1: x = xStart + size + xSpacing
                // and y = yStart - size - ySpacing, with rows going downward.
                float x = xStart + iLocal % levelsPerRow * levelButtonSize + iLocal % levelsPerRow * xSpacing;
                float y = yStart - iLocal / levelsPerRow * levelButtonSize - iLocal / levelsPerRow * ySpacing;

                levelRT.anchorMin = new Vector2(x, y);
                levelRT.anchorMax = new Vector2(x + levelButtonSize, y + levelButtonSize);

                levelRT.anchoredPosition = Vector3.zero;
                levelRT.sizeDelta = Vector3.zero;

                levelRT.localScale = Vector3.one;


                GameObject text = new GameObject("Text");

                text.transform.parent = level.transform;

                levelRT = text.AddComponent<RectTransform>();

                text.AddComponent<CanvasRenderer>();
                Text textT = text.AddComponent<Text>();
                if (iLocal <= highestLvl || iLocal == 0)
                    textT.text = (iLocal + 1) + "";
                textT.font = font == null ? Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font : font;
                textT.alignment = TextAnchor.MiddleCenter;
                textT.fontSize = fontSize;
                text.AddComponent<Outline>();

                levelRT.anchorMin = new Vector2(0, 0);
                levelRT.anchorMax = new Vector2(1, 1);

                levelRT.anchoredPosition = Vector3.zero;
                levelRT.sizeDelta = Vector3.zero;

                levelRT.localScale = Vector3.one;

                i = iLocal;
            }

            selectionUIs[p] = page;
        }

        // Starts on the first page with the others hidden.
        selected = 0;
        
        foreach (GameObject go in selectionUIs)
        {
            go.SetActive(false);
        }

        selectionUIs[selected].SetActive(true);
        course.text = "Course " + (selected + 1);
	}

    public void LoadLevel(string s)
    {
        int i;
        // TryParse leaves i at 0 when the name is not a number.
        int.TryParse(s, out i);

        Utility.instance.LoadLevel(i);
    }

    /// <summary>
    /// Steps the visible page by i, wrapping around; with 3 pages, +1 from page 2 gives 0 and -1
    /// from page 0 gives 2. The wrap assumes steps smaller than the page count. The newly shown
    /// page replays its Animator state "1".
    /// </summary>
    public void Select(int i)
    {
        selectionUIs[selected].SetActive(false);

        selected += i;

        if (selected <= -1)
            selected = selectionUIs.Length - 1;
        else if (selected >= selectionUIs.Length)
            selected = 0;

        selectionUIs[selected].SetActive(true);
        selectionUIs[selected].GetComponent<Animator>().Play("1");

        course.text = "Course " + (selected + 1);
    }

    /// <summary>
    /// Waits t seconds, then sets g active or inactive according to a.
    /// </summary>
    IEnumerator SetActiveAfterTime(GameObject g, float t, bool a)
    {
        yield return new WaitForSeconds(t);

        g.SetActive(a);
    }
}
