/*
 * A numbered ball takes hits, shows its remaining number as text, and tints itself by how that
 * number compares with the player's damage times fire rate. When the number runs out, a ball above
 * level 1 splits into two balls one level smaller, and a level-1 ball drops gifts. Each ball
 * registers with Creater.Instance while alive. On destruction it may add its SourceNumber to the
 * level progress and then asks Creater to check the level state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LANRAREX;
using UnityEngine;
using UnityEngine.UI;

public class Ball : MonoBehaviour {
    [Serializable]
    public class SizeLevel {
        [Header("尺寸等级（1开始）")]
        public int Level = 1;
        [Header("原尺寸倍数")]
        public float Size = 1;
    }
    [Serializable]
    public class HardWithColor {
        [Header("球分数达到: + 此处值")]
        public float offset = 0;
        [Header("球分数达到: 射速 x 火力 x 此处值")]
        public float p = 1;
        public Color color = Color.white;
    }
    public SizeLevel[] sizeLevels;

    public Vector2 splitForceA;
    public Vector2 splitForceB;

    [HideInInspector]
    public Text textNumber;
    private Rigidbody2D rigidbody2;
    public Image[] images;

    private Animator animator;
    private RectTransform rectTransform;

    public ulong number = 1;

    public ulong SourceNumber = 50;
    private float sizeSource;
    private Collider2D collider2;
    [NonSerialized]
    public bool ignoreDamage;
    public Gift gift;

    /// <summary>
    /// Setting the number refreshes both the text and the tint of every image, so the images must
    /// be assigned before any assignment.
    /// </summary>
    public ulong Number {
        get => number; set {
            number = (uint)value;
            textNumber.text = MoneyShow.NumberBigToString(number);
            foreach (var img in images) {
                img.color = GetColor(value);
            }
        }
    }
    public int level = 1;
    /// <summary>
    /// First throws when sizeLevels has no entry for the assigned level, so every level used by
    /// Split must be listed.
    /// </summary>
    public int Level {
        get => level;
        set {
            level = value;
            transform.localScale = sizeLevels.First(q => q.Level == level).Size * Vector3.one;
        }
    }
    [Space(15)]
    public EffectBase OnSplit;
    [Space(15)]
    public EffectBase OnDrop;

    [Header("球分数对应颜色")]
    public HardWithColor[] hardWithColors;

    public float NbTime = 0.2f;
    [NonSerialized]
    public bool deathGotScore = true;
    public float dropForce = 1;

    /// <summary>
    /// Scans thresholds (p × damage × speed + offset) from the last entry down and stops at the
    /// first one n exceeds. It then blends toward the next entry's colour by how far n sits between
    /// the two thresholds. Example: thresholds 10 and 20 give a half blend at n = 15. When n
    /// exceeds none, the result is white.
    /// </summary>
    private Color GetColor(ulong n) {
        int frieSpeed = SingleMono<Player>.Instance.FireDamage * SingleMono<Player>.Instance.FireSpeed;

        Color c1, c2; c1 = c2 = Color.white;
        float x = 0;
        for (int i = hardWithColors.Length - 1; i >= 0; i--) {
            if (n > hardWithColors[i].p * frieSpeed + hardWithColors[i].offset) {
                c1 = c2 = hardWithColors[i].color;
                x = 0;
                if (i < hardWithColors.Length - 1) {
                    c2 = hardWithColors[i + 1].color;
                    x = ((float)n - (hardWithColors[i].p * frieSpeed + hardWithColors[i].offset)) / ((hardWithColors[i + 1].p * frieSpeed + hardWithColors[i + 1].offset) - (hardWithColors[i].p * frieSpeed + hardWithColors[i].offset));
                }
                break;
            }
        }
        return Color.Lerp(c1, c2, x);
    }

    public void AddForce(Vector3 force) {
        rigidbody2.AddForce(force, ForceMode2D.Impulse);
    }

    private void Awake() {
        textNumber = GetComponentInChildren<Text>();
        rigidbody2 = GetComponent<Rigidbody2D>();
        animator = GetComponentInChildren<Animator>();
        transform.localScale = Vector3.one;
        collider2 = GetComponent<Collider2D>();
        ignoreDamage = true;
    }

    /// <summary>
    /// Awake sets ignoreDamage, so a new ball, including one just made by a split, ignores hits for
    /// NbTime seconds.
    /// </summary>
    IEnumerator Start() {     
        Creater.Instance.balls.Add(this);
        yield return new WaitForSeconds(NbTime);
        ignoreDamage = false;
    }

    /// <summary>
    /// SourceNumber counts toward progress only when deathGotScore is true. The bar shows at most
    /// 0.98 however far the ratio goes.
    /// </summary>
    private void OnDestroy() {
        Creater.Instance.balls.Remove(this);
        if (deathGotScore) {
            Creater.Instance.LevelProcessFact.x += SourceNumber;
            GameMenu.Instance.SetScore((int)Creater.Instance.LevelProcessFact.x, true);

            var process = Creater.Instance.LevelProcessFact.x / Creater.Instance.LevelProcessFact.y;
            GameMenu.Instance.Process.value = process > 0.98f ? 0.98f : process;
        }           
        Creater.Instance.LevelProcessCheck();
    }

    public void Damage(int damage) {
        if (ignoreDamage) return;
        BeHitEffect();
        // Compares in signed arithmetic so a hit that would take the number to zero or below is
        // caught. Split and Drop only schedule destruction, so the subtraction after them still
        // runs on this ball.
        if ((long)Number - damage <= 0) {
            if (Level > 1) {
                Split();
            } else {
                Drop();
            }
        } Number -= (uint)damage;
    }

    public void Split() {

        // Blocks further hits while the two child balls are set up and this ball is destroyed.
        ignoreDamage = true;
        var ball1 = Creater.Instance.CreateIns();
        var ball2 = Creater.Instance.CreateIns();
        ball1.transform.position = ball2.transform.position = transform.position;
        ball1.transform.rotation = Quaternion.Euler(Vector3.forward * UnityEngine.Random.Range(1, 180));
        ball2.transform.rotation = Quaternion.Euler(Vector3.forward * UnityEngine.Random.Range(1, 180));

        var force = Vector3.Lerp(splitForceA, splitForceB, UnityEngine.Random.Range(0f, 1f));
        force *= SizeHelper.OneLength;
        ball1.AddForce(force);
        // The second child gets the same impulse mirrored horizontally, so the pair fly apart
        // symmetrically.
        ball2.AddForce(new Vector3(-force.x, force.y, 0));
        // Each child gets half of SourceNumber, rounded down, with a minimum of 1: 50 gives 25,
        // and 1 gives 1.
        ball1.Number = ball2.Number = ball1.SourceNumber = ball2.SourceNumber = SourceNumber / 2 > 0 ? SourceNumber / 2 : 1;

        ball1.Level = ball2.Level = Level - 1;

        var ins = Instantiate(OnSplit);
        ins.transform.position = transform.position;
        ins.transform.SetParent(transform.parent);
        ins.gameObject.SetActive(true);
        Destroy(gameObject);
    }

    public void Drop() {
        ignoreDamage = true;
        int dropNum = 0;

        // Range yields 0–99, so 81–99 drops two gifts, 51–80 drops one, and 0–50 drops none.
        int r = UnityEngine.Random.Range(0, 100);
        if (r > 80) {
            dropNum = 2;
        } else if (r > 50) {
            dropNum = 1;
        }

        for (int i = 0; i < dropNum; i++) {
            Gift insGift = Instantiate(gift);
            insGift.transform.SetParent(Creater.Instance.transform);
            insGift.transform.position = transform.position;
            insGift.gameObject.SetActive(true);
            // The horizontal push lies between −dropForce and dropForce, and the upward push
            // between zero and dropForce. Both are scaled by SizeHelper.OneLength.
            insGift.GetComponent<Rigidbody2D>().AddForce((Vector2.right * UnityEngine.Random.Range(-1, 1f) * dropForce + Vector2.up * UnityEngine.Random.Range(0f, 1) * dropForce) * SizeHelper.OneLength);
        }

        var ins = Instantiate(OnDrop);
        ins.transform.position = transform.position;
        ins.transform.SetParent(transform.parent);
        ins.gameObject.SetActive(true);
        Destroy(gameObject);
    }
    Coroutine beHitProcess;

    void BeHitEffect() {
        animator.SetTrigger("BeHit");
    }
}
