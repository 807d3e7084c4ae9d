/*
 * Drives the player's snake: the head climbs upward at a forward speed and follows horizontal
 * touch drags, while pooled body segments are laid out behind it along a recorded path with
 * rounded corners. FixedUpdate first checks for a box straight ahead, then moves the head and adds
 * to the path; Update runs the timers, pickups, button cooldowns and game over, and then redraws
 * the body from that path. Touching a box stops forward motion and spends one tail segment per
 * interval until the box's counter reaches zero, unless power mode is on, which removes the box at
 * once. Running out of segments ends the game, and Continue revives it.
 */
using System;
using System.Collections.Generic;
using EventFramework;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Snake : Singleton<Snake>
{
    [SerializeField]
    private StyleSnake style;

    /// <summary>
    /// Body segments in order from head to tail end. Their count is the snake's length shown on the
    /// head label; box hits remove the last one, and an empty list triggers game over in Update.
    /// </summary>
    public List<GameObject> listGameObject = new List<GameObject>(); // luu tru danh sach cac phan cua con ran

    /// <summary>
    /// Path vertices with the newest at index 0, starting from positionFinal.
    /// UpdateListPositionHeader adds or stretches vertices, and DrawAllSnake places segments along
    /// them and trims vertices past the tail.
    /// </summary>
    private List<Vector3> listPos = new List<Vector3>();

    /// <summary>
    /// Spacing between consecutive segments along the path. It is also the forward offset for
    /// rocket and hit effects, and the length scale for merging path vertices and for skipping
    /// corner curves.
    /// </summary>
    public float y_Offset;

    /// <summary>
    /// Point recorded into listPos each physics step; it is also the origin of the box raycast.
    /// </summary>
    public Transform positionFinal; // vi tri cua object dua len listpos

    [HideInInspector]
    public StateSnake stateSnake;

    [HideInInspector]
    public float sizeY;// kich thuoc cua ran

    /// <summary>
    /// True from a mouse or touch press that did not start over UI until the release. Horizontal
    /// steering in FixedUpdate only runs while it is set.
    /// </summary>
    private bool isMoving = false;

    /// <summary>
    /// Current forward speed. HitBox sets it to zero while a box is directly ahead and restores or
    /// boosts it once the way is clear.
    /// </summary>
    private float speed; // van toc mac dinh chay len truoc

    /// <summary>
    /// Base forward speed. GetSpeedSnake raises it as the snake climbs, and power mode multiplies
    /// it by speedPower.
    /// </summary>
    [SerializeField]
    private float speedDefault; // van toc mac dinh chay len truoc

    private Vector3 positionMovingStart = Vector3.zero; // vi tri bat dau di chuyen sang trai

    private int mCount = 0;

    /// <summary>
    /// Horizontal offset between the head and the finger, taken when a drag starts or pauses, so
    /// the head keeps that offset instead of jumping under the finger.
    /// </summary>
    private float deltaPosition;

    [SerializeField]
    private float speedX; // van toc di chuyen sang phai

    [SerializeField]
    private float deltaTimeSubtractIndext; // khoang tgian ket thuc

    private Rigidbody2D theRigidbody2d;

    /// <summary>
    /// Level time when the last segment was spent on a box. Starting at -10 lets the first hit pass
    /// the interval check, provided deltaTimeSubtractIndext is below ten seconds plus the time
    /// since load.
    /// </summary>
    private float timeCurrent = -10f; // tgian hien tai

    /// <summary>
    /// Length of the game-over countdown; the label shows ceil(remaining * 5 / 5), so 3.2 seconds
    /// left shows 4.
    /// </summary>
    private float timeDelayGameOverDefault = 5f; // tgian khi kich gameover

    private float timeDelayRocketDefault = 12f;

    private float timeDelayBoombDefault = 15f;

    private float timeDelayPowerDefault = 15f;

    [HideInInspector]
    public bool isMagnet = false;

    private float timeMagnet = 0f;

    /// <summary>
    /// Request to blow up every box in listBecameGameObject. It is set by the pickup or the button
    /// and handled and cleared in the next Update.
    /// </summary>
    public bool isBoomb = false;

    /// <summary>
    /// Selects the branch of HitBox that removes a box outright without spending segments. Update
    /// clears it when timePower runs out.
    /// </summary>
    private bool isPower = false;

    /// <summary>
    /// Multiplier on speedDefault while power is active, so a base of 4 gives 6.
    /// </summary>
    private float speedPower = 1.5f;

    /// <summary>
    /// Remaining seconds of power mode. Each pickup, button press or Continue sets it back to 6
    /// rather than adding to it.
    /// </summary>
    private float timePower = 0f;

    public List<GameObject> listBecameGameObject;

    [SerializeField]
    private GameObject rocKet;

    /// <summary>
    /// Box found by the last successful CheckHitBox; it is only read right after that call returns
    /// true.
    /// </summary>
    private GameObject targetBox;

    private bool isGameOver = false;

    private float timeDelayGameOver = 0f;

    [SerializeField]
    private Sprite spritePower;// sprite ran khi an duoc pow

    public Sprite spriteTailSnake; // sprite duoi

    public Sprite spriteTailSnakePower;

    public int starsSnake; // diem sao

    public int indexSnake; // ID ran

    public Image imageSnake;

    private SpriteRenderer theSpriteRenderer;

    private Sprite spriteDefault;// sprite ran mac dinh

    /// <summary>
    /// Remaining cooldown of the rocket button. It also drives the fill of the button image, for
    /// example 6 of 12 seconds gives 0.5.
    /// </summary>
    private float timeDelayRocket = 0f;

    private float timeDelayBoomb = 0f;

    private float timeDelayPower = 0f;

    /// <summary>
    /// Alternating flag that makes each distance band in GetSpeedSnake raise the speed only once.
    /// </summary>
    private bool isChangeSpeedSnake = false;

    private AudioSource audioSource;

    private void OnCollisionEnter2D(Collision2D other)
    {
        // Each black hole contact toggles between the black-hole map and the default map.
        if (other.gameObject.tag == "BlackHole")
        {
            Singleton<ObjectGenerator>.Instance.checkBlackHole = !Singleton<ObjectGenerator>.Instance.checkBlackHole;
            if (Singleton<ObjectGenerator>.Instance.checkBlackHole)
            {
                Singleton<ObjectGenerator>.Instance.GeneratorMapBlackHole();
                Singleton<GameManager>.Instance.HideListImageButton();
            }
            else
            {
                Singleton<ObjectGenerator>.Instance.BackMapDefault();
                Singleton<GameManager>.Instance.GetTypeSnake();
            }
            // The recorded path is thrown away so the body is rebuilt from the current position
            // rather than following vertices from before the switch.
            listPos.Clear();
            listPos.Add(positionFinal.position);
        }
    }

    // gameobject di vao
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Pickups are ignored once the snake is dead, including during the game-over countdown.
        if (this.stateSnake != StateSnake.Alive)
        {
            return;
        }
        if (other.tag == "Food")
        {
            Play("EatItem");
            // The food's index is the number of segments added, each spawned at the current tail
            // end.
            AddTail(other.GetComponent<Food>().index);
            this.GetText();
            GameObject pooledObject = Singleton<ObjectPools>.Instance.GetPooledObject(1, other.transform.position, Quaternion.identity);
            pooledObject.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
            Singleton<ObjectPools>.Instance.Deactivate(other.gameObject);
        }
        if (other.tag == "Stars")
        {
            Play("EatItem");
            this.PostEvent(EventID.OnTriggerStars, null);
            // The star is reset before it is deactivated and returned to the pool, along with a
            // one-shot effect from pool 2.
            other.GetComponent<Stars>().Reset();
            GameObject pooledObject = Singleton<ObjectPools>.Instance.GetPooledObject(2, other.transform.position, Quaternion.identity);
            pooledObject.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
            Singleton<ObjectPools>.Instance.Deactivate(other.gameObject);
        }
        if (other.tag == "Magnet")
        {
            Play("EatItem");
            this.isMagnet = true;
            this.timeMagnet = 5f;
            GameObject pooledObject = Singleton<ObjectPools>.Instance.GetPooledObject(1, other.transform.position, Quaternion.identity);
            pooledObject.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
            Singleton<ObjectPools>.Instance.Deactivate(other.gameObject);
        }
        if (other.tag == "Boomb")
        {
            Play("EatItem");
            // Only sets the flag; the explosion of all tracked boxes happens in the next Update.
            this.isBoomb = true;
            GameObject pooledObject = Singleton<ObjectPools>.Instance.GetPooledObject(1, other.transform.position, Quaternion.identity);
            pooledObject.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
            Singleton<ObjectPools>.Instance.Deactivate(other.gameObject);
        }
        if (other.tag == "RocketItem")
        {
            Play("EatItem");
            // Unlike the rocket button, a rocket pickup ignores the cooldown and leaves
            // timeDelayRocket untouched.
            UnityEngine.Object.Instantiate(this.rocKet, this.positionFinal.position + new Vector3(0f, this.y_Offset, 0f), Quaternion.identity);
            Singleton<ObjectPools>.Instance.Deactivate(other.gameObject);
        }
        if (other.tag == "Power")
        {
            Play("EatItem");
            // If power is already running, the speed is left as it is (it may be zero against a
            // box), and HitBox's clear-path branch restores the boosted value.
            if (this.timePower <= 0f)
            {
                this.speed = this.speedDefault * this.speedPower;
            }
            this.isPower = true;
            this.timePower = 6f;
            Singleton<ObjectPools>.Instance.Deactivate(other.gameObject);
        }
    }

    private void Start()
    {
        this.theSpriteRenderer = base.GetComponent<SpriteRenderer>();
        // Remembers the normal head sprite so Update can restore it when power mode ends.
        this.spriteDefault = this.theSpriteRenderer.sprite;
        this.Reset();
        this.stateSnake = StateSnake.Alive;
        // Button presses arrive as events; each handler checks its own cooldown before acting.
        this.RegisterListener(EventID.OnClickRocket, delegate(object param)
        {
            this.ClickRocket();
        });
        this.RegisterListener(EventID.OnClickBoomb, delegate(object param)
        {
            ClickBoomb();
        });
        this.RegisterListener(EventID.OnClickPower, delegate(object param)
        {
            ClickPower();
        });
        this.sizeY = base.GetComponent<SpriteRenderer>().bounds.size.y / 2f;
        this.theRigidbody2d = base.GetComponent<Rigidbody2D>();
        // Starts with two segments taken from pool 18 at a far fixed position. On the next Update,
        // DrawAllSnake moves them onto the path, stacking them at positionFinal while the path has
        // a single vertex.
        for (int i = 1; i < 3; i++)
        {
            GameObject pooledObject = Singleton<ObjectPools>.Instance.GetPooledObject(18, new Vector3(100f, 100f, -3f), base.transform.rotation);
            this.listGameObject.Add(pooledObject);
        }
        this.GetText();
        this.audioSource = base.GetComponent<AudioSource>();
    }

    private void OnDestroy()
    {
        this.listBecameGameObject.Clear();
        this.listGameObject.Clear();
        this.listPos.Clear();
        // Clears the static singleton reference so it no longer points at the destroyed snake.
        Singleton<Snake>.instance = null;
    }

    private void FixedUpdate()
    {
        if (this.stateSnake != StateSnake.Alive)
        {
            return;
        }
        // Box detection comes first, so a box ahead zeroes speed before this step's forward move.
        this.HitBox();
        bool isSpeedX = false;
        // In FixedUpdate, Time.deltaTime equals the fixed step, so the head climbs speed units per
        // second.
        base.transform.position += Vector3.up * Time.deltaTime * this.speed;
        if (this.isMoving)
        {
            // Steering needs both horizontal pointer motion and room inside the screen edge minus
            // 0.5 units. The left limit is the mirror of the right one about x = 0.
            if (Input.GetAxis("Mouse X") > 0f && base.transform.position.x < Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 1f)).x - 0.5f)
            {
                isSpeedX = true;
                this.MoVing(true);
            }
            if (Input.GetAxis("Mouse X") < 0f && base.transform.position.x >= -(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 1f)).x - 0.5f))
            {
                isSpeedX = true;
                this.MoVing(false);
            }
            // When the pointer pauses, the finger offset is taken again, so the next drag
            // continues from where the head is now.
            if (Input.GetAxis("Mouse X") == 0f)
            {
                this.positionMovingStart = base.transform.position;
                if (Input.touchCount > 0)
                {
                    this.deltaPosition = base.transform.position.x - Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).x;
                }
            }
        }
        // isSpeedX tells the path builder whether the head was steered this step, which allows
        // vertex 0 to be overwritten at a fresh corner.
        UpdateListPositionHeader(isSpeedX);
    }

    private void Update()
    {
        // The game-over block runs before the alive check because the state is already Death
        // during the countdown.
        if (isGameOver)
        {
            // Saves and submits the score when no best score exists yet or the current score beats
            // it; after that first write, later frames only write if the score is higher.
            if ((PlayerPrefs.HasKey("HightScore") && Singleton<GameManager>.Instance.score > PlayerPrefs.GetInt("HightScore")) || !PlayerPrefs.HasKey("HightScore"))
            {
                PlayerPrefs.SetInt("HightScore", Singleton<GameManager>.Instance.score);
                GameHelper.SumitScore(PlayerPrefs.GetInt("HightScore"), Config.LEADER_ID);
            }
            // The else branch runs as soon as the countdown reaches zero or GameManager's
            // isRewardBaseVideo is true: it shows an interstitial ad, hides the banner and loads
            // the menu scene.
            if (this.timeDelayGameOver > 0f && !Singleton<GameManager>.Instance.isRewardBaseVideo)
            {
                this.timeDelayGameOver -= Time.deltaTime;
                Singleton<GameManager>.Instance.panelGameOver.SetActive(true);
                Singleton<GameManager>.Instance.imageDelayBackMenu.fillAmount = this.timeDelayGameOver / this.timeDelayGameOverDefault;
                Singleton<GameManager>.Instance.textDelayBackMenu.text = Mathf.CeilToInt(this.timeDelayGameOver * 5f / this.timeDelayGameOverDefault).ToString();
            }
            else
            {
                Singleton<AdsManager>.Instance.ShowInterstitialAds();
                Singleton<AdsManager>.Instance.HideBanner();
                SceneManager.LoadScene("SceneMenu");
            }
        }
        if (this.stateSnake != StateSnake.Alive)
        {
            return;
        }
        // Having no segments left is the death condition. It plays effect 3, hides the head sprite
        // and starts the countdown; switching state to Death stops all later gameplay updates.
        if (this.listGameObject.Count == 0)
        {
            this.isGameOver = true;
            GameObject pooledObject = Singleton<ObjectPools>.Instance.GetPooledObject(3, base.transform.position, Quaternion.identity);
            pooledObject.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
            this.timeDelayGameOver = this.timeDelayGameOverDefault;
            this.theSpriteRenderer.sprite = null;
            this.stateSnake = StateSnake.Death;
            return;
        }
        // Speed increases with distance are paused while the black-hole map is active.
        if (!Singleton<ObjectGenerator>.Instance.checkBlackHole)
        {
            this.GetSpeedSnake();
        }
        // A press that starts over a UI element, such as the item buttons, does not start
        // steering.
        if (Input.GetMouseButtonDown(0) && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            this.positionMovingStart = base.transform.position;
            if (Input.touchCount > 0)
            {
                this.deltaPosition = base.transform.position.x - Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).x;
            }
            this.isMoving = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            this.isMoving = false;
        }
        if (this.timeMagnet > 0f)
        {
            this.timeMagnet -= Time.deltaTime;
        }
        else if (this.timeMagnet <= 0f)
        {
            this.isMagnet = false;
        }
        if (this.isBoomb)
        {
            for (int i = 0; i < this.listBecameGameObject.Count; i++)
            {
                this.listBecameGameObject[i].GetComponent<BoxController>().GetEffectBox();
                Play("BomNo");
                this.listBecameGameObject[i].GetComponent<BoxController>().Reset();
            }
            // Removing from the end reaches every element, even where the Reset in the loop above
            // has already changed the list's contents.
            for (int j = this.listBecameGameObject.Count - 1; j >= 0; j--)
            {
                this.listBecameGameObject.Remove(this.listBecameGameObject[j]);
            }
            this.isBoomb = false;
        }
        // While power lasts, the head and every segment show the power sprites each frame. Once it
        // ends, the normal sprites and base speed are put back each frame.
        if (this.timePower > 0f)
        {
            this.theSpriteRenderer.sprite = this.spritePower;
            this.timePower -= Time.deltaTime;
            foreach (GameObject gameObject in this.listGameObject)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = this.spriteTailSnakePower;
            }
        }
        else if (this.timePower <= 0f)
        {
            this.theSpriteRenderer.sprite = this.spriteDefault;
            this.isPower = false;
            this.speed = this.speedDefault;
            foreach (GameObject gameObject in this.listGameObject)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = this.spriteTailSnake;
            }
        }
        // Cooldowns only count down while positive, and the button fill ratio follows the
        // remaining fraction.
        if (this.timeDelayRocket > 0f)
        {
            this.timeDelayRocket -= Time.deltaTime;
            Singleton<GameManager>.Instance.imageButtonRocket.fillAmount = this.timeDelayRocket / this.timeDelayRocketDefault;
        }
        if (this.timeDelayBoomb > 0f)
        {
            this.timeDelayBoomb -= Time.deltaTime;
            Singleton<GameManager>.Instance.imageButtonBoomb.fillAmount = this.timeDelayBoomb / this.timeDelayBoombDefault;
        }
        if (this.timeDelayPower > 0f)
        {
            this.timeDelayPower -= Time.deltaTime;
            Singleton<GameManager>.Instance.imageButtonPower.fillAmount = this.timeDelayPower / this.timeDelayPowerDefault;
        }
        // The body is redrawn after all state changes, so segments added or removed this frame are
        // laid out at once.
        this.DrawAllSnake();
    }

    // di chuyen con ran
    private void MoVing(bool isCheck)
    {
        // Only touch input steers, and the isCheck argument does not change the result. The target
        // keeps the head's height and the finger offset, and moves within 0.1 units are skipped.
        if (Input.touchCount > 0)
        {
            Vector2 vector = new Vector3(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).x + this.deltaPosition, base.transform.position.y);
            if (Vector2.Distance(base.transform.position, vector) > 0.1f)
            {
                // A lerp by speedX * fixedDeltaTime eases the head toward the target; with speedX
                // 10 and a 0.02 step, it covers 20% of the gap each step.
                this.theRigidbody2d.MovePosition(Vector2.Lerp(this.theRigidbody2d.position, vector, this.speedX * Time.fixedDeltaTime));
            }
        }
    }

    /// <summary>
    /// Restarts the path from one vertex and clears all three button cooldowns and the game-over
    /// timer; timePower is not touched here.
    /// </summary>
    private void Reset()
    {
        this.listPos.Clear();
        this.listPos.Add(this.positionFinal.transform.position);
        this.speed = this.speedDefault;
        this.timeCurrent = -10f;
        this.stateSnake = StateSnake.Alive;
        this.GetText();
        this.timeDelayBoomb = 0f;
        this.timeDelayGameOver = 0f;
        this.timeDelayPower = 0f;
        this.timeDelayRocket = 0f;
    }

    // su dung vat pham hoi sinh
    public void Continue()
    {
        // Reset sets the state back to Alive. The revive then grants six seconds of power, starts
        // the power button cooldown, centres the head on x = 0 and adds three segments at
        // positionFinal.
        this.Reset();
        this.isGameOver = false;
        if (this.timePower <= 0f)
        {
            this.speed = this.speedDefault * this.speedPower;
        }
        this.isPower = true;
        this.timePower = 6f;
        this.timeDelayPower = this.timeDelayPowerDefault;
        base.transform.position = new Vector3(0f, base.transform.position.y, base.transform.position.z);
        for (int i = 1; i < 4; i++)
        {
            GameObject pooledObject = Singleton<ObjectPools>.Instance.GetPooledObject(18, this.positionFinal.transform.position, Quaternion.identity);
            this.listGameObject.Add(pooledObject);
        }
        this.GetText();
    }

    // kiem tra box
    private bool CheckHitBox()
    {
        // Casts upward from positionFinal only on the Box layer, reaching just past the top of the
        // head sprite.
        RaycastHit2D raycastHit2D = Physics2D.Raycast(this.positionFinal.transform.position, Vector3.up, this.sizeY + 0.1f, LayerMask.GetMask(new string[]
        {
            "Box"
        }));
        if (raycastHit2D.collider != null)
        {
            this.targetBox = raycastHit2D.collider.gameObject;
            return true;
        }
        return false;
    }

    // xu ly cham box
    private void HitBox()
    {
        if (this.CheckHitBox())
        {
            // Any box ahead stops forward motion. The clear-path branch below brings the speed
            // back once the box is gone.
            this.speed = 0f;
            if (this.isPower)
            {
                Play("BomNo");
                // In power mode the box is scored by its remaining count and removed in a single
                // contact, without spending segments.
                Singleton<GameManager>.Instance.GetScore_IndexBox((int)this.targetBox.GetComponent<BoxController>().indext);
                this.targetBox.GetComponent<BoxController>().GetEffectBox();
                Singleton<ObjectPools>.Instance.Deactivate(this.targetBox);
                this.targetBox.GetComponent<BoxController>().Reset();
            }
            else
            {
                // Without power, one segment is spent only if the box still has count left and
                // deltaTimeSubtractIndext seconds have passed since the last one. For example, a
                // box of 3 with a 0.1 s interval costs three segments over at least 0.2 s of
                // contact.
                if (this.targetBox.GetComponent<BoxController>().indext > 0f && Time.timeSinceLevelLoad - this.timeCurrent > this.deltaTimeSubtractIndext)
                {
                    // Guards against an empty list; Update ends the game when it becomes empty.
                    if (listGameObject.Count >= 1)
                    {
                        Play("Khoan");
                        GameObject gameObject = this.listGameObject[this.listGameObject.Count - 1];
                        this.listGameObject.Remove(gameObject);
                        Singleton<ObjectPools>.Instance.Deactivate(gameObject);
                        var clawHit = Singleton<ObjectPools>.Instance.GetPooledObject(8, this.positionFinal.transform.position + new Vector3(0f, this.y_Offset, 0f), Quaternion.identity);
                        // The claw and diamond effects are pushed to z = -5 after spawning.
                        clawHit.transform.position = new Vector3(clawHit.transform.position.x, clawHit.transform.position.y, -5f);
                        clawHit.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "anim_3", false);
                        var diamondEff = Singleton<ObjectPools>.Instance.GetPooledObject(9, this.positionFinal.transform.position + new Vector3(0f, this.y_Offset, 0f), Quaternion.identity);
                        diamondEff.transform.position = new Vector3(diamondEff.transform.position.x, diamondEff.transform.position.y, -5f);
                        diamondEff.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
                        this.targetBox.GetComponent<BoxController>().indext -= 1f;
                        this.timeCurrent = Time.timeSinceLevelLoad;
                        this.PostEvent(EventID.OnTriggerScore, 1);
                    }
                    // The label and box image are refreshed even when no segment could be spent.
                    this.GetText();
                    this.targetBox.GetComponent<BoxController>().updateImageForBox();
                }
                // Reaching zero explodes the box and drops it from the bomb list, so a later bomb
                // does not hit it again.
                if (this.targetBox.GetComponent<BoxController>().indext == 0f)
                {
                    Play("BomNo");
                    this.targetBox.GetComponent<BoxController>().GetEffectBox();
                    this.targetBox.GetComponent<BoxController>().Reset();
                    this.GetText();
                    if (this.listBecameGameObject.Contains(this.targetBox))
                    {
                        this.listBecameGameObject.Remove(this.targetBox);
                    }
                }
                this.targetBox.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = this.targetBox.GetComponent<BoxController>().indext.ToString();
            }
        }
        else
        {
            // No box ahead: during power, a default or zero speed is raised to the boosted value,
            // for example after a box was just cleared. Once power has ended, the base speed is
            // restored.
            if (this.timePower > 0f)
            {
                if (this.speed == this.speedDefault || this.speed == 0f)
                {
                    this.speed = this.speedDefault * this.speedPower;
                    return;
                }
            }
            if (this.timePower <= 0f)
            {
                this.speed = this.speedDefault;
            }
        }
    }

    /// <summary>
    /// Needs at least one existing segment, because each new one is spawned at the current last
    /// segment's position and rotation. With n of zero or less, nothing is added.
    /// </summary>
    public void AddTail(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Vector3 position = this.listGameObject[this.listGameObject.Count - 1].transform.position;
            GameObject pooledObject = Singleton<ObjectPools>.Instance.GetPooledObject(18, position, this.listGameObject[this.listGameObject.Count - 1].transform.rotation);
            this.listGameObject.Add(pooledObject);
        }
    }

    private void UpdateListPositionHeader(bool isSpeedX)
    {
        Vector3 newPosition = positionFinal.transform.position;
        // With fewer than two vertices there is no previous direction to compare, so the point is
        // just added.
        if (listPos.Count < 2)
        {
            listPos.Insert(0, newPosition);
        }
        else
        {
            // Product of the current and previous x steps. It is positive when the head keeps
            // moving in the same horizontal direction.
            float ratio = (newPosition.x - listPos[0].x) * (listPos[0].x - listPos[1].x);

            // hướng hiện tại và hướng trước đó là theo trục x
            if (GetRoundFloat(newPosition.x) == GetRoundFloat(listPos[0].x) && GetRoundFloat(listPos[0].x) == GetRoundFloat(listPos[1].x))
            {
                listPos[0] = new Vector3(listPos[0].x, newPosition.y, listPos[0].z);
                return;
            }
            // hướng hiện tại và hướng trước đó là theo trục y
            if (ratio > 0 && GetRoundFloat(newPosition.y) == GetRoundFloat(listPos[0].y) && GetRoundFloat(listPos[0].y) == GetRoundFloat(listPos[1].y))
            {
                listPos[0] = new Vector3(newPosition.x, listPos[0].y, listPos[0].z);
                return;
            }
            //case di chuyển theo trục x, khi hướng hiện tại khác hướng trước đó và cách khoảng 1 vị trí, thực hiện việc thay thế thay đổi lại vị trí của đỉnh gần nhất
            if (listPos.Count > 3 && isSpeedX && ratio > 0 && GetRoundFloat(listPos[2].x) == GetRoundFloat(listPos[1].x) && GetRoundFloat(listPos[1].x) != GetRoundFloat(listPos[0].x))
            {
                listPos[0] = newPosition;
                return;
            }
            //case di chuyển theo trục y, khi hướng hiện tại khác hướng trước đó và cách khoảng 1 vị trí, thực hiện việc thay thế thay đổi lại vị trí của đỉnh gần nhất
            if (listPos.Count > 3 && isSpeedX && ratio > 0 && GetRoundFloat(listPos[2].y) == GetRoundFloat(listPos[1].y) && GetRoundFloat(listPos[1].y) != GetRoundFloat(listPos[0].y))
            {
                listPos[0] = newPosition;
                return;
            }
            // thêm điểm mới và so với điểm thứ 2 xem có trên cùng tọa độ hay không. Nếu trùng thực hiện xóa điểm thứ 2
            listPos.Insert(0, newPosition);
            if (Vector3.Distance(listPos[1], listPos[2]) < 2 * y_Offset)
            {
                listPos.RemoveAt(1);
            }
        }
    }

    private void DrawAllSnake()
    {
        // idxTail counts the segments placed so far, and delta carries the distance walked since
        // the last one across path pieces, so spacing stays y_Offset around corners.
        int idxTail = 0;
        int endIdx = -1;
        float delta = 0;
        float delInterpolate = 0;

        // Exactly two vertices form one straight piece. With a single vertex nothing is placed,
        // and every segment is stacked below.
        if (listPos.Count == 2)
        {
            SetTailSnake(listPos[0], listPos[1], ref idxTail, ref delta);
        }
        else
        {
            // Each step smooths the corner at listPos[i + 1]; only the last corner is pinned so
            // its curve ends exactly on listPos[i + 2].
            for (int i = 0; i < listPos.Count - 2; i++)
            {
                if (idxTail >= listGameObject.Count)
                {
                    // Every segment is placed, so the vertices beyond this corner's end point are
                    // marked for removal.
                    endIdx = i + 2;
                    break;
                }
                DrawInterpolate(listPos[i], listPos[i + 1], listPos[i + 2], ref idxTail, ref delta, ref delInterpolate, i == listPos.Count - 3);
            }
        }

        Vector3 position = positionFinal.position;
        // Segments that did not fit on a path that is too short are stacked on the last placed
        // segment, or on positionFinal if none was placed.
        if (idxTail > 0)
        {
            position = listGameObject[idxTail - 1].transform.position;
        }

        // sua loi snakeTail di sau Header
        for (int i = idxTail; i < listGameObject.Count; i++)
        {
            listGameObject[i].transform.position = position;
        }

        // RemoveRange here keeps listPos from growing without bound as the snake climbs.
        if (endIdx != -1 && endIdx < listPos.Count)
        {
            listPos.RemoveRange(endIdx, listPos.Count - endIdx);
        }
    }

    private void SetTailSnake(Vector3 point1, Vector3 point2, ref int idxTail, ref float delta)
    {
        // remain is the distance still needed before the next segment. With y_Offset 0.5, delta
        // 0.2 and a piece of length 1.2: remain 0.3, count 1, segments at 0.3 and 0.8, and delta
        // becomes 0.4.
        float remain = y_Offset - delta;
        float distance = Vector3.Distance(point1, point2);
        // A piece shorter than remain places nothing and just adds its length to the carried
        // distance.
        if ((distance - remain) < 0)
        {
            delta += distance;
            return;
        }
        int count = Mathf.FloorToInt((distance - remain) / y_Offset);
        delta = distance - remain - (count * y_Offset);
        for (int i = 0; i <= count; i++)
        {
            if (idxTail >= listGameObject.Count)
            {
                return;
            }
            float currentDistance = remain + (i * y_Offset);
            listGameObject[idxTail].transform.position = Vector3.MoveTowards(point1, point2, currentDistance);
            idxTail += 1;
        }
    }

    private void DrawInterpolate(Vector3 p0, Vector3 p1, Vector3 p2, ref int idxTail, ref float delta, ref float delInterpolate, bool isLast)
    {
        // delInterpolate is passed by reference so each corner starts where the previous corner's
        // curve ended.
        List<Vector3> listPosInterpolate = InterpolatePath(p0, p1, p2, ref delInterpolate);
        if (isLast)
        {
            listPosInterpolate[listPosInterpolate.Count - 1] = p2;
        }

        for (int i = 0; i < listPosInterpolate.Count - 1; i++)
        {
            if (idxTail >= listGameObject.Count)
            {
                break;
            }
            SetTailSnake(listPosInterpolate[i], listPosInterpolate[i + 1], ref idxTail, ref delta);
        }
    }

    /// <summary>
    /// Snaps a value to a 0.1 grid for tolerant comparisons, for example 1.23 gives 12 and 1.26
    /// gives 13.
    /// </summary>
    private int GetRoundFloat(float f)
    {
        return Mathf.RoundToInt(10f * f);
    }

    private List<Vector3> InterpolatePath(Vector3 p00, Vector3 p1, Vector3 p22, ref float delta)
    {
        List<Vector3> path = new List<Vector3>();

        Vector3 p0 = p00;
        // Skips the part of p00 to p1 that the previous corner's curve already covered.
        if (delta > 0)
        {
            p0 = Vector3.MoveTowards(p00, p1, delta);
        }

        Vector3 p01 = p0;
        Vector3 p12 = p22;
        float intDelta = 0;

        float d01 = Vector3.Distance(p0, p1);
        float d12 = Vector3.Distance(p1, p22) / 2;
        // The curve spans the same length on both sides of the corner: the smaller of the incoming
        // length and half the outgoing one. For p0 (0,0), p1 (0,4) and p2 (2,4), that is 1, so the
        // path runs straight to (0,3) and curves to (1,4), and delta becomes 1.
        if (d01 < d12)
        {
            intDelta = d01;
            p12 = Vector3.MoveTowards(p1, p22, d01);
            delta = d01;
        }
        else
        {
            intDelta = d12;
            p01 = Vector3.MoveTowards(p0, p1, d01 - d12);
            p12 = (p1 + p22) / 2;
            delta = d12;
            path.Add(p0);
        }
        path.AddRange(InterpolateReal(p01, p1, p12, intDelta));
        return path;
    }

    /// <summary>
    /// Builds a curve from the corner's envelope: five evenly spaced points on each leg are joined
    /// into lines, and the crossings of neighbouring lines give four inner points between p0 and
    /// p2.
    /// </summary>
    private List<Vector3> InterpolateReal(Vector3 p0, Vector3 p1, Vector3 p2, float distance)
    {
        List<Vector3> path = new List<Vector3>();
        path.Add(p0);
        float dis = distance / 5;

        Vector3[] p01 = new Vector3[5];
        Vector3[] p12 = new Vector3[5];

        for (int i = 0; i < 5; i++)
        {
            p01[i] = Vector3.MoveTowards(p0, p1, i * dis);
            p12[i] = Vector3.MoveTowards(p1, p2, (i + 1) * dis);
        }

        // xử lý trường hợp đặc biệt
        for (int i = 0; i < 4; i++)
        {
            // When both legs are vertical on the 0.1 grid, or have equal rounded slopes, there is
            // no turn to smooth, so the corner is returned as it is.
            if (GetRoundFloat(p01[i].x) == GetRoundFloat(p01[i + 1].x) && GetRoundFloat(p12[i].x) == GetRoundFloat(p12[i + 1].x))
            {
                path.Add(p1);
                path.Add(p2);
                return path;
            }
            float ratioP01 = (p01[i + 1].y - p01[i].y) / (p01[i + 1].x - p01[i].x);
            float ratioP12 = (p12[i + 1].y - p12[i].y) / (p12[i + 1].x - p12[i].x);
            if (GetRoundFloat(ratioP01) == GetRoundFloat(ratioP12))
            {
                path.Add(p1);
                path.Add(p2);
                return path;
            }
        }

        // định dlta nhỏ quá thì ko thể tạo điểm trung gian được
        if (distance < y_Offset)
        {
            path.Add((p0 + p2) / 2);
            path.Add(p2);
            return path;
        }

        for (int i = 0; i < 4; i++)
        {
            Vector3 control = FindIntersectionOf2Segment(p01[i], p12[i], p01[i + 1], p12[i + 1]);
            path.Add(control);
        }
        path.Add(p2);

        return path;
    }

    /// <summary>
    /// Intersects the infinite lines through each pair of points, using slope-intercept form and
    /// handling a vertical first or second line separately; z is taken from p22.
    /// </summary>
    private Vector3 FindIntersectionOf2Segment(Vector3 p11, Vector3 p12, Vector3 p21, Vector3 p22)
    {
        //p11 p12 đoạn 1 p22 p 21 đoạn2
        float x;
        float y;
        float tan1;
        float tan2;
        if (p11.x == p12.x)
        {
            tan2 = (p22.y - p21.y) / (p22.x - p21.x);
            x = p11.x;
            y = (tan2 * x) + p21.y - (tan2 * p21.x);
            return new Vector3(x, y, p22.z);
        }
        if (p21.x == p22.x)
        {
            tan1 = (p12.y - p11.y) / (p12.x - p11.x);
            x = p21.x;
            y = (tan1 * x) + p11.y - (tan1 * p11.x);
            return new Vector3(x, y, p22.z);
        }
        tan1 = (p12.y - p11.y) / (p12.x - p11.x);
        tan2 = (p22.y - p21.y) / (p22.x - p21.x);
        float down = tan2 - tan1;
        float up = p11.y - p21.y + (tan2 * p21.x) - (tan1 * p11.x);
        // Solves tan1 * x + b1 = tan2 * x + b2 for x, where each b is y minus tan times x at a
        // known point.
        x = up / down;
        y = (tan1 * x) + p11.y - (tan1 * p11.x);
        return new Vector3(x, y, p22.z);
    }

    /// <summary>
    /// Buckets x against max: below 20% gives 0, from 20% up to 50% gives 1, and 50% or more gives
    /// 2. For max 10: 1 gives 0, 3 gives 1, 5 gives 2.
    /// </summary>
    public int GetSprite_indexBox(float x, float max)
    {
        if (x >= 0.2f * max && x < 0.5f * max)
        {
            return 1;
        }
        if (x >= 0.5f * max)
        {
            return 2;
        }
        return 0;
    }

    // lay text
    private void GetText()
    {
        // Shows the segment count on the text under the head's first child.
        base.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = this.listGameObject.Count.ToString();
    }

    // button rocket
    private void ClickRocket()
    {
        // The rocket is spawned one y_Offset ahead of positionFinal and starts a twelve-second
        // cooldown.
        if (this.timeDelayRocket <= 0f)
        {
            UnityEngine.Object.Instantiate(this.rocKet, this.positionFinal.position + new Vector3(0f, this.y_Offset, 0f), Quaternion.identity);
            this.timeDelayRocket = this.timeDelayRocketDefault;
        }
    }

    // button boomb
    private void ClickBoomb()
    {
        if (this.timeDelayBoomb <= 0f)
        {
            this.isBoomb = true;
            this.timeDelayBoomb = this.timeDelayBoombDefault;
        }
    }

    // button power
    private void ClickPower()
    {
        // Same effect as a power pickup, but it only works when the cooldown has run out and it
        // starts a fifteen-second cooldown.
        if (this.timeDelayPower <= 0f)
        {
            if (this.timePower <= 0f)
            {
                this.speed = this.speedDefault * this.speedPower;
            }
            this.isPower = true;
            this.timePower = 6f;
            this.timeDelayPower = this.timeDelayPowerDefault;
        }
    }

    // toc do con ran
    private void GetSpeedSnake()
    {
        // Height climbed past ObjectGenerator's numberSnakeBlackHoleDistance. Bands from 50, 150,
        // 350, 600 and 1000 raise the base speed by 1, 1, 1, 1.25 and 1.5, and also overwrite the
        // current speed.
        float distance = base.transform.position.y - Singleton<ObjectGenerator>.Instance.numberSnakeBlackHoleDistance;
        // Each band needs the flag value the previous band left behind. At 60 the flag is false,
        // so 1 is added and the flag flips; later frames in the same band do nothing.
        if (distance >= 50f && distance < 150f && isChangeSpeedSnake == false)
        {
            this.speedDefault += 1f;
            this.speed = this.speedDefault;
            this.isChangeSpeedSnake = true;
        }
        else if (distance >= 150f && distance < 350f && isChangeSpeedSnake == true)
        {
            this.speedDefault += 1f;
            this.speed = this.speedDefault;
            this.isChangeSpeedSnake = false;
        }
        else if (distance >= 350f && distance < 600f && isChangeSpeedSnake == false)
        {
            this.speedDefault += 1f;
            this.speed = this.speedDefault;
            this.isChangeSpeedSnake = true;
        }
        else if (distance >= 600f && distance < 1000f && isChangeSpeedSnake == true)
        {
            this.speedDefault += 1.25f;
            this.speed = this.speedDefault;
            this.isChangeSpeedSnake = false;
        }
        else if (distance >= 1000f && isChangeSpeedSnake == false)
        {
            this.speedDefault += 1.5f;
            this.speed = this.speedDefault;
            this.isChangeSpeedSnake = true;
        }
    }

    public void Play(string name)
    {
        // Clips are looked up by lower-cased name, so "BomNo" reads "bomno". PlayOneShot lets
        // sounds overlap without cutting each other off.
        this.audioSource.PlayOneShot(Singleton<AudioManager>.Instance.dicClips[name.ToLower()]);
    }
}
