using EventFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the run's score and stars and shows them, and holds the handlers of the game's buttons.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public Snake snake;

    [HideInInspector]
    public int score;

    [HideInInspector]
    public int stars;

    [HideInInspector]
    public bool isRewardBaseVideo = false; // da hoi sinh bang video

    public GameObject panelGameOver;

    public Image imageDelayBackMenu;

    public Text textDelayBackMenu;

    public Image imageButtonRocket;

    public Image imageButtonBoomb;

    public Image imageButtonPower;

    [SerializeField]
    private Text textScore;

    [SerializeField]
    private Text textStars;

    private void Start()
    {
        this.RegisterListener(EventID.OnTriggerScore, delegate(object param)
        {
            this.GetScore_IndexBox((int)param);
        });
        this.RegisterListener(EventID.OnTriggerStars, delegate(object param)
        {
            this.stars++;
            this.textStars.text = this.stars.ToString();
        });
        Singleton<AdsManager>.Instance.ShowBanner();
    }

    public void GetScore_IndexBox(int index)
    {
        this.score += index;
        this.textScore.text = this.score.ToString();
    }

    // an cac nut ky nang khi vao ho den
    public void HideListImageButton()
    {
        this.imageButtonRocket.gameObject.SetActive(false);
        this.imageButtonBoomb.gameObject.SetActive(false);
        this.imageButtonPower.gameObject.SetActive(false);
    }

    // hien lai cac nut ky nang khi ra khoi ho den
    public void GetTypeSnake()
    {
        this.imageButtonRocket.gameObject.SetActive(true);
        this.imageButtonBoomb.gameObject.SetActive(true);
        this.imageButtonPower.gameObject.SetActive(true);
    }

    // button rocket
    public void ClickRocket()
    {
        this.PostEvent(EventID.OnClickRocket, null);
    }

    // button boomb
    public void ClickBoomb()
    {
        this.PostEvent(EventID.OnClickBoomb, null);
    }

    // button power
    public void ClickPower()
    {
        this.PostEvent(EventID.OnClickPower, null);
    }

    // button continue: xem video de hoi sinh
    public void ClickContinue()
    {
        AdsManager.OnRewardBasedVideo = delegate
        {
            this.isRewardBaseVideo = true;
            this.panelGameOver.SetActive(false);
            this.snake.Continue();
        };
        Singleton<AdsManager>.Instance.ShowRewardedVideo();
    }
}
