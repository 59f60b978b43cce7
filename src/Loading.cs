/*
 * Plays a loading animation each time the object is enabled. The bar fills over 1.75 s, the bar
 * group hides, the ball slides to y -331.1 over 1.75 s, and the group fades over 0.5 s. The object
 * then disables itself, so the next enable replays the sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Loading : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    public GameObject loadParent;
    public Image loadimg;
    public RectTransform ballImg;
    Vector2 ballInitPos;

    void Awake()
    {
        // Kept so each run restarts the ball from its scene position.
        ballInitPos = ballImg.anchoredPosition;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnEnable()
    {
        LoadScene();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void LoadScene()
    {
        canvasGroup.alpha = 1;
        loadParent.SetActive(true);
        ballImg.anchoredPosition = ballInitPos;
        loadimg.fillAmount = 0;
        loadimg.DOFillAmount(1, 1.75f).OnComplete(()=>
        {
            loadParent.SetActive(false);
            ballImg.DOAnchorPosY(-331.1f, 1.75f).OnComplete(()=>
            {
                canvasGroup.DOFade(0,0.5f).OnComplete(()=>
                {
                    gameObject.SetActive(false);
                });
            });
        });
    }
}
