/*
 * Shows a horizontal strip of level markers, with the selected one enlarged and white and the rest
 * grey. Awake restores the saved selection, numbers the markers and places the strip at once.
 * NextLevel runs on each enable and tweens the strip and highlight when the selected index has
 * changed since the last call.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelActiveUI : MonoBehaviour
{
    public Image[] levelImgs;
    public Text[] levelTxts;
    public RectTransform rectTrans;
    /// <summary>
    /// Index highlighted by the last NextLevel call; -1 means none yet.
    /// </summary>
    public int lastlevel = -1;

    void Awake()
    {
        GameManager.CurrentSelectLevelIndex = GameManager.GetCurrentSelectLevelIndexPrefs();
        rectTrans = GetComponent<RectTransform>();
        // Texts are rebuilt from each marker's child Text, replacing any inspector values.
        levelTxts = new Text[levelImgs.Length];
        for (int i = 0; i < levelImgs.Length; i++)
        {
            levelTxts[i] = levelImgs[i].GetComponentInChildren<Text>();
            levelTxts[i].text = (i + 1).ToString();
            if (i == GameManager.CurrentSelectLevelIndex)
            {
                levelImgs[i].transform.localScale = Vector3.one * 1.6f;
                levelImgs[i].color = Color.white;
                levelTxts[i].color = Color.white;
            }
            else
            {
                levelImgs[i].transform.localScale = Vector3.one;
                levelImgs[i].color = new Color32(186, 186, 186, 255);
                levelTxts[i].color = new Color32(186, 186, 186, 255);
            }
        }
        // Each level shifts the strip 0.6 to the left; index 3 gives -0.22 - 1.8 = -2.02.
        float temp = -0.22f - 0.6f * GameManager.CurrentSelectLevelIndex;
        rectTrans.anchoredPosition = new Vector2(temp, rectTrans.anchoredPosition.y);
    }

    void OnEnable()
    {
        NextLevel();
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void NextLevel()
    {
        int num = GameManager.CurrentSelectLevelIndex;
        Debug.Log(num+"解锁关卡"+lastlevel);
        // Nothing happens for an unchanged or negative index; the index must be below
        // levelImgs.Length.
        if (lastlevel != num)
        {
            if (num >= 0)
            {
                // On the first call after Awake, lastlevel is -1, so no marker is reset and the
                // tween goes where Awake already placed the strip.
                if (lastlevel >= 0)
                {
                    levelImgs[lastlevel].transform.localScale = Vector3.one;
                    levelImgs[lastlevel].color = new Color32(186, 186, 186, 255);
                    levelTxts[lastlevel].color = new Color32(186, 186, 186, 255);
                }
                lastlevel = num;
            }
            else
            {
                return;
            }
        }
        else
        {
            return;
        }
        float temp = -0.22f - 0.6f * num;
        // Position and scale tween over 0.3 s, while the colours switch at once.
        rectTrans.DOAnchorPosX(temp, 0.3f);
        levelImgs[num].transform.DOScale(1.6f, 0.3f);
        levelImgs[num].color = Color.white;
        levelTxts[num].color = Color.white;
    }


}
