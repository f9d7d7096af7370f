/*
 * Gives each of the three scene names that the scripts load a builder that makes the whole scene
 * from the project's components. Preload makes the long-lived managers and loading overlays. Main
 * makes the case list and its panels. Case makes the board, the pooled weapon and box templates,
 * the HUD and every in-game panel. Within a builder, objects and components are created in the
 * order their Awake and Start must run, and each component is wired to its children right after it
 * is made. Shared panels come from small helpers, and NameCopies renames cloned buttons after each
 * scene change.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The three scenes that the scripts name, built out of the project's own components with their
/// plainest data, in the order in which their Awake and Start must run.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Physics layer numbers. BuildCase gives GameManager the masks 1 &lt;&lt; n (tiles 256, boxes
    /// 512, weapons 1024), and Player's touch uses the same numbers.
    /// </summary>
    public const int TileLayer = 8, BoxLayer = 9, WeaponLayer = 10;

    /// <summary>
    /// Shade is black at 60% opacity for a shown curtain, and Clear is fully transparent for a
    /// hidden one.
    /// </summary>
    static readonly Color Shade = new Color(0, 0, 0, 0.6f), Clear = new Color(0, 0, 0, 0);

    public static void Register()
    {
        // These names are the ones passed to SceneManager.LoadScene, and Player.Boot starts with
        // "Preload".
        Engine.RegisterScene("Preload", BuildPreload);
        Engine.RegisterScene("Main", BuildMain);
        Engine.RegisterScene("Case", BuildCase);
    }

    static Canvas MakeCanvas()
    {
        var canvas = Add<Canvas>("Canvas");
        // The 1080 by 1920 portrait reference resolution is also the unit of the viewport corners
        // set in BuildCase.
        canvas.gameObject.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
        return canvas;
    }

    static void BuildPreload()
    {
        MakeCanvas();
        // All the managers share one object and are added in the order their Awake must run.
        var m = Obj("Managers");
        m.AddComponent<SettingsManager>();
        m.AddComponent<Purchaser>();
        // The case list holds 9 cases of 16 weapons each, and the weapon list holds the matching
        // 144 weapons.
        m.AddComponent<Cases>().cases = Build.Cases();
        m.AddComponent<Weapons>().weapons = Build.Weapons();
        m.AddComponent<GlobalStatsManager>();
        m.AddComponent<CaseRequirementsManager>();
        m.AddComponent<GlobalManager>();
        m.AddComponent<IAPManager>();
        m.AddComponent<SocialManager>();
        m.AddComponent<AdsManager>().BannerEnabled = true;
        m.AddComponent<NotificationsManager>();
        m.AddComponent<RateManager>();
        var audio = m.AddComponent<AudioManager>();
        audio.MainThemeMusic = Clip("Main theme");
        audio.MusicVolume = 0.5f;
        var sfx = m.AddComponent<SfxManager>();
        sfx.BoxButtonTouch = Sound("Box button");
        // The merge sound is the only one built from weighted clips, with weights 1 and 3, rather
        // than a single named clip.
        sfx.MergeSound = new SfxManager.RandomSfxSound { PlayTreshold = 1 };
        sfx.MergeSound.clips.Add(new SfxManager.RandomSfxSound.WeightedClip { Clip = Clip("Merge 1"), Weight = 1 });
        sfx.MergeSound.clips.Add(new SfxManager.RandomSfxSound.WeightedClip { Clip = Clip("Merge 2"), Weight = 3 });
        sfx.NewItemSound = Sound("New item");
        sfx.NewRankSound = Sound("New rank");
        sfx.BoxDrop = Sound("Box drop");
        sfx.OpenBox = Sound("Open box");
        sfx.ItemScroll = Sound("Item scroll");
        sfx.GUITouch = Sound("GUI touch");
        sfx.GUIWrong = Sound("GUI wrong");
        sfx.IAPSuccess = Sound("IAP success");
        sfx.IAPFailure = Sound("IAP failure");
        sfx.Milestone1 = Sound("Milestone 1");
        sfx.Milestone2 = Sound("Milestone 2");
        sfx.Milestone3 = Sound("Milestone 3");
        Add<AudioSourcePoolManager>("AudioSourcePool");

        var loadingImage = Add<LoadingImage>("LoadingImage");
        // The loading image fades through its own CanvasGroup, and its child "Loading" holds the
        // blinking "Loading..." text.
        loadingImage.canvasGroup = loadingImage.gameObject.AddComponent<CanvasGroup>();
        loadingImage.Loading = Obj("Loading", loadingImage);
        Text("LoadingText", loadingImage.Loading.transform, "Loading...").gameObject.AddComponent<Blink>();

        var loadingPanel = Add<LoadingPanel>("LoadingPanel");
        loadingPanel.CurtainImage = Image("LoadingCurtain", loadingPanel);
        // The curtain starts transparent, the spinner inactive and the text disabled, so the
        // overlay is invisible until it is shown.
        loadingPanel.CurtainImage.color = Clear;
        loadingPanel.Loading = Obj("Spinner", loadingPanel, false);
        loadingPanel.Loading.AddComponent<LoadingIcon>().SpinnerImage = Image("SpinnerImage", loadingPanel.Loading.transform);
        loadingPanel.Text = Text("LoadingPanelText", loadingPanel);
        loadingPanel.Text.enabled = false;
        loadingPanel.VisibleColor = Shade;
        loadingPanel.NotVisibleColor = Clear;
        loadingPanel.TextVisible = Color.white;
        loadingPanel.TextNotVisible = new Color(1, 1, 1, 0);

        var response = Add<IAPsResponse>("IAPsResponse");
        response.CurtainImage = Image("ResponseCurtain", response);
        response.CurtainImage.color = Clear;
        response.Loading = Obj("PurchaseSpinner", response, false);
        // Panel names the window after its owner, giving an inactive "IAPsResponseWindow" under
        // IAPsResponse.
        response.ResponsePanel = Panel(response, "Window").gameObject;
        response.Title = Text("ResponseTitle", response.ResponsePanel.transform);
        response.Description = Text("ResponseDescription", response.ResponsePanel.transform);
        // The OK button closes the purchase response window.
        Button("ResponseOK", response.ResponsePanel.transform, response.HideResponsePanel);
        response.VisibleColor = Shade;
        response.NotVisibleColor = Clear;

        var otherGames = Add<OtherGamesPanel>("OtherGamesPanel");
        otherGames.CurtainImage = Image("OtherGamesCurtain", otherGames);
        otherGames.CurtainImage.color = Clear;
        otherGames.Panel = Panel(otherGames, "Window").gameObject;
        Text("OtherGamesText", otherGames.Panel.transform, "Try our other game!");
        Button("OtherGamesOpen", otherGames.Panel.transform, otherGames.OpenMarket);
        Button("OtherGamesClose", otherGames.Panel.transform, otherGames.HidePanel);
        otherGames.VisibleColor = Shade;
        otherGames.NotVisibleColor = Clear;

        Add<ScreenshotManager>("Screenshots").Prefix = "Screenshot_";
        // Preload is added last, after every manager and overlay it may use already exists.
        Add<Preload>("Preload");
    }

    static void BuildMain()
    {
        var canvas = MakeCanvas();
        // Every field of the main screen points at a direct child of MainGui under the canvas.
        var gui = Add<MainGui>("MainGui", canvas);
        gui.LastItemText = Text("LastItem", gui);
        gui.LastCaseText = Text("LastCase", gui);
        gui.LastItemImage = Image("LastItemImage", gui);
        gui.UnlockedCasesText = Text("UnlockedCases", gui);
        gui.UnlockedWeaponsText = Text("UnlockedWeapons", gui);
        gui.UnlockedBar = Add<EnergyBar>("UnlockedBar", gui);
        gui.UnlockedPercent = Text("UnlockedPercent", gui);
        gui.UsernameText = Text("Username", gui);
        gui.AvatarImage = Image("Avatar", gui);
        gui.SmallAvatar = Image("SmallAvatar", gui);
        Button("PremiumCases", gui, gui.PremiumCases);

        // One GuiCase per case name, its CaseNumber matching the case ids of Build.Cases. Their
        // buttons are named "OpenCase0" to "OpenCase8" for the click command.
        for (int i = 0; i < CaseNames.Length; i++)
        {
            var guiCase = Add<GuiCase>("Case" + i, canvas);
            guiCase.CaseNumber = i;
            guiCase.CaseImage = Image("CaseImage" + i, guiCase);
            guiCase.CaseName = Text("CaseName" + i, guiCase);
            guiCase.CaseCounter = Text("CaseCounter" + i, guiCase);
            guiCase.CanvasGroup = guiCase.gameObject.AddComponent<CanvasGroup>();
            Button("OpenCase" + i, guiCase, guiCase.OpenCase);
        }

        var premium = Add<PremiumCasesPanel>("PremiumCasesPanel", canvas);
        // The window variable is reused for the locked-case panel below.
        var window = Panel(premium, "Window");
        premium.panel = window.gameObject;
        premium.UnlockDescription = Text("PremiumDescription", window);
        premium.UnlockCounter = Text("PremiumCounter", window);
        premium.UnlockBar = Add<EnergyBar>("PremiumBar", window);
        premium.BuyPrice = Text("PremiumPrice", window);
        Button("PremiumBuy", window, premium.Buy);
        Button("PremiumClose", window, premium.Hide);

        var locked = Add<CaseLockedPanel>("CaseLockedPanel", canvas);
        window = Panel(locked, "Window");
        locked.panel = window.gameObject;
        locked.Header = Text("LockedHeader", window);
        // The close button is kept as Continue, and its label is a child text that starts as
        // "Close".
        locked.Continue = Button("LockedClose", window, locked.Hide);
        locked.ButtonText = Text("LockedCloseText", locked.Continue, "Close");
        locked.Unlock = Add<CaseLockedUnlock>("CaseLockedUnlock", window);
        locked.Unlock.CaseImage = Image("UnlockCaseImage", locked.Unlock);
        locked.Unlock.Title = Text("UnlockTitle", locked.Unlock);
        locked.Unlock.Description = Text("UnlockDescription", locked.Unlock);
        locked.Unlock.CaseName = Text("UnlockCaseName", locked.Unlock);
        locked.Unlock.Counter = Text("UnlockCounter", locked.Unlock);
        locked.Unlock.Bar = Add<EnergyBar>("UnlockBar", locked.Unlock);
        locked.Buy = Add<CaseLockedBuy>("CaseLockedBuy", window);
        locked.Buy.CaseImage = Image("BuyCaseImage", locked.Buy);
        locked.Buy.Title = Text("BuyTitle", locked.Buy);
        locked.Buy.Description = Text("BuyDescription", locked.Buy);
        locked.Buy.Price = Text("BuyPrice", locked.Buy);
        Button("BuyCase", locked.Buy, locked.Buy.Buy);

        // The shared panels are built by the same helpers the Case scene uses, each under this
        // scene's own canvas.
        InfoPanel(canvas);
        Curtain(canvas);
        SettingsPanel(canvas);
        RatePanel(canvas);
        Add<OtherGamesManager>("OtherGamesManager");
    }

    static void BuildCase()
    {
        var canvas = MakeCanvas();
        var topLeft = Obj("ViewportTopLeft", canvas);
        // Both viewport corners are in canvas units and leave 300 units at the top and at the
        // bottom of the 1920-unit height.
        topLeft.transform.position = new Vector3(0, 1620);
        var bottomRight = Obj("ViewportBottomRight", canvas);
        bottomRight.transform.position = new Vector3(1080, 300);

        var game = Add<GameManager>("GameManager");
        // GameManager gets bit masks, not layer numbers.
        game.TileLayer = 1 << TileLayer;
        game.BoxLayer = 1 << BoxLayer;
        game.WeaponLayer = 1 << WeaponLayer;
        var weaponsBase = Add<WeaponsBase>("WeaponsBase");
        // Earnings double with each tier, from 1 at tier 0 to 32768 at tier 15. Shop prices are
        // 100 times that, so tier 3 costs 800.
        weaponsBase.EarningsPerTier = Tiers(t => (float)System.Math.Pow(2, t));
        weaponsBase.ShopPrices = Tiers(t => 100 * (float)System.Math.Pow(2, t));
        Add<SaveManager>("SaveManager");
        var levels = Add<LevelManager>("LevelManager");
        // These lists are private serialized fields, so they are written by reflection. The points
        // list has 21 entries (0, 10, …, 200), and the images and names have 20 each.
        Set(levels, "_pointsPerLevel", Enumerable.Range(0, 21).Select(n => 10 * n).ToList());
        Set(levels, "_levelImages", Enumerable.Range(1, 20).Select(n => Sprite("Rank " + n)).ToList());
        Set(levels, "_levelNames", Enumerable.Range(1, 20).Select(n => "Rank " + n).ToList());
        Add<MoneyManager>("MoneyManager");
        Add<ShopManager>("ShopManager");
        // Four rank sprites, numbered 0 to 3.
        Add<AchievementsManager>("AchievementsManager").RankSprites = Enumerable.Range(0, 4).Select(n => Sprite("Achievement rank " + n)).ToList();
        Add<StatsManager>("StatsManager");
        Add<OfflineManager>("OfflineManager");

        var ground = Add<GroundManager>("Ground");
        // 25 tiles form a 5 by 5 grid with 20 units between centres and 18-unit colliders. Tile 7
        // sits at (7%5*20, -(7/5)*20) = (40, -20).
        var tiles = Enumerable.Range(0, 25).Select(i =>
        {
            // Only tiles 0 to 5 start active.
            var tile = Add<Tile>("Tile" + i, ground, i < 6);
            tile.Number = i;
            tile.gameObject.layer = TileLayer;
            tile.transform.localPosition = new Vector3(i % 5 * 20, -(i / 5) * 20);
            tile.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(18, 18);
            return tile;
        }).ToList();
        // The ground manager gets only the six active tiles, while the camera below gets all 25 as
        // targets.
        ground.Tiles = tiles.Take(6).ToList();

        var cameraControl = Add<CameraControl>("CameraControl");
        // The main camera is a child of CameraControl, pulled back to z = -10 so it looks at the
        // board from in front.
        Add<Camera>("Main Camera", cameraControl).transform.localPosition = new Vector3(0, 0, -10);
        cameraControl.m_Targets = tiles.Select(t => t.transform).ToArray();
        cameraControl.m_TopLeftViewport = topLeft.transform;
        cameraControl.m_BottomRightViewport = bottomRight.transform;
        cameraControl.m_Canvas = canvas;
        cameraControl.m_CanvasScaler = canvas.GetComponent<CanvasScaler>();

        // The weapon template is inactive at the root and exists only for the pool to copy. Its
        // layer and collider let Player's overlap test pick its copies.
        var weapon = Add<Weapon>("Weapon", null, false);
        weapon.gameObject.layer = WeaponLayer;
        weapon.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(18, 18);
        weapon.ForegroundSpriteRenderer = Add<SpriteRenderer>("Foreground", weapon);
        weapon.WeaponSpriteRenderer = Add<SpriteRenderer>("WeaponSprite", weapon);
        weapon.RaritySpriteRenderer = Add<SpriteRenderer>("Rarity", weapon);
        weapon.PlusSpriteRenderer = Add<SpriteRenderer>("Plus", weapon);
        weapon.FrameSpriteRenderer = Add<SpriteRenderer>("Frame", weapon);
        weapon.FrameBckSpriteRenderer = Add<SpriteRenderer>("FrameBck", weapon);
        weapon.HideSpriteRenderer = Add<SpriteRenderer>("Hide", weapon);
        weapon.TierText = Add<TextMeshPro>("Tier", weapon);
        weapon.WeaponNameText = Add<TextMeshPro>("WeaponName", weapon);
        weapon.SkinNameText = Add<TextMeshPro>("SkinName", weapon);
        weapon.IncomeText = Add<TextMeshPro>("Income", weapon);
        weapon.VisibleColor = Color.white;
        weapon.NotVisibleColor = new Color(1, 1, 1, 0);
        weapon.FrameBckAlpha = new Color(1, 1, 1, 0.5f);
        var weaponPool = Add<WeaponPool>("WeaponPool");
        // A pool of 25 covers one weapon for each of the 25 tiles.
        weaponPool.Amount = 25;
        weaponPool.ObjectPrefab = weapon;

        // The box template is set up like the weapon: inactive, on its own layer, with an 18-unit
        // collider.
        var box = Add<Box>("Box", null, false);
        box.gameObject.layer = BoxLayer;
        box.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(18, 18);
        box.Image = Add<SpriteRenderer>("BoxImage", box);
        box.NormalBox = Sprite("Crate");
        box.MysteryBox = Sprite("Mystery crate");
        box.Visible = Color.white;
        box.NotVisible = new Color(1, 1, 1, 0);
        var boxPool = Add<BoxPool>("BoxPool");
        boxPool.Amount = 25;
        boxPool.ObjectPrefab = box;

        var hud = Add<GuiManager>("HUD", canvas);
        var header = Obj("Header", hud);
        var headerShadow = Obj("HeaderShadow", hud);
        var bottom = Obj("BottomHUD", hud);
        hud.LevelBar = Add<EnergyBar>("LevelBar", header);
        hud.AvatarImage = Image("Avatar", header);
        hud.SmallAvatar = Image("SmallAvatar", header);
        hud.UsernameText = Text("Username", header);
        hud.RankText = Text("Rank", header);
        hud.LevelText = Text("Level", header);
        hud.PointsText = Text("Points", header);
        hud.RankImage = Image("RankImage", header);
        hud.MoneyText = Text("Money", header);
        hud.MoneyPerSecText = Text("MoneyPerSec", header);
        // The new-case mark is a "!" text that starts hidden.
        hud.NewCaseExclamation = Text("NewCaseExclamation", header, "!").gameObject;
        hud.NewCaseExclamation.SetActive(false);
        Button("Back", bottom, hud.LaunchMainScene);
        // The IAP button gets no listener yet; it is wired to the IAPs panel once that panel
        // exists further down.
        var iapButton = Button("IAPs", bottom, null);

        // BoxButton sits on the same object as its Button, and the button's click calls
        // BoxButton.Click.
        var boxButton = Add<Button>("BoxButton", canvas).gameObject.AddComponent<BoxButton>();
        boxButton.GetComponent<Button>().onClick.AddListener(boxButton.Click);
        boxButton.filledBoxImage = Image("BoxFill", boxButton);
        boxButton.CounterText = Text("BoxCounter", boxButton);
        boxButton.MysteryInfoText = Text("MysteryInfo", boxButton);
        boxButton.LevelInfoText = Text("LevelInfo", boxButton);
        boxButton.BoxSprite = Sprite("Box button");
        boxButton.BoxFullSprite = Sprite("Box button full");
        boxButton.SlotsFullImage = Image("SlotsFull", boxButton);
        boxButton.IapButton = iapButton.transform;

        var shop = Add<ShopPanel>("ShopPanel", canvas);
        shop.panel = Panel(shop, "Window");
        // Shop entries are made under ScrollContent, inside the hidden window, and NameCopies
        // numbers their buy buttons from there.
        shop.ScrollContent = Obj("ShopContent", shop.panel).transform;
        shop.ShopButton = Button("Shop", bottom, shop.Show).gameObject;
        shop.Exclamation = Text("ShopExclamation", shop.ShopButton.transform, "!").gameObject;
        Button("ShopClose", shop.panel, shop.Hide);
        // The Prefabs root is inactive, so the shop item and achievement templates under it never
        // show or run as scene objects.
        var prefabs = Obj("Prefabs", null, false);
        var item = Add<ShopItemElement>("ShopItem", prefabs);
        item.Content = Obj("Content", item);
        item.WeaponImage = Image("ItemImage", item.Content.transform);
        item.RarityImage = Image("ItemRarity", item.Content.transform);
        item.WeaponName = Text("ItemName", item.Content.transform);
        item.WeaponSkin = Text("ItemSkin", item.Content.transform);
        item.BuyPrice = Text("ItemPrice", item.Content.transform);
        item.BuyButton = Button("Buy", item.Content.transform, item.Buy);
        // The shop panel copies this template for each entry it lists.
        shop.ShopItemElementPrefab = item;

        var achievements = Add<AchievementsPanel>("AchievementsPanel", canvas);
        achievements.panel = Panel(achievements, "Window");
        achievements.ScrollContent = Obj("AchievementsContent", achievements.panel).transform;
        achievements.AchievementsButton = Button("Achievements", bottom, achievements.Show).gameObject;
        achievements.Exclamation = Text("AchievementsExclamation", achievements.AchievementsButton.transform, "!").gameObject;
        achievements.Exclamation.SetActive(false);
        Button("AchievementsClose", achievements.panel, achievements.Hide);
        var entry = Add<AchievementItemElement>("Achievement", prefabs);
        entry.RankImage = Image("AchievementRank", entry);
        entry.NameText = Text("AchievementName", entry);
        entry.DescriptionText = Text("AchievementDescription", entry);
        entry.ClaimButton = Button("Claim", entry, entry.Claim);
        entry.ClaimText = Text("ClaimText", entry.ClaimButton);
        entry.PrizeText = Text("Prize", entry);
        entry.PercentDoneBar = Add<EnergyBar>("Progress", entry);
        entry.New = Image("New", entry);
        // The achievements panel copies this template for each entry.
        achievements.AchievementItemElementPrefab = entry;

        var offline = Add<OfflinePanel>("OfflinePanel", canvas);
        offline.panel = Panel(offline, "Window");
        offline.OfflineEarningText = Text("OfflineEarning", offline.panel);
        // The Double button's label is kept so the offline panel can change it.
        offline.ButtonText = Text("DoubleText", Button("Double", offline.panel, offline.Double));
        Button("OfflineClose", offline.panel, offline.Hide);

        var container = Add<UnlockingContainerPanel>("UnlockingContainerPanel", canvas);
        container.panel = Panel(container, "Window");
        container.BoxImage = Image("ContainerBox", container.panel).gameObject;
        // The unlocking strip starts inactive inside the container window.
        container.UnlockingParent = Obj("Unlocking", container.panel, false);
        container.Content = Obj("Strip", container.UnlockingParent.transform).transform;
        // Six strip tiles are spaced 440 units apart at x = (1 - i) * 440, so tile 0 is at 440,
        // tile 1 at 0 and tile 5 at -1760.
        container.WeaponTiles = Enumerable.Range(0, 6).Select(i =>
        {
            var tile = Add<WeponTileUI>("StripTile" + i, container.Content);
            tile.transform.localPosition = new Vector3((1 - i) * 440, 0);
            tile.Name = Text("StripName" + i, tile);
            tile.Skin = Text("StripSkin" + i, tile);
            tile.Level = Text("StripLevel" + i, tile);
            tile.Image = Image("StripImage" + i, tile);
            tile.ColorChangeImage = new[] { Image("StripFrame" + i, tile) };
            return tile;
        }).ToArray();
        container.Title = Text("ContainerTitle", container.panel);
        container.Description = Text("ContainerDescription", container.panel);
        container.CloseButton = Button("ContainerClose", container.panel, container.Close);
        container.OpenButton = Button("ContainerOpen", container.panel, container.Unlock);
        container.OpenButtonText = Text("ContainerOpenText", container.OpenButton);

        var newItem = Add<NewItemPanel>("NewItemPanel", canvas);
        newItem.panel = Panel(newItem, "Window");
        newItem.weapon = Add<WeaponTileUI>("NewItem", newItem.panel);
        newItem.weapon.WeaponImage = Image("NewItemImage", newItem.weapon);
        newItem.weapon.LockImage = Sprite("Lock");
        newItem.weapon.NameText = Text("NewItemName", newItem.weapon);
        newItem.weapon.SkinText = Text("NewItemSkin", newItem.weapon);
        // The glow image is the one image whose colour follows the new item's rarity.
        newItem.ChangeRarityColor = new[] { Image("NewItemGlow", newItem.panel) };
        Button("NewItemClose", newItem.panel, newItem.Hide);

        var newRank = Add<NewRankPanel>("NewRankPanel", canvas);
        newRank.panel = Panel(newRank, "Window");
        newRank.RankNameText = Text("NewRankName", newRank.panel);
        newRank.RankImageSpriteRenderer = Image("NewRankImage", newRank.panel);
        Button("NewRankClose", newRank.panel, newRank.Hide);

        InfoPanel(canvas);

        var yesNo = Add<YesNoPanel>("YesNoPanel", canvas);
        yesNo.panel = Panel(yesNo, "Window");
        yesNo.HeaderText = Text("YesNoHeader", yesNo.panel, "Watch an ad?");
        yesNo.InfoText = Text("YesNoText", yesNo.panel);
        Button("Yes", yesNo.panel, yesNo.YesClick);
        Button("No", yesNo.panel, yesNo.Hide);

        // The curtain is made after the info and yes/no panels and before the store panel.
        Curtain(canvas);

        var iaps = Add<IAPsPanel>("IAPsPanel", canvas);
        iaps.IAPButton = iapButton.transform;
        // This is where the store button from the HUD finally gets its click.
        iapButton.onClick.AddListener(iaps.Show);
        iaps.panel = Panel(iaps, "Window");
        // The three offers share one shape, so Offer fills each of them.
        Offer(Add<IAPBetterCases>("BetterCases", iaps.panel), iaps);
        Offer(Add<IAPFasterCases>("FasterCases", iaps.panel), iaps);
        Offer(Add<IAPMoreMystery>("MoreMystery", iaps.panel), iaps);
        Button("IAPsClose", iaps.panel, iaps.Hide);

        SettingsPanel(canvas);
        RatePanel(canvas);

        var tutorial = Add<Tutorial>("Tutorial", canvas);
        tutorial.Hand = Image("Hand", canvas).gameObject;
        tutorial.Hand.SetActive(false);
        tutorial.Header = header;
        tutorial.HeaderShadow = headerShadow;
        tutorial.BottomHUD = bottom;
        tutorial.BoxButton = boxButton.gameObject;
        tutorial.BoxButtonImage = boxButton.filledBoxImage.gameObject;
        // The tutorial points at the first two tiles, both among the six that start active.
        tutorial.FirstTile = tiles[0];
        tutorial.SecondTile = tiles[1];
    }

    /// <summary>One store offer: the component's PanelGO holds the texts and the Buy button.</summary>
    static void Offer(MonoBehaviour offer, IAPsPanel iaps)
    {
        // Objects are named after the offer, so BetterCases gets "BetterCasesOffer",
        // "BetterCasesTitle" and a button "BuyBetterCases".
        var name = offer.name;
        var window = Obj(name + "Offer", offer).transform;
        // The offer types are different classes with same-named members, so dynamic resolves each
        // assignment at run time. A member that doesn't exist throws a RuntimeBinderException
        // here.
        dynamic o = offer;
        o.PanelGO = window.gameObject;
        o.TitleText = Text(name + "Title", window);
        o.DescriptionText = Text(name + "Description", window);
        o.PrizeText = Text(name + "Price", window);
        // Buy is looked up on the offer when the button is clicked, not when it is made.
        var buy = Button("Buy" + name, window, () => o.Buy());
        o.BuyText = Text(name + "BuyText", buy);
        o.IAPsPanel = iaps;
    }

    static void InfoPanel(Canvas canvas)
    {
        var info = Add<InfoPanel>("InfoPanel", canvas);
        info.panel = Panel(info, "Window");
        info.HeaderText = Text("InfoHeader", info.panel);
        info.InfoText = Text("InfoText", info.panel);
        // The OK button both closes the panel and holds the label text "OK".
        info.ButtonText = Text("InfoOKText", Button("InfoOK", info.panel, info.Hide), "OK");
    }

    static void Curtain(Canvas canvas)
    {
        var curtain = Add<Curtain>("Curtain", canvas);
        // The curtain's image is on its own object, starting transparent.
        curtain.CurtainImage = curtain.gameObject.AddComponent<Image>();
        curtain.CurtainImage.color = Clear;
        curtain.VisibleColor = Shade;
        curtain.NotVisibleColor = Clear;
    }

    static void SettingsPanel(Canvas canvas)
    {
        var settings = Add<SettingsPanel>("SettingsPanel", canvas);
        settings.panel = Panel(settings, "Window");
        // The settings button sits on the canvas, outside the hidden window, so it can be pressed
        // while the panel is closed.
        Button("Settings", canvas, settings.Show);
        // Each toggle's state text is a child of its button.
        settings.SFXText = Text("SFXState", Button("SFX", settings.panel, settings.SetSFX));
        settings.NotificationsText = Text("NotificationsState", Button("Notifications", settings.panel, settings.SetNotifications));
        settings.OnColor = new Color(0.3f, 0.8f, 0.3f);
        settings.OffColor = new Color(0.8f, 0.3f, 0.3f);
        Button("SettingsRate", settings.panel, settings.Rate);
        Button("Email", settings.panel, settings.Email);
        Button("AchievementsUI", settings.panel, settings.ShowAchievements);
        Button("LeaderboardsUI", settings.panel, settings.ShowLeaderboards);
        Button("Restore", settings.panel, settings.RestorePurchases);
        Button("SettingsClose", settings.panel, settings.Hide);
    }

    static void RatePanel(Canvas canvas)
    {
        var rate = Add<RatePanel>("RatePanel", canvas);
        rate.panel = Panel(rate, "Window");
        Text("RateText", rate.panel, "Do you like the game? Rate it!");
        Button("RateNow", rate.panel, rate.Rate);
        Button("RateLater", rate.panel, rate.Hide);
    }

    /// <summary>
    /// The shop's and the achievements' entries are copies of one prefab: their buttons get names of
    /// their own once the panels have made them.
    /// </summary>
    public static void NameCopies()
    {
        var shop = Object.FindObjectOfType<ShopPanel>();
        // Only the Case scene has a ShopPanel, so the other scenes stop here.
        if (shop == null) return;
        // The counter is incremented before use, so the first entry's button is named one above
        // MinItemLevel; with MinItemLevel 2 the entries become Buy3, Buy4, and so on, in child
        // order.
        int tier = ShopManager.MinItemLevel;
        foreach (Transform entry in shop.ScrollContent)
            entry.GetComponent<ShopItemElement>().BuyButton.name = "Buy" + (++tier);
        // Achievement entries are matched to the manager's list by position, and the name is
        // stripped of spaces, so "First Merge" gives a button "ClaimFirstMerge".
        var list = AchievementsManager.Instance.Achievements;
        int i = 0;
        foreach (Transform entry in Object.FindObjectOfType<AchievementsPanel>().ScrollContent)
            entry.GetComponent<AchievementItemElement>().ClaimButton.name = "Claim" + list[i++].Name.Replace(" ", "");
    }
}
