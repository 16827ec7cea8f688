/*
 * AddHit increases the count, resets the countdown to comboTime and shows the content. Update
 * counts down only while GameData is not paused and the count is above zero. ResetCombo zeroes
 * both values and hides the content. Show and Hide only toggle content, so this component and its
 * Update keep running while nothing is visible.
 */
using UnityEngine;

/// <summary>
/// 连击显示（"HitControl"）：物体本身保持激活，只开关 content。MonsterCheck 每次近战打中调用 AddHit；
/// comboTime 秒（不计暂停）没有新的命中则连击清零。连击数到 HitData 的档位时显示对应图片。
/// 通关后隐藏且不再计数。
/// </summary>
public class HitControl : UIBoxBase
{
    public static HitControl Instance;

    public GameObject content;
    public tk2dTextMesh hitText;
    public tk2dSprite hitSprite;
    public float comboTime = 2f;

    private int hitCount = 0;
    private float comboLeftTime = 0f;
    private bool isWin = false;

    public override void Init()
    {
        Instance = this;
        isWin = false;
        hitCount = 0;
        comboLeftTime = 0f;
    }

    public void AddHit()
    {
        if (isWin)
            return;

        hitCount++;
        comboLeftTime = comboTime;
        hitText.text = hitCount.ToString();
        // On the first hit of a new combo, the tier image left from the previous combo is hidden.
        // It comes back only when HitData returns a sprite name for the current count.
        if (hitCount == 1)
        {
            hitSprite.gameObject.SetActive(false);
        }
        string spriteName = HitData.Instance.GetSprite(hitCount);
        if (!string.IsNullOrEmpty(spriteName))
        {
            hitSprite.gameObject.SetActive(true);
            hitSprite.SetSprite(spriteName);
        }
        Show();
    }

    public void Win()
    {
        isWin = true;
        ResetCombo();
    }

    void Update()
    {
        if (hitCount == 0 || GameData.Instance.isPause)
            return;

        comboLeftTime -= Time.deltaTime;
        if (comboLeftTime <= 0f)
        {
            ResetCombo();
        }
    }

    private void ResetCombo()
    {
        hitCount = 0;
        comboLeftTime = 0f;
        Hide();
    }

    public override void Show()
    {
        content.SetActive(true);
    }

    public override void Hide()
    {
        content.SetActive(false);
    }
}
