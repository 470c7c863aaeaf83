/*
 * Moves the player horizontally with the first touch or the held mouse button, clamped inside
 * screen margins, and spins both wheels by each frame's movement. While input is held, the Attack
 * coroutine fires volleys, and any FireSpeed above the MiniDelta cap becomes extra bullets per
 * volley instead of shorter intervals. Touching a Gift picks it up. Touching a Ball starts a hit
 * flash and enters ReliveArea, unless a relive has made the player briefly immune. OnGameStart
 * enables the component, OnGameReady and OnGameResult disable it, and enabling and disabling start
 * and stop the firing loop.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;

public class Player : SingleMono<Player>
{
    public PlayerWheel WheelL;
    public PlayerWheel WheelR;
    private Animator animator;

    public bool keyDown;

    public float keyPosOffset;

    private bool attackOn;

    public Bullet bullet;

    private Coroutine attack;


    /// <summary>
    /// Overwritten in Start by the horizontal distance between offsetA and offsetB, which sets the
    /// spacing between bullets in one volley.
    /// </summary>
    [Header("同排子弹的间隔")]
    private float offset = 3;


    public Transform offsetA;
    public Transform offsetB;

    public Transform FirePoint;

    public int FireSpeed = 1;
    [Header("攻击间隔的极限")]
    public float MiniDelta = 0.2f;

    public int FireDamage = 1;

    [Header("移动边界距离")]
    public float MoveEdgeDis = 30;

    public Color reliveFlash;
    public Image[] reliveFlashTargets;
    private Coroutine cBeReliveEffect;
    private bool ignoreDamage; //看广告复活后无视伤害
    public Image[] beHitFlashTargets;
    private Coroutine cBeHitEffect;
    void Start()
    {
        offset = Mathf.Abs(offsetA.position.x -offsetB.position.x );

        animator = GetComponent<Animator>();
        if (bullet == null)
        {
            bullet = SingleMono<GameManager>.Instance.bullet;
        }
        OnGameReady();
    }

    void Update()
    {
        // Skips all input while the game is paused.
        if (Time.timeScale == 0)
            return;
        #region 键盘移动
        Vector3? worldPos = default;
        if (Input.touchCount > 0)
        {
            Touch touch0 = Input.GetTouch(0);
            worldPos = touch0.position;
        }
        // A held mouse button overrides the touch position when both are present.
        if (Input.GetKey(KeyCode.Mouse0))
        {
            worldPos = Input.mousePosition;
        }
        #endregion
        #region 移动
        if (worldPos.HasValue)
        {
            if (!keyDown)
            {
                keyDown = true;
                // The offset taken on the first pressed frame keeps the player where it was
                // instead of jumping under the pointer.
                keyPosOffset = transform.position.x - worldPos.Value.x;
            }
            Vector3 worldPosNew = transform.position;

            float x = worldPos.Value.x + keyPosOffset;
            // Input is in screen pixels and is compared directly with transform.position and
            // Screen.width. With a width of 1080, MoveEdgeDis 30 and OneLength 2, x stays between
            // 60 and 1020.
            float area = SizeHelper.OneLength;
            if (x > Screen.width - MoveEdgeDis * area)
            {
                x = Screen.width - MoveEdgeDis * area;
            }
            else if (x < MoveEdgeDis * area)
            {
                x = MoveEdgeDis * area;
            }

            WheelL.Rotate(x - worldPosNew.x);
            WheelR.Rotate(x - worldPosNew.x);
            worldPosNew.x = x;

            transform.position = worldPosNew;
        }
        else
        {
            keyDown = false;
        }
        #endregion
        // Firing is decided again each frame, so it stops as soon as input is released.
        attackOn = false;
        animator.SetBool("Fire", false);
        if (worldPos.HasValue)
        {
            attackOn = true;
            animator.SetBool("Fire", true);
        }
    }

    void OnEnable()
    {

        attack = StartCoroutine(Attack());
    }

    void OnDisable()
    {
        //关闭时 图片颜色复原
        foreach (var i in reliveFlashTargets)
        {
            i.color = Color.white;
        }
        foreach (var i in beHitFlashTargets)
        {
            i.color = Color.white;
        }

        if (animator)
        {
            animator.SetBool("Fire", false);
        }
        if (attack != null)
            StopCoroutine(attack);
        if (cBeReliveEffect != null)
            StopCoroutine(cBeReliveEffect);
    }

    /// <summary>
    /// With MiniDelta 0.2 and FireSpeed 12, 1/12 is below the cap, so volleys come every 0.2 s.
    /// Each volley has (int)(12/5) = 2 lines plus a third with chance 2/5, averaging 12 bullets per
    /// second. The loop keeps running when not attacking and only skips creation.
    /// </summary>
    IEnumerator Attack()
    {
        while (true)
        {
            float delta = 1f / FireSpeed; //几秒一次
            int lineCount = 1; //排数
            if (delta < MiniDelta)
            {
                delta = MiniDelta;
                float every = 1 / MiniDelta;
                int z = (int)(FireSpeed / every);
                int z2 = UnityEngine.Random.Range(0, 1f) < ((FireSpeed % every) / every) ? 1 : 0;
                lineCount = z + z2;
            }
            if (attackOn)
            {
                CreateBullet(lineCount);
            }
            yield return new WaitForSeconds(delta);
        }

    }

    /// <summary>
    /// An even count places pairs at ±0.5, ±1.5 ... offsets from FirePoint. An odd count places one
    /// bullet at FirePoint and pairs at ±1, ±2 ... offsets, so every volley stays centered. A count
    /// of 0 creates nothing.
    /// </summary>
    void CreateBullet(int count = 1)
    {
        if (count % 2 == 0)
        {
            for (int i = 0; i < count; i += 2)
            {
                CreateBulletAtPos(FirePoint.position + Vector3.right * offset * (0.5f + i / 2));
                CreateBulletAtPos(FirePoint.position + -Vector3.right * offset * (0.5f + i / 2));
            }
            count -= 2;
        }
        else
        {
            CreateBulletAtPos(FirePoint.position);
            for (int i = 1; i < count; i += 2)
            {
                CreateBulletAtPos(FirePoint.position + Vector3.right * offset * (1 + i / 2));
                CreateBulletAtPos(FirePoint.position - Vector3.right * offset * (1 + i / 2));

            }
            count -= 1;
        }
    }

    Bullet CreateBulletAtPos(Vector3 pos)
    {
        Bullet ins = Instantiate(bullet);
        ins.gameObject.SetActive(true);
        ins.transform.SetParent(Creater.Instance.transform);
        ins.transform.position = pos;
        return ins;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Unity still sends trigger callbacks to a disabled component, so this check keeps
        // collisions from counting outside play.
        if (!enabled)
            return;
        switch (collision.tag)
        {
            case "Gift":
                Gift gift = collision.GetComponent<Gift>();
                gift.PickGift(this);
                break;
            case "Ball":
                if (ignoreDamage)
                {

                }
                else
                {
                    cBeHitEffect = StartCoroutine(BeHitEffect(collision.GetComponent<Ball>()));
                    SingleMono<ReliveArea>.Instance.Enter();
                }
                break;
        }
    }

    /// <summary>
    /// Ends the hit flash and starts a 3-second immune flash.
    /// </summary>
    public void Relive()
    {
        StopCoroutine(cBeHitEffect);
        cBeReliveEffect = StartCoroutine(BeReliveEffect());
    }

    /// <summary>
    /// Toggles colors every 0.2 scaled seconds, 15 steps over 3 seconds, and keeps ignoreDamage set
    /// for that whole time.
    /// </summary>
    IEnumerator BeReliveEffect()
    {
        bool colorR = false;
        float t = 0;
        ignoreDamage = true;
        while (t < 3f)
        {
            foreach (var i in reliveFlashTargets)
            {
                i.color = colorR ? reliveFlash : Color.white;
            }
            colorR = !colorR;
            yield return new WaitForSeconds(.2f);
            t += .2f;
        }
        foreach (var i in reliveFlashTargets)
        {
            i.color = Color.white;
        }
        ignoreDamage = false;

    }

    /// <summary>
    /// Runs nine 0.2 s steps in real time, so the flash keeps going while the time scale is zero.
    /// The ball's number fades in and out with it, and the if (b) checks skip the ball once it has
    /// been destroyed.
    /// </summary>
    IEnumerator BeHitEffect(Ball b)
    {
        bool colorR = false;
        Color tNormal = b.textNumber.color;
        Color tR = b.textNumber.color; tR.a = 0;
        for (int i = 0; i < 9; i++)
        {
            foreach (var j in beHitFlashTargets)
            {
                j.color = colorR ? Color.red : Color.white;
            }
            if (b)
            {
                b.textNumber.color = colorR ? tR : tNormal;
            }
            colorR = !colorR;
            yield return new WaitForSecondsRealtime(.2f);
        }
        foreach (var j in beHitFlashTargets)
        {
            j.color = Color.white;
        }
        if (b)
        {
            b.textNumber.color = tNormal;
        }
    }

    public void OnGameStart()
    {
        enabled = true;

        ignoreDamage = false;

        FireDamage = SingleMono<GameManager>.Instance.developData.FireDamage;
        FireSpeed = SingleMono<GameManager>.Instance.developData.FireSpeed;

        // With the default MiniDelta 0.2, the firing animation speed is capped at 5, matching the
        // bullet interval cap.
        int maxS = (int)(1f / MiniDelta);
        animator.speed = FireSpeed > maxS ? maxS : FireSpeed;
    }

    public void OnGameReady()
    {
        enabled = false;
    }

    public void OnGameResult()
    {
        enabled = false;
    }
}
