using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base shop screen.
/// </summary>
public class ShopScreen : Screen
{
    public RectTransform scrollViewContent;
    public Button Button_Back;
    public Image selectTextImage;
    public Image selectButtonImage;
    public List<SpriteThemeConformity> selectButtonImageTheme;
    public Text buyText;
    public RectTransform itemsParentTransform;

    public Animator glowCoinAnimator;
    public Animator glowGetCoinsAnimator;

    /// <summary>
    /// Called then click on Select or Buy button.
    /// </summary>
    public virtual void SelectOrBuyItem()
    {
    }

    void Awake()
    {
    }

    public virtual void OnEnable()
    {
        active = true;

        // Givin the FadeOut animation delayed activate back button.
        Button_Back.interactable = false;
    }

    public override void Init()
    {
        base.Init();

        selectButtonImage.overrideSprite = selectButtonImageTheme.Find(item => item.theme == GameController.Instance.CurrentTheme).sprite;
    }

    /// <summary>
    /// If item was locked we buy it.
    /// </summary>
    protected virtual void BuyItem()
    {
    }

    protected override void ShowAnimation()
    {
        base.ShowAnimation();

        // Activate button after some delay.
        StartCoroutine(DelayEnableBack());
    }

    private IEnumerator DelayEnableBack()
    {
        yield return new WaitForSeconds(1);

        Button_Back.interactable = true;
    }

    protected virtual void ChooseItem()
    {
        // Play choose sound.
        ManagerSounds.PlayEffect("UISounds/choose_character");
    }

    protected virtual void CreateShopItems()
    {
    }

    protected virtual void OnSelectedBlockedItem(int price)
    {
        selectTextImage.gameObject.SetActive(false);
        buyText.text = price.ToString();
        buyText.gameObject.SetActive(true);
    }

    protected virtual void OnSelectedBoughtItem()
    {
        selectTextImage.gameObject.SetActive(true);
        buyText.gameObject.SetActive(false);
    }

    protected void ShowBankHint()
    {
        glowCoinAnimator.CrossFade("play", 0);
        glowGetCoinsAnimator.CrossFade("play", 0);
    }

    protected virtual void OnDisable()
    {
        // Destroy all items in scroll view.
        foreach (Transform child in itemsParentTransform)
        {
            Destroy(child.gameObject);
        }
    }
}
