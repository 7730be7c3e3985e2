// The main scene's rewards (issues 14, 15): the daily rewards window, the crystals (data, label, dialogs), a few locked
// items (crystals, coins Simple, coins Shop) and the crystals-for-a-video item, as the Unity scene would hold them.
using System.Collections.Generic;
using Pet;
using UnityEngine;

public static partial class Scenes
{
    // The daily rewards' sounds play through SoundPlayer, which knows only the clips under Resources/Sounds.
    static partial void RegisterRewardsResources()
    {
        foreach (string s in new[] { "DailyCoins", "DailyCrystals" }) EngineHost.RegisterResource("Sounds/" + s, RwClip(s));
    }

    static partial void BuildRewards()
    {
        BuildDailyRewards();

        var ccd = Add<CustomCurrencyData>("CustomCurrencyData");
        ccd.useStartValue = true;
        ccd.startValue = 50;
        ccd.getCCSound = RwClip("GetCrystals");
        var label = Add<CustomCurrencyLabelUpdater>("CrystalsLabel");
        label.currencyLabel = Add<UILabel>("CrystalsValue", label);
        // The pulse: a waiting tween that shrinks the label back from 1.3 times its size.
        label.scaleTween = label.gameObject.AddComponent<TweenScale>();
        label.scaleTween.from = Vector3.one * 1.3f;
        label.scaleTween.duration = 0.3f;
        label.scaleTween.enabled = false;

        var ccc = Add<CustomCurrencyController>("CustomCurrencyController");
        ccc.defaultCurrencyIconSprite = RwSprite();
        ccc.customCurrencyIconSprite = RwSprite();
        ccc.buyDialogUI = RwDialog("CC_BuyDialog", (ccc, "BuyDialogYes", "CC_BuyYes"), (ccc, "CloseBuyDialog", "CC_BuyNo"));
        ccc.buyPriceLabel = Add<UILabel>("CC_BuyPrice", ccc.buyDialogUI.transform);
        ccc.noCrystalsDialogUI = RwDialog("CC_NoCrystalsDialog", (ccc, "CloseNoCrystalsDialog", "CC_NoCrystalsClose"));
        ccc.rewardDialogUI = RwDialog("CC_RewardDialog", (ccc, "RewardDialogYes", "CC_RewardYes"), (ccc, "CloseRewardDialog", "CC_RewardNo"));
        ccc.rewardRewardLabel = Add<UILabel>("CC_RewardAmount", ccc.rewardDialogUI.transform);

        // Locked slime buttons: their SelectLizun asks the lock on a click.
        RwLockItem("Item_Crystals", 901, CurrencyType.Crystals, TypeOfLock.Shop, 100);
        RwLockItem("Item_CoinsSimple", 902, CurrencyType.Default, TypeOfLock.Simple, 0);
        RwLockItem("Item_CoinsShop", 903, CurrencyType.Default, TypeOfLock.Shop, 300);

        var tbi = Add<CustomCurrencyTBI>("CrystalsTBI");
        tbi.gameObject.AddComponent<BoxCollider>();
        tbi.availableEffect = new GameObject("CrystalsTBI_Available");
        tbi.availableEffect.transform.SetParent(tbi.transform, false);
    }

    static void BuildDailyRewards()
    {
        // The window's root comes first, so that its claim button wakes before the controller closes the window.
        var window = new GameObject("DailyRewardWindow");
        var drc = Add<DailyRewardsController>("DailyRewardsController");
        var view = Add<UIScrollView>("DailyRewardScroll", window.transform);
        var table = Add<UITable>("DailyRewardItems", view);
        var claim = Add<ClaimButton>("ClaimButton", window.transform);
        claim.gameObject.AddComponent<UI2DSprite>();
        claim.gameObject.AddComponent<BoxCollider>();
        Add<UILabel>("ClaimLabel", claim).text = "Claim";
        RwButton(window.transform, "DailyRewardClose", drc, "CloseRewardsWindow");

        drc.rewardsPeriod = DailyRewardsPeriod.Weekly;
        drc.generateDailyRewards = true;
        drc.mainGeneratedRewardType = DailyRewardType.Money;
        drc.rewardItemSprites = new List<DailyRewardSprite>
        {
            new DailyRewardSprite { type = DailyRewardType.Money, getRewardSound = Resources.Load<AudioClip>("Sounds/DailyCoins"), activeIcons = new List<Sprite> { RwSprite(), RwSprite() } },
            new DailyRewardSprite { type = DailyRewardType.Crystals, getRewardSound = Resources.Load<AudioClip>("Sounds/DailyCrystals"), activeIcons = new List<Sprite> { RwSprite(), RwSprite() } },
        };
        drc.dailyRewardContainer = window;
        drc.closeDailyRewardContainerOnStart = true;
        drc.offlineDialog = RwDialog("DailyRewardOffline", (drc, "CloseRewardsWindow", "DailyRewardOfflineClose"));
        drc.claimButton = claim;
        drc.useOpenButton = true;
        drc.openButton = RwButton(null, "DailyRewardOpen", drc, "OpenRewardsWindow");
        drc.useUIGenerator = true;
        drc.rewardItemsContainer = table.gameObject;
        drc.useTable = true;
        drc.uiTableScript = table;
        drc.tableGridType = TableGridType.Horizontal;
        drc.itemsScrollView = view;
        drc.cocScript = table.gameObject.AddComponent<UICenterOnChild>();

        var item = Add<DailyRewardItemMono>("DailyRewardItem");
        item.gameObject.AddComponent<UIWidget>();
        item.rewardIcon = Add<UI2DSprite>("Icon", item);
        item.rewardValueLabel = Add<UILabel>("Value", item);
        item.dayLabel = Add<UILabel>("Day", item);
        item.claimedBg = Add<Transform>("Claimed", item).gameObject;
        item.activeBg = Add<Transform>("Active", item).gameObject;
        drc.rewardItemPrefab = EngineHost.MakePrefab(item.gameObject);
    }

    static void RwLockItem(string name, int index, CurrencyType currency, TypeOfLock type, int price)
    {
        var li = Add<CustomCurrencyLI>(name);
        li.gameObject.AddComponent<UI2DSprite>();
        li.gameObject.AddComponent<BoxCollider>();
        li.gameObject.AddComponent<SelectLizun>();
        li.itemIndex = index;
        li.currencyType = currency;
        li.typeLock = type;
        li.price = price;
        li.lockUI = Add<UI2DSprite>(name + "_Lock", li).gameObject;
        li.currencyIcon = Add<UI2DSprite>(name + "_CurrencyIcon", li.lockUI.transform);
    }

    // An inactive dialog with its buttons (target, method, button name).
    static GameObject RwDialog(string name, params (MonoBehaviour target, string method, string button)[] buttons)
    {
        var dialog = new GameObject(name);
        foreach (var b in buttons) RwButton(dialog.transform, b.button, b.target, b.method);
        dialog.SetActive(false);
        return dialog;
    }

    static GameObject RwButton(Transform parent, string name, MonoBehaviour target, string method)
    {
        var button = Add<UIButton>(name, parent);
        button.gameObject.AddComponent<BoxCollider>();
        EventDelegate.Add(button.onClick, new EventDelegate(target, method));
        return button.gameObject;
    }

    static AudioClip RwClip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);

    static Sprite RwSprite() => Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
}
