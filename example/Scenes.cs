// The host's part, which the Unity editor's scene and prefab files would hold: the five scenes and
// the prefabs that the scripts expect, built in code and registered with the engine stand-in.
// Sprites are named placeholders.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds every scene's objects in code and hands the scripts their references, the way a scene
/// file's wiring would.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// BuildPrefabs fills these during Register, and the scene builders read them later, so
    /// Register has to run before any scene is loaded.
    /// </summary>
    static GameObject shop, rate, stage, lockStage, bulb, battery, wire, doubleWire, drawLine;

    public static void Register()
    {
        // Prefabs live under one inactive root that outlives scene loads, so that they never run.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        Object.DontDestroyOnLoad(prefabs);
        // The prefab fields are filled before any scene builder is registered, and so before any
        // builder can read them.
        BuildPrefabs(prefabs.transform);

        // Each key is the name a scene load asks for, such as "Loading" in Program, and the value
        // is the method that builds that scene's objects.
        Engine.scenes["Loading"] = BuildLoading;
        Engine.scenes["Home"] = BuildHome;
        Engine.scenes["Level"] = BuildLevel;
        Engine.scenes["Stage"] = BuildStage;
        Engine.scenes["GamePlay"] = BuildGamePlay;
    }

    /// <summary>
    /// A null parent leaves the object at the root, where "show" lists it.
    /// </summary>
    static GameObject Make(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    static Text Label(string name, string text, Transform parent)
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Listeners run in the order given: the Share object runs home.ButtonShare before
    /// Share.OnAndroidTextSharingClick.
    /// </summary>
    static Button Click(GameObject go, params UnityAction[] calls)
    {
        Button button = go.AddComponent<Button>();
        foreach (UnityAction call in calls) button.onClick.AddListener(call);
        return button;
    }

    static Button Button(string name, Transform parent, params UnityAction[] calls)
    {
        return Click(Make(name, parent), calls);
    }

    static Image Picture(GameObject go, string sprite)
    {
        Image image = go.AddComponent<Image>();
        // Each call makes a new Sprite that carries only a name, which is what "show" prints in
        // brackets.
        image.sprite = new Sprite { name = sprite };
        return image;
    }

    static SpriteRenderer Render(GameObject go, string sprite)
    {
        SpriteRenderer render = go.AddComponent<SpriteRenderer>();
        render.sprite = new Sprite { name = sprite };
        return render;
    }

    /// <summary>A popup: its dark backdrop and the content that grows in.</summary>
    static Transform Popup(Popup popup)
    {
        // The RawImage goes on the popup object itself, and the returned Content transform is
        // where callers put the popup's buttons.
        popup.rImage = popup.gameObject.AddComponent<RawImage>();
        popup.content = Make("Content", popup.transform);
        return popup.content.transform;
    }

    static void BuildPrefabs(Transform prefabs)
    {
        shop = Make("Shop", prefabs);
        Shop shopScript = shop.AddComponent<Shop>();
        shopScript.txtNumberHint = Label("NumberHint", string.Empty, shop.transform);
        // items and names are parallel arrays: the button at index i is named names[i] and calls
        // items[i].
        UnityAction[] items = { shopScript.FreeHint, shopScript.RemoveAdsButton, shopScript.Buy12Hint, shopScript.Buy30Hint, shopScript.Buy50Hint, shopScript.Buy200Hint };
        string[] names = { "FreeHint", "RemoveAds", "Buy12", "Buy30", "Buy50", "Buy200" };
        for (int i = 0; i < items.Length; i++)
        {
            Button item = Button(names[i], shop.transform, items[i]);
            // Buttons stack downward 100 apart: FreeHint at 250, RemoveAds at 150, and Buy200 at
            // -250.
            item.transform.localPosition = new Vector3(0, 250 - 100 * i);
            item.gameObject.AddComponent<ShopSlider>();
        }
        // children[1] is the FreeHint button, because NumberHint was added first at index 0, so
        // InfoFree becomes the FreeHint button's label.
        shopScript.txtInfoFree = Label("InfoFree", "Free Hint", shop.transform.children[1]);
        Button("Close", shop.transform, shopScript.OnBackButton);
        // Restoring purchases and the AdMob video are reached through the game's own objects.
        Button("Restore", shop.transform, () => Controller.main.IAP.RestorePurchases());
        Button("RewardedVideo", shop.transform, () => Ads.main.ShowRewardBasedVideo());

        rate = Make("Rate", prefabs);
        Transform content = Popup(rate.AddComponent<PopupRate>());
        Rate rateScript = rate.AddComponent<Rate>();
        rateScript.starTxt = Label("StarText", string.Empty, content);
        UnityAction[] stars = { rateScript.Star1, rateScript.Star2, rateScript.Star3, rateScript.Star4, rateScript.Star5 };
        Image[] images = new Image[5];
        // Star1 to Star5 each call their own Star method, and their images are kept in order for
        // star1 to star5.
        for (int i = 0; i < 5; i++)
        {
            images[i] = Picture(Button("Star" + (i + 1), content, stars[i]).gameObject, "star");
        }
        rateScript.star1 = images[0];
        rateScript.star2 = images[1];
        rateScript.star3 = images[2];
        rateScript.star4 = images[3];
        rateScript.star5 = images[4];
        rateScript.RateBtn = Button("RateButton", content, rateScript.RateButton);

        stage = Make("Stage", prefabs);
        Stage stageScript = stage.AddComponent<Stage>();
        Picture(stage, "stage_open");
        Label("Number", string.Empty, stage.transform);
        stage.AddComponent<StageSlider>();
        // Only the open stage prefab gets a Button; LockStage has none, so Tap can never click a
        // locked stage.
        Click(stage, stageScript.OnClick);

        lockStage = Make("LockStage", prefabs);
        lockStage.AddComponent<Stage>();
        Picture(lockStage, "stage_lock");
        // LockStage carries a Stage component like the open prefab, but with the lock picture and
        // no click.
        lockStage.AddComponent<StageSlider>();

        bulb = Make("Bulb", prefabs);
        // Bulbs and batteries are told apart by tag, "BulbOff" here and "Battery" below.
        bulb.tag = "BulbOff";
        LightenUpObject bulbScript = bulb.AddComponent<LightenUpObject>();
        bulbScript.render = Render(bulb, "bulb_off");
        // The bulb's number is a TextMesh on a child, which "show" prints in quotes under the
        // bulb's line.
        bulbScript.text = Make("Number", bulb.transform).AddComponent<TextMesh>();
        bulb.AddComponent<BoxCollider2D>();

        battery = Make("Battery", prefabs);
        battery.tag = "Battery";
        battery.AddComponent<LightenUpObject>().render = Render(battery, "battery");
        GameObject ring = Make("Ring", battery.transform);
        Render(ring, "ring");
        // RotateEffect turns only the Ring child, so the battery sprite itself stays still.
        ring.AddComponent<RotateEffect>();
        battery.AddComponent<BoxCollider2D>();

        wire = Wire(prefabs, "Wire", "wire");
        doubleWire = Wire(prefabs, "DoubleWire", "double_wire");

        drawLine = Make("DrawLine", prefabs);
        Render(drawLine, "wire");
        drawLine.AddComponent<DrawLine>();
    }

    /// <summary>The sprite starts at its object and runs one unit along its y, and so does the collider.</summary>
    static GameObject Wire(Transform prefabs, string name, string sprite)
    {
        GameObject go = Make(name, prefabs);
        Render(go, sprite);
        go.AddComponent<LineConnected>();
        go.AddComponent<BoxCollider2D>().offset = new Vector2(0, 0.5f);
        return go;
    }

    static void BuildLoading()
    {
        GameObject loading = Make("Loading", null);
        Text text = loading.AddComponent<Text>();
        text.text = "Loading.";
        loading.AddComponent<Loading>().loadingTxt = text;

        GameObject go = Make("Controller", null);
        Controller controller = go.AddComponent<Controller>();
        controller.shopPrefab = shop;
        controller.ratePrefab = rate;
        controller.colorDark = new Color(0.3f, 0.3f, 0.3f, 1);
        Purchaser purchaser = go.AddComponent<Purchaser>();
        purchaser.ads = go.AddComponent<Ads>();
        go.AddComponent<AdsManager>();
        // Each clip gets its own AudioSource on the Controller object, added in this order.
        foreach (string clip in new string[] { "button", "connect", "win", "prize", "disconnect" })
        {
            go.AddComponent<AudioSource>().clip = new AudioClip { name = clip };
        }
    }

    static void BuildHome()
    {
        GameObject canvas = Make("HomeCanvas", null);
        // The canvas starts inactive, so neither Tap nor "show" finds its buttons until it is
        // activated; HomeController holds it as CanvasOnScene.
        canvas.SetActive(false);
        HomeController home = Make("HomeController", null).AddComponent<HomeController>();
        home.CanvasOnScene = canvas;
        home.spriteSoundOn = new Sprite { name = "sound_on" };
        home.spriteSoundOff = new Sprite { name = "sound_off" };

        Button("Play", canvas.transform, home.OnButtonPlay);
        Button("Shop", canvas.transform, home.OnShopButton);
        // The Sound button's own Image is kept as renderSound.
        home.renderSound = Button("Sound", canvas.transform, home.ButtonSound).gameObject.AddComponent<Image>();
        GameObject share = Make("Share", canvas.transform);
        Click(share, home.ButtonShare, share.AddComponent<Share>().OnAndroidTextSharingClick);
        Button("Rate", canvas.transform, home.ButtonRate);
        GameObject more = Make("MoreGames", canvas.transform);
        more.AddComponent<Image>();
        Click(more, more.AddComponent<MyAd>().OnClickAds);
    }

    static void BuildLevel()
    {
        Button("Back", null, Make("LevelController", null).AddComponent<LevelController>().Back);
        // Four level rows are stacked 150 apart, at y 300, 150, 0 and -150, and each has 3 stages.
        for (byte n = 1; n <= 4; n++)
        {
            GameObject go = Make("Level" + n, null);
            go.transform.localPosition = new Vector3(0, 300 - 150 * (n - 1));
            Level level = go.AddComponent<Level>();
            level.number = n;
            level.totalStage = 3;
            Label("Name", "Level " + n, go.transform);
            level.inforTxt = Label("Info", string.Empty, go.transform);
            level.imageStar = Make("Star", go.transform);
            Picture(level.imageStar, "star");
            level.imgLock = Make("Lock", go.transform);
            Picture(level.imgLock, "lock");
            // The lock starts hidden, as does anything under it.
            level.imgLock.SetActive(false);
            go.AddComponent<Slider>();
            Click(go, level.ButtonClick);
        }
    }

    static void BuildStage()
    {
        StageController controller = Make("StageController", null).AddComponent<StageController>();
        // Both labels sit at the root with empty text.
        controller.nameLV = Label("NameLevel", string.Empty, null);
        controller.numberStage = Label("NumberStage", string.Empty, null);
        controller.spriteCurrentStage = new Sprite { name = "stage_current" };
        controller.stagePrefab = stage;
        controller.lockStagePrefab = lockStage;
        Button("Back", null, controller.Escape);
    }

    static void BuildGamePlay()
    {
        GameController game = Make("GameController", null).AddComponent<GameController>();
        game.bulbOn = new Sprite { name = "bulb_on" };
        game.bulbOff = new Sprite { name = "bulb_off" };
        game.bulbPrefab = bulb;
        game.batteryPrefab = battery;
        game.lineConnectedPrefab = wire;
        game.doubleLineConnectedPrefab = doubleWire;
        game.linePrefab = drawLine;

        Button("Back", null, game.ButtonBack);
        Button("Undo", null, game.ButtonUndo);
        // The HintCount label is the Hint button's child and reads the hint count, so Tap finds
        // this button by its name "Hint" rather than by its text.
        game.hintTxt = Label("HintCount", string.Empty, Button("Hint", null, game.ButtonHint).transform);

        game.popupWin = Make("PopupWin", null).AddComponent<PopupWin>();
        Button("Next", Popup(game.popupWin), game.ButtonNext);
        // The win popup is built and then hidden, so its Next button cannot be tapped until Finish
        // activates it.
        game.popupWin.gameObject.SetActive(false);

        game.popupInvite = Make("PopupInvite", null).AddComponent<PopupInvite>();
        Button("GoShop", Popup(game.popupInvite), game.popupInvite.ButtonShop);
        // The invite popup starts hidden; ButtonHint shows it when no hints are left.
        game.popupInvite.gameObject.SetActive(false);
    }
}
