// The main scene's rewards: the daily rewards window, the crystals (data, label, dialogs), locked items and the crystals-for-a-video item.
using System.Collections.Generic;
using Pet;
using UnityEngine;

public static partial class Scenes
{
    // The daily rewards' sounds play through SoundPlayer, which knows only the clips under Resources/Sounds.
    static partial void RegisterRewardsResources()
    {
        // Each clip is registered under "Sounds/" plus its name. BuildDailyRewards loads exactly
        // these two paths with Resources.Load, so the registration has to exist before that load
        // runs.
        foreach (string s in new[] { "DailyCoins", "DailyCrystals" }) EngineHost.RegisterResource("Sounds/" + s, Clip(s));
    }

    static partial void BuildRewards()
    {
        // The daily rewards come first. BuildDailyRewards is self-contained, so nothing below
        // depends on its objects.
        BuildDailyRewards();

        // The crystals outlive the main scene: the road scene replaces it and pays crystals too.
        var ccd = Add<CustomCurrencyData>("CustomCurrencyData");
        ccd.dntDestroyOnLoad = true;
        // With useStartValue set, startValue 50 is the crystal figure this data begins from.
        ccd.useStartValue = true;
        ccd.startValue = 50;
        ccd.getCCSound = Clip("GetCrystals");
        var label = Add<CustomCurrencyLabelUpdater>("CrystalsLabel");
        label.currencyLabel = Add<UILabel>("CrystalsValue", label);
        // The pulse: a waiting tween that shrinks the label back from 1.3 times its size.
        label.scaleTween = label.gameObject.AddComponent<TweenScale>();
        // Only from and duration are given, so the target scale keeps TweenScale's own default.
        // The tween starts disabled, so nothing moves until it is played.
        label.scaleTween.from = Vector3.one * 1.3f;
        label.scaleTween.duration = 0.3f;
        label.scaleTween.enabled = false;

        var ccc = Add<CustomCurrencyController>("CustomCurrencyController");
        // Each tuple names ccc, one of its methods and a third name. The buy dialog gets two
        // tuples, a yes and a close, and no parent is given.
        ccc.buyDialogUI = Dialog("CC_BuyDialog", null, (ccc, "BuyDialogYes", "CC_BuyYes"), (ccc, "CloseBuyDialog", "CC_BuyNo"));
        // The price label is a child of the buy dialog, so it appears and disappears with that
        // dialog.
        ccc.buyPriceLabel = Add<UILabel>("CC_BuyPrice", ccc.buyDialogUI.transform);
        // The no-crystals dialog has a single tuple, so it only offers a close.
        ccc.noCrystalsDialogUI = Dialog("CC_NoCrystalsDialog", null, (ccc, "CloseNoCrystalsDialog", "CC_NoCrystalsClose"));
        ccc.rewardDialogUI = Dialog("CC_RewardDialog", null, (ccc, "RewardDialogYes", "CC_RewardYes"), (ccc, "CloseRewardDialog", "CC_RewardNo"));

        // Locked slime buttons: their SelectLizun asks the lock on a click.
        LockedItem("Item_Crystals", 901, CurrencyType.Crystals, TypeOfLock.Shop, 100);
        LockedItem("Item_CoinsSimple", 902, CurrencyType.Default, TypeOfLock.Simple, 0);
        LockedItem("Item_CoinsShop", 903, CurrencyType.Default, TypeOfLock.Shop, 300);

        var tbi = Add<CustomCurrencyTBI>("CrystalsTBI");
        // The available effect is an empty child object of the TBI. The TBI holds it as a
        // GameObject to show or hide.
        tbi.availableEffect = Add<Transform>("CrystalsTBI_Available", tbi).gameObject;
    }

    static void BuildDailyRewards()
    {
        // The window's root comes first, so that its claim button wakes before the controller closes the window.
        var window = new GameObject("DailyRewardWindow");
        var drc = Add<DailyRewardsController>("DailyRewardsController");
        var view = Add<UIScrollView>("DailyRewardScroll", window.transform);
        var table = Add<UITable>("DailyRewardItems", view);
        // The claim button gets a sprite and a box collider on its own object. Without the
        // collider, NGUI has nothing to receive the click.
        var claim = Add<ClaimButton>("ClaimButton", window.transform);
        claim.gameObject.AddComponent<UI2DSprite>();
        claim.gameObject.AddComponent<BoxCollider>();
        Add<UILabel>("ClaimLabel", claim).text = "Claim";
        Button("DailyRewardClose", window.transform, drc, "CloseRewardsWindow");

        // The rewards are generated over a weekly period, with Money as the main generated type.
        drc.rewardsPeriod = DailyRewardsPeriod.Weekly;
        drc.generateDailyRewards = true;
        drc.mainGeneratedRewardType = DailyRewardType.Money;
        // There is one entry per reward type used, Money and Crystals. Each loads its sound by a
        // path registered in RegisterRewardsResources and carries two blank active icons.
        drc.rewardItemSprites = new List<DailyRewardSprite>
        {
            new DailyRewardSprite { type = DailyRewardType.Money, getRewardSound = Resources.Load<AudioClip>("Sounds/DailyCoins"), activeIcons = new List<Sprite> { BlankSprite("Icon"), BlankSprite("Icon") } },
            new DailyRewardSprite { type = DailyRewardType.Crystals, getRewardSound = Resources.Load<AudioClip>("Sounds/DailyCrystals"), activeIcons = new List<Sprite> { BlankSprite("Icon"), BlankSprite("Icon") } },
        };
        drc.dailyRewardContainer = window;
        drc.closeDailyRewardContainerOnStart = true;
        drc.offlineDialog = Dialog("DailyRewardOffline", null, (drc, "CloseRewardsWindow", "DailyRewardOfflineClose"));
        drc.claimButton = claim;
        drc.useOpenButton = true;
        // The open button has no parent and calls OpenRewardsWindow on drc. CloseRewardsWindow is
        // wired to both the close button and the offline dialog.
        drc.openButton = Button("DailyRewardOpen", null, drc, "OpenRewardsWindow").gameObject;
        drc.useUIGenerator = true;
        drc.rewardItemsContainer = table.gameObject;
        // The table, its scroll view and the UICenterOnChild added to the table's object are all
        // handed to drc, laid out as a horizontal grid.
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
        // The template item is filled first, then turned into a prefab that drc uses to spawn one
        // item per reward.
        drc.rewardItemPrefab = EngineHost.MakePrefab(item.gameObject);
    }

    /// <summary>
    /// Builds one locked slime button: a CustomCurrencyLI with a SelectLizun on the same object and
    /// a lock sprite child named after it. For example, "Item_Crystals" gets the child
    /// "Item_Crystals_Lock".
    /// </summary>
    static void LockedItem(string name, int index, CurrencyType currency, TypeOfLock type, int price)
    {
        var li = Add<CustomCurrencyLI>(name);
        li.gameObject.AddComponent<SelectLizun>();
        li.itemIndex = index;
        li.currencyType = currency;
        li.typeLock = type;
        li.price = price;
        li.lockUI = Add<UI2DSprite>(name + "_Lock", li).gameObject;
    }
}
