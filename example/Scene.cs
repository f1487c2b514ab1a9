/*
 * Creates in code the complete object graph a loaded scene would hold: manager components, item
 * and quest data read from JSON, world sprites under one camera, and a UI canvas with windows,
 * tiles, tooltips, crafting stations, quests and caves. Create runs once, from Build, and assigns
 * every cross-reference between components directly. Its order matters: translations load first,
 * then managers and data, then the camera, because Over projects through it. After that come
 * canvas, prefabs and the helpers that read them. Template objects sit under an inactive Prefabs
 * root, and Art hands out one shared placeholder sprite per name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Localization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pathfinding;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The scene Unity would load, built in code: the fewest objects each job needs, wired as the
    /// inspector would, with the game's data files loaded into them.
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// Components exposed to callers after Build. They are assigned only during Create.
        /// </summary>
        public AutoSaveGame save;
        public InventoryManager im;
        public GoldStats gs;
        public SelectionController sc;
        public SalesController sales;
        public NotificationController nc;
        public CraftingController craftC;
        public CraftingSelectionController[] csc = new CraftingSelectionController[2];
        public CharStats cs;
        public QuestController qc;
        public TutorialController tc;
        public WindowController wc;
        public CaveCover cave;
        public CaveUnitController cuc;
        public LootManager lm;
        public MinerController miner;
        public ItemManager itemMan;
        public LocolizeTest lt;
        public Camera cam;

        /// <summary>
        /// canvas and prefabs are set partway through Create. BuildStation, BuildCaves and Unit
        /// read them, so those helpers must run after that point.
        /// </summary>
        Transform canvas;
        Transform prefabs;
        Dictionary<string, Sprite> art = new Dictionary<string, Sprite>();

        /// <summary>Blank placeholder art, one sprite a name.</summary>
        public Sprite Art(string name)
        {
            // Repeated names share one instance: Art("Gold") twice returns the same Sprite, whose
            // name is "Gold".
            if (!art.ContainsKey(name)) art[name] = new Sprite(name);
            return art[name];
        }

        static GameObject Obj(string name, Transform parent, float x = 0, float y = 0)
        {
            GameObject g = new GameObject(name);
            // The parent is set with worldPositionStays false, so x and y are local to the parent.
            // A null parent makes a root object.
            if (parent) g.transform.SetParent(parent, false);
            g.transform.localPosition = new Vector3(x, y, 0);
            return g;
        }

        static GameObject Ui(string name, Transform parent, float x = 0, float y = 0, bool active = true)
        {
            // Adding RectTransform at creation makes this a UI object, which Game.Show uses to
            // omit its world position.
            GameObject g = new GameObject(name, typeof(RectTransform));
            if (parent) g.transform.SetParent(parent, false);
            g.transform.localPosition = new Vector3(x, y, 0);
            // Activity is set last, after parenting, so an inactive object is hidden from the
            // start.
            g.SetActive(active);
            return g;
        }

        static TextMeshProUGUI Label(string name, Transform parent, float x = 0, float y = 0)
        {
            return Ui(name, parent, x, y).AddComponent<TextMeshProUGUI>();
        }

        static TextMeshProUGUI Loc(string name, Transform parent, string key = null)
        {
            TextMeshProUGUI t = Label(name, parent);
            UILocalization loc = t.gameObject.AddComponent<UILocalization>();
            // Without a key the UILocalization is attached but left unset.
            if (key != null) loc.Key = key;
            return t;
        }

        static Image Img(string name, Transform parent, Sprite sprite = null, bool active = true)
        {
            Image i = Ui(name, parent, 0, 0, active).AddComponent<Image>();
            i.sprite = sprite;
            return i;
        }

        static Button Btn(string name, Transform parent, UnityAction onClick, string key = null, bool active = true, float x = 0)
        {
            Button b = Ui(name, parent, x, 0, active).AddComponent<Button>();
            b.onClick.AddListener(onClick);
            // The localized label is a child named name + "Label", added only when a key is given.
            if (key != null) Loc(name + "Label", b.transform, key);
            return b;
        }

        /// <summary>Puts a UI object where a world object appears on screen.</summary>
        T Over<T>(T ui, Transform world) where T : Component
        {
            // Uses cam, so this only works after the camera is created in Create. The z value is
            // dropped so the UI sits flat on the canvas.
            Vector3 p = cam.WorldToScreenPoint(world.position);
            ui.transform.position = new Vector3(p.x, p.y, 0);
            return ui;
        }

        SpriteRenderer Sprite(string name, Transform parent, float x, float y, bool collider = false)
        {
            GameObject g = Obj(name, parent, x, y);
            SpriteRenderer sr = g.AddComponent<SpriteRenderer>();
            // The sprite comes from Art(name), so a world object's sprite name always equals its
            // object name.
            sr.sprite = Art(name);
            // The box collider is added only on request, for objects that need to take clicks in
            // the world.
            if (collider) g.AddComponent<BoxCollider2D>();
            return sr;
        }

        /// <summary>A close button on the object it hides; it deselects invNum when sc is given.</summary>
        static void Close(string name, GameObject target, int invNum, SelectionController sc)
        {
            // The button lives inside the object it hides, so it disappears with it. invNum and sc
            // pass through unchanged.
            CloseButton close = Ui(name, target.transform).AddComponent<CloseButton>();
            close.closethese = new[] { target };
            close.invNum = invNum;
            close.sc = sc;
            close.gameObject.AddComponent<Button>().onClick.AddListener(close.Close);
        }

        /// <summary>A button inside offGO that hides it and shows onGO.</summary>
        static void Swap(string name, GameObject onGO, GameObject offGO)
        {
            // Always uses invNum -1. The button sits inside offGO, the object it hides.
            MinimizeWindow swap = Ui(name, offGO.transform).AddComponent<MinimizeWindow>();
            swap.invNum = -1;
            swap.onGO = onGO;
            swap.offGO = offGO;
            swap.gameObject.AddComponent<Button>().onClick.AddListener(swap.MinMaxWindow);
        }

        /// <summary>
        /// make runs for each index from 0 to n-1 in order. Each lambda in Create gets its own
        /// index as a parameter, so closures built inside it keep distinct values.
        /// </summary>
        static T[] Fill<T>(int n, Func<int, T> make)
        {
            T[] a = new T[n];
            for (int i = 0; i < n; i++) a[i] = make(i);
            return a;
        }

        public static Scene Build(string dataDir)
        {
            Scene s = new Scene();
            s.Create(dataDir);
            return s;
        }

        void Create(string dataDir)
        {
            // Translations load before any UILocalization component is created.
            LocalizationService.Instance.LoadTranslations(Path.Combine(dataDir, "translations.json"));

            // Managers first, so saved progress loads before anything else starts.
            Transform managers = Obj("Managers", null).transform;
            save = Obj("AutoSaveGame", managers).AddComponent<AutoSaveGame>();
            // The ES3AutoSaveMgr sits on the same object as AutoSaveGame.
            save.es3AS = save.gameObject.AddComponent<ES3AutoSaveMgr>();
            itemMan = Obj("ItemManager", managers).AddComponent<ItemManager>();
            im = Obj("InventoryManager", managers).AddComponent<InventoryManager>();
            gs = Obj("GoldStats", managers).AddComponent<GoldStats>();
            sc = Obj("SelectionController", managers).AddComponent<SelectionController>();
            sales = Obj("SalesController", managers).AddComponent<SalesController>();
            nc = Obj("NotificationController", managers).AddComponent<NotificationController>();
            craftC = Obj("CraftingController", managers).AddComponent<CraftingController>();
            // These two controllers are later indexed by station number in BuildStation.
            for (int i = 0; i < 2; i++) csc[i] = Obj("Station" + i + "Controller", managers).AddComponent<CraftingSelectionController>();
            cs = Obj("CharStats", managers).AddComponent<CharStats>();
            qc = Obj("QuestController", managers).AddComponent<QuestController>();
            tc = Obj("TutorialController", managers).AddComponent<TutorialController>();
            wc = Obj("WindowController", managers).AddComponent<WindowController>();
            AudioManager am = Obj("AudioManager", managers).AddComponent<AudioManager>();
            SteamAchievements sa = Obj("SteamAchievements", managers).AddComponent<SteamAchievements>();
            lt = Obj("LocolizeTest", managers).AddComponent<LocolizeTest>();
            cave = Obj("CaveCover", managers).AddComponent<CaveCover>();
            cuc = Obj("CaveUnitController", managers).AddComponent<CaveUnitController>();
            lm = Obj("LootManager", managers).AddComponent<LootManager>();

            // Seven sources are named in a fixed order, and sounds[i] gets the i-th name, so index
            // 2 is "soldItem" and index 5 is "dragonroar".
            am.sounds = Fill(7, i => Obj(new[] { "equipment", "didntSellItem", "soldItem", "tip", "levelUp", "dragonroar", "window" }[i], am.transform).AddComponent<AudioSource>());
            lt.languages = new[] { "English", "Deutsch" };

            // Data the scene holds as assets.
            itemMan.gs = gs;
            // Each element of the items.json array is copied into a fresh Item in file order. Its
            // image is the placeholder sprite named after the item's name, so every item needs a
            // name.
            itemMan.items = JArray.Parse(File.ReadAllText(Path.Combine(dataDir, "items.json"))).Select(o =>
            {
                Item item = ScriptableObject.CreateInstance<Item>();
                JsonConvert.PopulateObject(o.ToString(), item);
                item.image = Art(item.name);
                return item;
            }).ToArray();
            // Quests are deserialized directly from the file. The quest display loop later in
            // Create depends on this array being filled.
            qc.quests = JsonConvert.DeserializeObject<Quest[]>(File.ReadAllText(Path.Combine(dataDir, "quests.json")));

            prefabs = Obj("Prefabs", null).transform;
            // The root is inactive, so templates placed under it never run in the scene, and
            // neither do copies made by Instantiate here.
            prefabs.gameObject.SetActive(false);

            // World.
            GameObject camGO = Obj("MainCamera", null);
            // The camera sits at z -10, in front of sprites at z 0.
            camGO.transform.position = new Vector3(0, 0, -10);
            cam = camGO.AddComponent<Camera>();
            Camera.main = cam;
            CameraDrag cd = camGO.AddComponent<CameraDrag>();
            // Camera bounds span x -8 to 8 and y -182 to 4, reaching from the shop near the origin
            // down to the hoard at y -180.
            cd.bottomLeft = new Vector3(-8, -182, -10);
            cd.topRight = new Vector3(8, 4, -10);
            cd.snapOnClick = true;
            cd.sc = sc;

            Transform shop = Obj("Shop", null).transform;
            // Two sales tables at x -1.5 and 1.5, y -2, each with a sell node one unit below.
            SpriteRenderer[] tables = Fill(2, i => Sprite("SalesTable" + i, shop, -1.5f + 3 * i, -2));
            Transform[] sellNodes = Fill(2, i => Obj("SellNode" + i, shop, -1.5f + 3 * i, -3).transform);
            // Live and dead stations share positions at x -4 and 4. Only live stations and smiths
            // get colliders.
            GameObject[] alive = Fill(2, i => Sprite("Station" + i, shop, -4 + 8 * i, 1, true).gameObject);
            GameObject[] dead = Fill(2, i => Sprite("Station" + i + "Dead", shop, -4 + 8 * i, 1).gameObject);
            Transform[] smiths = Fill(2, i => Sprite("Smith" + i, shop, -4 + 8 * i, 2.5f, true).transform);
            Transform hoard = Obj("Hoard", null, 0, -180).transform;
            // Five gold piles at x -4, -2, 0, 2 and 4 within the hoard.
            gs.goldPiles = Fill(5, i => Sprite("GoldPile" + i, hoard, -4 + 2 * i, 0).gameObject);
            gs.dragonGO = Sprite("Dragon", hoard, 0, 2).gameObject;
            // The dragon starts hidden.
            gs.dragonGO.SetActive(false);
            gs.camera = camGO;

            // Canvas.
            canvas = Ui("Canvas", null).transform;

            // Landing page, intro and tutorials.
            GameObject landing = Ui("LandingPage", canvas, 960, 540);
            Btn("Continue", landing.transform, save.ContinueGame, "continue");
            Btn("Quit", landing.transform, save.QuitGame, "quit");
            GameObject intro = Ui("IntroVideo", canvas, 960, 540, false);
            CloseIntroVideo civ = intro.AddComponent<CloseIntroVideo>();
            civ.closeThis = intro;
            Btn("CloseIntro", intro.transform, civ.Close);
            Transform tutorials = Ui("Tutorials", canvas, 960, 540).transform;
            // Ten seen flags match the ten tutorials. Each tutorial starts hidden with its own
            // close button, which deselects nothing.
            tc.tutorialSeen = new bool[10];
            tc.tutorials = Fill(10, i =>
            {
                GameObject t = Ui("Tutorial" + i, tutorials, 0, 0, false);
                Close("CloseTutorial" + i, t, -1, null);
                return t;
            });

            // HUD.
            Transform hud = Ui("HUD", canvas, 0, 1040).transform;
            gs.goldLabel = Label("GoldLabel", hud, 100);
            gs.shopLevelLabel = Label("LevelLabel", hud, 300);
            gs.shopXPLabel = Label("XPLabel", hud, 400);
            gs.xpBar = Img("XPBar", hud);
            // Button i sets speeds[i], so Speed3 sets speed 5. The buttons sit at x 800, 860, 920
            // and 980 and start hidden.
            float[] speeds = { 1, 2, 3, 5 };
            gs.gameSpeedButtons = Fill(4, i => Btn("Speed" + i, hud, () => gs.SetGameSpeed(speeds[i]), null, false, 800 + 60 * i).gameObject);
            qc.notification = Ui("QuestNotification", hud, 600, 0, false);
            gs.levelNote = Ui("LevelNote", canvas, 960, 700, false);
            gs.recipesLabel = Loc("RecipesLabel", gs.levelNote.transform);
            // The cave messages take the UILocalization components of labels placed inside the
            // level note.
            cave.caveUnlockDisplayLoc = Loc("CaveUnlockLabel", gs.levelNote.transform).GetComponent<UILocalization>();
            cave.slotUnlockDisplayLoc = Loc("SlotUnlockLabel", gs.levelNote.transform).GetComponent<UILocalization>();
            Close("CloseLevelNote", gs.levelNote, -1, null);
            gs.dragonYayGO = Ui("DragonYay", canvas, 960, 540, false);

            // Windows: 0 inventory, 1 quests, 2 caves, 3-4 crafting, 5-6 equipment, 7 options.
            GameObject[] windows = new GameObject[8];
            windows[0] = Ui("InventoryWindow", canvas, 960, 150);
            windows[1] = Ui("QuestWindow", canvas, 1500, 600, false);
            windows[2] = Ui("CaveWindow", canvas, 960, 540, false);
            windows[3] = Ui("CraftWindow0", canvas, 960, 540, false);
            windows[4] = Ui("CraftWindow1", canvas, 960, 540, false);
            windows[5] = Ui("EquipWindow0", canvas, 400, 540, false);
            windows[6] = Ui("EquipWindow1", canvas, 400, 540, false);
            windows[7] = Ui("OptionsMenu", canvas, 960, 540, false);
            wc.windows = windows;
            string[] closeNames = { "CloseInventory", "CloseQuests", "CloseCaves", "CloseCraft0", "CloseCraft1", "CloseEquip0", "CloseEquip1", "CloseOptions" };
            // For window i, closeInv[i] is passed as the close button's invNum: inventory 1, caves
            // 0, both equipment windows 3, others -1.
            int[] closeInv = { 1, -1, 0, -1, -1, 3, 3, -1 };
            for (int i = 0; i < windows.Length; i++) Close(closeNames[i], windows[i], closeInv[i], sc);
            save.landingPageGO = landing;
            save.optionsMenuGO = windows[7];
            save.introVideoGO = intro;
            // Marks this as a first run for the save component.
            save.firstTime = true;
            // The landing page's Options button opens window 7, the same object as optionsMenuGO.
            Btn("Options", landing.transform, () => wc.OpenWindow(7, false, false));
            Btn("LangEnglish", windows[7].transform, () => lt.SetLanguage(0));
            Btn("LangDeutsch", windows[7].transform, () => lt.SetLanguage(1));
            Btn("OptionsQuit", windows[7].transform, save.QuitGame, "quit");

            // Item tile prefab.
            GameObject tile = Ui("ItemTile", prefabs);
            ItemDisplay display = tile.AddComponent<ItemDisplay>();
            Dragable drag = tile.AddComponent<Dragable>();
            drag.itemDisplay = display;
            // Tiles request 64 by 64 in layouts. The CanvasGroup is added with defaults.
            tile.AddComponent<LayoutElement>().preferredWidth = 64;
            tile.GetComponent<LayoutElement>().preferredHeight = 64;
            tile.AddComponent<CanvasGroup>();
            display.itemImage = Img("TileImage", tile.transform);
            display.stackLabel = Label("TileStacks", tile.transform);

            // Inventories, tables and trash.
            Transform inv = windows[0].transform;
            // Each zone is a UI object with an Image, given an inventory type and a sale slot id.
            Func<string, Transform, int, int, DropZone> zone = (name, parent, invType, slotID) =>
            {
                GameObject z = Ui(name, parent);
                z.AddComponent<Image>();
                DropZone dz = z.AddComponent<DropZone>();
                dz.im = im;
                dz.gs = gs;
                dz.invType = invType;
                dz.saleSlotID = slotID;
                return dz;
            };
            // Miner items use type 0, storage 1. Trash also uses type 0 and is set apart only by
            // trashCan.
            DropZone minerZone = zone("MinerInventory", inv, 0, 0);
            DropZone storageZone = zone("Storage", inv, 1, 0);
            zone("Trash", inv, 0, 0).trashCan = true;
            Btn("Transfer", inv, im.TransferMinerInventory, "transfer");
            Transform minerLocks = Ui("MinerLocks", inv).transform;
            // Twelve miner locks, thirty storage locks and five hidden slot backgrounds, created
            // in index order.
            im.minerLocks = Fill(12, i => Ui("MinerLock" + i, minerLocks));
            Transform storageLocks = Ui("StorageLocks", inv).transform;
            im.storageLocks = Fill(30, i => Ui("StorageLock" + i, storageLocks));
            Transform slotBGs = Ui("SlotBGs", inv).transform;
            im.slotBGUnlocks = Fill(5, i => Ui("SlotBG" + i, slotBGs, 0, 0, false));
            // Table zones use type 2 with slot ids 5 and 10 (5 + 5 * i) and are placed over the
            // world tables on screen.
            DropZone[] tableZones = Fill(2, i => Over(zone("Table" + i, canvas, 2, 5 + 5 * i), tables[i].transform));
            foreach (DropZone t in tableZones) t.salesTable = true;

            im.itemPrefab = tile;
            im.dragParent = Ui("DragLayer", canvas).transform;
            im.invParents = new[] { minerZone.transform, storageZone.transform };
            im.invParentSales = tableZones.Select(t => t.transform).ToArray();
            // 160 equipment parents, but only indices c * 20 + k are filled: 0–2 for character 0
            // and 20–22 for character 1.
            im.invParentsEquipment = new Transform[160];
            im.storageGOInv = new GameObject[200];
            im.minerGOInv = new GameObject[100];
            im.salesGOInv = new GameObject[200];
            im.equipGOInv = new GameObject[300];
            // Array capacities are fixed here, separately from the max sizes set below.
            im.minerInv = new InventoryItem[100];
            im.storageInv = new InventoryItem[200];
            im.salesInv = new InventoryItem[200];
            im.equipmentInv = new InventoryItem[300];
            im.selCon = sc;
            im.gs = gs;
            im.cs = cs;
            im.cc = craftC;
            im.qc = qc;
            im.itemMan = itemMan;
            im.maxMinerSize = 10;
            im.maxStorageSize = 26;
            im.maxSalesSize = 5;
            im.maxEquipSize = 1;
            im.colors = new[] { Color.white, Color.green, Color.blue, Color.red, Color.yellow };
            im.tables = tables;
            im.tableColors = new[] { Color.white, Color.yellow };
            im.slotColors = new[] { Color.white, Color.green };
            im.tempInvNum = 1;
            im.testSalePrice = 50;

            // Equipment: character 0 is the miner, character 1 the crafter; three slots each.
            Item.ItemType[] kinds = { Item.ItemType.WEAPON, Item.ItemType.ARMOR, Item.ItemType.ACCESSORY };
            string[] slotNames = { "Weapon", "Armor", "Accessory" };
            for (int c = 0; c < 2; c++)
            {
                for (int k = 0; k < 3; k++)
                {
                    // Slot ids are 100 + c * 20 + k. For example, character 1's armor gets id 121
                    // and parent index 21.
                    DropZone slot = zone(slotNames[k] + c, windows[5 + c].transform, 3, 100 + c * 20 + k);
                    slot.itemType = kinds[k];
                    im.invParentsEquipment[c * 20 + k] = slot.transform;
                }
                EquipmentStatsDisplay esd = Ui("Stats" + c, windows[5 + c].transform).AddComponent<EquipmentStatsDisplay>();
                esd.id = c;
                esd.stats = cs;
                // Six labels per character, in the order Str, Dex, Cha, Wis, End, Luck.
                esd.statNumLabels = Fill(6, i => Label(new[] { "Str", "Dex", "Cha", "Wis", "End", "Luck" }[i] + c, esd.transform));
            }
            sc.equipmentWindows = new[] { windows[5], windows[6] };

            cs.im = im;
            cs.itemMan = itemMan;
            cs.sc = sc;
            // Eight entries per stat. Only the first two differ from 1.
            cs.baseStrength = new[] { 1, 2, 1, 1, 1, 1, 1, 1 };
            cs.baseDexterity = new[] { 1, 2, 1, 1, 1, 1, 1, 1 };
            cs.baseWisdom = new[] { 1, 1, 1, 1, 1, 1, 1, 1 };
            cs.baseCharisma = new[] { 1, 1, 1, 1, 1, 1, 1, 1 };
            cs.baseLuck = new[] { 1, 1, 1, 1, 1, 1, 1, 1 };
            cs.baseEndurance = new[] { 2, 1, 1, 1, 1, 1, 1, 1 };
            // Cloned so current stats start equal to base stats without sharing the arrays.
            // Changing one leaves the other intact.
            cs.strength = (int[])cs.baseStrength.Clone();
            cs.dexterity = (int[])cs.baseDexterity.Clone();
            cs.wisdom = (int[])cs.baseWisdom.Clone();
            cs.charisma = (int[])cs.baseCharisma.Clone();
            cs.luck = (int[])cs.baseLuck.Clone();
            cs.endurance = (int[])cs.baseEndurance.Clone();
            cs.itemStrength = new int[8];
            cs.itemDexterity = new int[8];
            cs.itemWisdom = new int[8];
            cs.itemCharisma = new int[8];
            cs.itemLuck = new int[8];
            cs.itemEndurance = new int[8];
            cs.itemCounts = new int[8];
            // Eight entries, each 0.02.
            cs.craftingStatBonusesMulti = Fill(8, i => 0.02f);
            cs.minerStatBonuses = new float[6];
            cs.minerStatBonusesMulti = new float[6];

            // Selection, tooltips and the sale panel.
            sc.im = im;
            sc.gs = gs;
            sc.selectionBoxGO = Ui("SelectionBox", canvas, 0, 0, false);
            Func<string, GameObject> tooltip = name =>
            {
                // Every tooltip is created hidden, at 1700, 300 on the canvas.
                GameObject t = Ui(name, canvas, 1700, 300, false);
                SelectionDisplay sd = t.AddComponent<SelectionDisplay>();
                sd.sc = sc;
                sd.nameLabel = Loc(name + "Name", t.transform);
                sd.descLabel = Loc(name + "Desc", t.transform);
                sd.typeLabel = Loc(name + "Type", t.transform);
                sd.itemImage = Img(name + "Image", t.transform);
                return t;
            };
            GameObject salePanel = Ui("SalePanel", canvas, 0, 0, false);
            SaleUIDisplay saleUI = salePanel.AddComponent<SaleUIDisplay>();
            // The order is miner, storage, sale panel, equipment. Index 2 is the sale panel, which
            // has no SelectionDisplay.
            sc.tooltips = new[] { tooltip("MinerTooltip"), tooltip("StorageTooltip"), salePanel, tooltip("EquipTooltip") };
            sc.salesUI = saleUI;
            saleUI.sc = sc;
            saleUI.gs = gs;
            saleUI.salesC = sales;
            saleUI.camera1 = cam;
            saleUI.posOffset = new Vector3(0, 120, 0);
            saleUI.itemImage = Img("SaleItemImage", salePanel.transform);
            saleUI.priceInput = Ui("PriceInput", salePanel.transform).AddComponent<TMP_InputField>();
            // Edits call CostEdited on every change and ChangePrice when the edit ends. Game.Type
            // fires both.
            saleUI.priceInput.onValueChanged.AddListener(t => sales.CostEdited());
            saleUI.priceInput.onEndEdit.AddListener(t => saleUI.ChangePrice());
            Btn("SaleToggle", salePanel.transform, saleUI.ChangeSaleStatus);
            saleUI.saleOnGO = Loc("SaleOn", salePanel.transform, "for_sale").gameObject;
            saleUI.flashImage = Img("SaleFlash", salePanel.transform);
            saleUI.colors = new[] { Color.white, Color.red };
            saleUI.flashTime = 0.5f;
            // Index 0 makes PricePlus with amount 1; index 1 makes PriceMinus with amount -1.
            for (int i = 0; i < 2; i++)
            {
                GameObject b = Ui(i == 0 ? "PricePlus" : "PriceMinus", salePanel.transform);
                ClickAdjustPrice cap = b.AddComponent<ClickAdjustPrice>();
                cap.saleUI = saleUI;
                cap.amount = i == 0 ? 1 : -1;
                cap.timerLimit = 0.1f;
            }
            cd.saleUI = saleUI;

            // Hot keys; ignored while the price field has focus.
            KeyCode[] hotKeys = { KeyCode.I, KeyCode.Q, KeyCode.C, KeyCode.O };
            int[] hotWindows = { 0, 1, 2, 7 };
            for (int i = 0; i < hotKeys.Length; i++)
            {
                OpenWindowButton owb = Obj("HotKey" + hotKeys[i], managers).AddComponent<OpenWindowButton>();
                owb.wc = wc;
                owb.id = hotWindows[i];
                owb.key = hotKeys[i];
                owb.saleField = saleUI.priceInput;
            }

            // Gold and shop level.
            gs.nc = nc;
            gs.im = im;
            gs.am = am;
            gs.cc = cave;
            gs.tc = tc;
            // Play starts with 50 gold and a goal of 5000.
            gs.gold = 50;
            gs.goldImage = Art("Gold");
            // 31 thresholds: 20, 50, 80 and so on, up to 920 at index 30.
            gs.levelsEXP = Fill(31, i => 20 + 30 * i);
            // Entry i counts non-ingredient items with unlock level i + 1. This reads
            // itemMan.items, so it must come after items.json is loaded.
            gs.recipesUnlocked = Fill(30, i => itemMan.items.Count(it => it.unlockLevel == i + 1 && !it.ingredient));
            gs.goldGoal = 5000;

            // Pop-ups.
            GameObject damage = Ui("DamagePopup", prefabs);
            FloatingDamage fd = damage.AddComponent<FloatingDamage>();
            fd.text = Label("DamageText", damage.transform).gameObject;
            fd.acMove = AnimationCurve.Linear(0, 0, 1, 1);
            fd.acAlpha = AnimationCurve.Linear(0, 0, 1, 1);
            // Each copy is made after the previous template is configured, so the sale popup also
            // inherits hasImage and the loot image.
            GameObject loot = Instantiate(damage, "LootPopup");
            loot.GetComponent<FloatingDamage>().hasImage = true;
            loot.GetComponent<FloatingDamage>().image = Img("LootImage", loot.transform).gameObject;
            GameObject sale = Instantiate(loot, "SalePopup");
            sale.GetComponent<FloatingDamage>().sale = true;
            sale.GetComponent<FloatingDamage>().mood = Img("SaleMood", sale.transform).gameObject;
            sale.GetComponent<FloatingDamage>().coins = Img("SaleCoins", sale.transform, Art("Coins")).gameObject;
            nc.damagePrefab = damage;
            nc.lootPrefab = loot;
            nc.salePrefab = sale;
            nc.saleParent = Ui("SalePopups", canvas, 960, 800).transform;

            // Customers.
            Sprite[] emotes = Fill(7, i => Art("Emote" + (i - 3)));
            nc.mood0 = emotes[3];
            // The customer template sits under the inactive prefabs root. Its emote child starts
            // hidden.
            GameObject customer = Obj("Customer", prefabs);
            AIPath path = customer.AddComponent<AIPath>();
            WalkToRandomNode walk = customer.AddComponent<WalkToRandomNode>();
            walk.aiPath = path;
            walk.npcGO = Sprite("CustomerGFX", customer.transform, 0, 0).gameObject;
            walk.npcGO.AddComponent<NPCGFX>().aiPath = path;
            GameObject emote = Obj("Emote", customer.transform, 0, 1);
            emote.SetActive(false);
            walk.ed = emote.AddComponent<EmoteDisplay>();
            walk.ed.emote = emote.AddComponent<SpriteRenderer>();
            walk.ed.emoteImages = emotes;
            walk.ed.timeBeforeDisable = 2;
            // The spawner sits at 8, -3.5 in the shop. Customers go to the two sell nodes and the
            // two tables.
            NPCSpawner spawner = Obj("NPCSpawner", shop, 8, -3.5f).AddComponent<NPCSpawner>();
            spawner.sc = sales;
            spawner.gs = gs;
            spawner.npcPrefabs = new[] { customer };
            spawner.sellNodes = sellNodes;
            spawner.stations = tables.Select(t => t.transform).ToArray();
            spawner.npcColors = new[] { Color.white, Color.yellow, Color.green };
            spawner.randtime = 1;

            sales.im = im;
            sales.itemMan = itemMan;
            sales.gs = gs;
            sales.sc = sc;
            sales.nc = nc;
            sales.am = am;
            sales.saleRanges = new[] { 0f, 0.8f, 1f, 1.2f, 1.5f, 2f, 3f };
            sales.colorMulti = new[] { 1f, 1.5f, 2f, 3f, 4f };
            sales.purchaseChances = new[] { 1f, 0.9f, 0.75f, 0.5f, 0.3f, 0.1f, 0.02f };
            // No emote bubbles are assigned.
            sales.emoteBubbles = new EmoteDisplay[0];

            // Crafting stations.
            craftC.itemMan = itemMan;
            craftC.im = im;
            craftC.gs = gs;
            craftC.craftingTimers = new double[2];
            // Each station slot starts at -1 in both arrays and has two entries.
            craftC.currentlyCraftingIds = new[] { -1, -1 };
            craftC.craftedItems = new[] { -1, -1 };
            craftC.craftingCounts = new int[2];
            craftC.tempItems = new Item[6];
            craftC.stationLevels = new int[2];
            craftC.csc = csc;
            craftC.deadStations = dead;
            craftC.aliveStations = alive;
            // Station 0 starts unlocked at no cost; station 1 costs 40.
            craftC.unlockedStation = new[] { true, false };
            craftC.unlockCosts = new[] { 0, 40 };
            // Unlock and crafting buttons are placed over the live stations on screen, and
            // equipment buttons over the smiths.
            craftC.unlockButtons = Fill(2, i => Over(Btn("Unlock" + i, canvas, () => craftC.UnlockStation(i), "unlock"), alive[i].transform).gameObject);
            craftC.costLabels = Fill(2, i => Label("UnlockCost" + i, craftC.unlockButtons[i].transform));
            craftC.craftingButtons = Fill(2, i => Over(Btn("OpenCraft" + i, canvas, () => wc.OpenWindow(3 + i, false, false)), alive[i].transform).gameObject);
            craftC.equipmentButtons = Fill(2, i => Over(Btn("OpenEquip" + i, canvas, () => wc.OpenWindow(5 + i, false, false)), smiths[i]).gameObject);
            // Station 0 lists recipes 10, 12 and 13; station 1 lists 11, 14 and 15.
            int[][] recipes = { new[] { 10, 12, 13 }, new[] { 11, 14, 15 } };
            List<UIFollowObject> follows = new List<UIFollowObject>();
            for (int s = 0; s < 2; s++)
            {
                BuildStation(s, windows[3 + s], recipes[s], alive[s].transform, follows);
                ClickStation click = Obj("ClickStation" + s, managers).AddComponent<ClickStation>();
                click.wc = wc;
                click.craftingId = 3 + s;
                click.equipmentId = 5 + s;
                click.clickTarget = smiths[s];
                click.workstation = alive[s].transform;
                click.gameCamera = cam;
                // The camera targets are x -4 and 4, matching the stations. The equipment view is
                // 2 units higher.
                click.camPos = new Vector3(-4 + 8 * s, 0, -10);
                click.camPosEquip = new Vector3(-4 + 8 * s, 2, -10);
                click.cd = cd;
            }
            // Collects the HUD followers added by BuildStation for both stations.
            cd.uiFolows = follows.ToArray();

            // Quests.
            qc.gs = gs;
            qc.im = im;
            qc.itemMan = itemMan;
            qc.tc = tc;
            qc.sa = sa;
            // 110 entries each.
            qc.questActive = new int[110];
            qc.currentProgress = new int[110];
            GameObject questFull = Ui("QuestFull", windows[1].transform);
            GameObject questMini = Ui("QuestMini", windows[1].transform, 0, 0, false);
            // Minimize hides the full list and shows the mini view; Maximize does the reverse.
            Swap("MinimizeQuests", questMini, questFull);
            Swap("MaximizeQuests", questFull, questMini);
            qc.displayParent = Ui("QuestList", questFull.transform).transform;
            GameObject reward = Ui("RewardItem", prefabs);
            reward.AddComponent<RewardItem>().itemImage = Img("RewardImage", reward.transform);
            // One display per loaded quest, with object names built from its id.
            foreach (Quest q in qc.quests)
            {
                GameObject d = Ui("Quest" + q.id, qc.displayParent);
                QuestDisplay qd = d.AddComponent<QuestDisplay>();
                qd.qc = qc;
                qd.id = q.id;
                qd.nameLabel = Loc("Quest" + q.id + "Name", d.transform);
                qd.objectiveLabel = Loc("Quest" + q.id + "Goal", d.transform);
                qd.progressLabel = Label("Quest" + q.id + "Progress", d.transform);
                qd.goldLabel = Label("Quest" + q.id + "Gold", d.transform);
                qd.xpLabel = Label("Quest" + q.id + "XP", d.transform);
                qd.claimButtonGO = Btn("Claim" + q.id, d.transform, qd.ClaimClicked, "claim", false).gameObject;
                qd.rewardParent = Ui("Quest" + q.id + "Rewards", d.transform).transform;
                qd.itemRewardPrefab = reward;
            }

            // Caves.
            BuildCaves(windows[2]);
            cave.im = im;
            cave.gs = gs;
            cave.nc = nc;
            cave.lm = lm;
            cave.cuc = cuc;
            lm.caveCover = cave;
            lm.cs = cs;
            lm.im = im;
            lm.itemMan = itemMan;
            lm.nc = nc;

            // Saving.
            save.invM = im;
            save.craftC = craftC;
            save.gs = gs;
            save.qc = qc;
            save.cc = cave;
            save.tc = tc;
            save.lt = lt;
        }

        GameObject Instantiate(GameObject original, string name)
        {
            // The copy is made at the origin, then parented under the original's parent with local
            // coordinates kept. Copies of prefabs therefore stay under the inactive root.
            GameObject copy = UnityEngine.Object.Instantiate(original, Vector3.zero, Quaternion.identity);
            copy.name = name;
            copy.transform.SetParent(original.transform.parent, false);
            return copy;
        }

        void BuildStation(int s, GameObject window, int[] recipeIds, Transform station, List<UIFollowObject> follows)
        {
            // Configures csc[s], so s must be 0 or 1.
            CraftingSelectionController c = csc[s];
            Transform w = window.transform;
            c.stationID = s;
            c.gs = gs;
            c.im = im;
            c.itemM = itemMan;
            c.craftC = craftC;
            c.onOffParent = window;
            c.tooltipGO = Ui("CraftTooltip" + s, w, 0, 0, false);
            Transform tt = c.tooltipGO.transform;
            c.itemName = Loc("CraftName" + s, tt);
            c.imageTT = Img("CraftImageTT" + s, tt);
            c.str = Label("CraftStr" + s, tt);
            c.dex = Label("CraftDex" + s, tt);
            c.charisma = Label("CraftCha" + s, tt);
            c.wis = Label("CraftWis" + s, tt);
            c.end = Label("CraftEnd" + s, tt);
            c.luck = Label("CraftLuck" + s, tt);
            c.specialGO = Ui("Special" + s, tt);
            c.special = Label("SpecialText" + s, c.specialGO.transform);
            c.tempItems = new Item[6];
            c.itemReqGOs = Fill(6, k => Ui("Req" + s + "_" + k, tt));
            c.itemReqImages = Fill(6, k => Img("ReqImage" + s + "_" + k, c.itemReqGOs[k].transform));
            c.itemReqAmts = Fill(6, k => Label("ReqAmount" + s + "_" + k, c.itemReqGOs[k].transform));
            c.timeToCraftLabel = Label("CraftTime" + s, tt);
            c.goldCostLabel = Label("CraftCost" + s, tt);
            c.blankImage = Art("Blank");
            c.progressBar = Img("Progress" + s, w);
            c.percentCompleteLabel = Label("Percent" + s, w);
            c.timeLeftLabel = Label("TimeLeft" + s, w);
            c.craftingItemImage = Img("CraftImage" + s, w);
            c.claim1 = Btn("Collect" + s, w, c.Collect, "collect", false).gameObject;
            CraftItemButton cib = c.gameObject.AddComponent<CraftItemButton>();
            cib.csc = c;
            c.craftButton = Btn("Craft" + s, w, cib.CraftClicked, "craft", false).gameObject;
            c.craftingLabelGO = Ui("CraftingLabel" + s, w, 0, 0, false);
            c.craftHUD = Ui("CraftHUD" + s, canvas, 0, 0, false);
            Transform hud = c.craftHUD.transform;
            // Follows the station through cam at 80 units above, and is registered in follows for
            // the camera drag.
            UIFollowObject follow = c.craftHUD.AddComponent<UIFollowObject>();
            follow.target = station;
            follow.cam = cam;
            follow.offset = new Vector3(0, 80, 0);
            follows.Add(follow);
            c.progressBarHUD = Img("ProgressHUD" + s, hud);
            c.percentCompleteLabelHUD = Label("PercentHUD" + s, hud);
            c.craftingItemImage2 = Img("CraftImageHUD" + s, hud);
            c.claim2 = Ui("ClaimHUD" + s, hud, 0, 0, false);
            c.craftingLabelGO2 = Ui("CraftingLabelHUD" + s, hud, 0, 0, false);
            c.statOrder = new[] { 1, 1, 1, 1, 1, 1 };
            c.itemBonuses = new float[6];
            c.upgradeCosts = new[] { 20, 50, 100, 200, 400 };
            c.upgradeCostLabel = Label("UpgradeCost" + s, w);
            c.levelLabel = Label("StationLevel" + s, w);
            Btn("Upgrade" + s, w, c.UpgradeLevel, "upgrade");
            c.upgradeQuestionMarks = Fill(5, k => Ui("UpgradeMark" + s + "_" + k, w));
            c.upgradePopOuts = Fill(5, k => Ui("UpgradePop" + s + "_" + k, w, 0, 0, false));
            c.upgradesOwned = Fill(5, k => Ui("UpgradeOwned" + s + "_" + k, w, 0, 0, false));
            for (int k = 0; k < 5; k++)
            {
                // k is shared by every pass of the for loop. Copying it gives each button its own
                // index, so PopOut2 calls PopOut(2).
                int p = k;
                Btn("PopOut" + s + "_" + k, w, () => c.PopOut(p));
            }
            Transform list = Ui("Recipes" + s, w).transform;
            foreach (int id in recipeIds)
            {
                // Each recipe row is clickable and starts showing the locked state.
                GameObject r = Ui("Recipe" + id, list);
                CraftingRecipeDisplay crd = r.AddComponent<CraftingRecipeDisplay>();
                crd.id = id;
                crd.csc = c;
                crd.itemManager = itemMan;
                crd.recipeIconImage = Img("Recipe" + id + "Icon", r.transform);
                crd.nameLabel = Loc("Recipe" + id + "Name", r.transform);
                crd.descriptionLabel = Loc("Recipe" + id + "Desc", r.transform);
                crd.unlockLevelLabel = Loc("Recipe" + id + "Level", r.transform);
                crd.itemTypeLabel = Loc("Recipe" + id + "Type", r.transform);
                crd.lockedGO = Ui("Recipe" + id + "Locked", r.transform);
                crd.unlockedGO = Ui("Recipe" + id + "Unlocked", r.transform, 0, 0, false);
                crd.selectionGO = Ui("Recipe" + id + "Selected", r.transform, 0, 0, false);
                crd.tempItems = new Item[6];
                r.AddComponent<Button>().onClick.AddListener(crd.Select);
            }
        }

        GameObject Unit(string name, int nodeType, int[] loot, float dropChance, int gold, int order, int health)
        {
            GameObject g = Obj(name, prefabs);
            EnemyUnit u = g.AddComponent<EnemyUnit>();
            u.nodeType = nodeType;
            u.lootlist = loot;
            u.lootDropChance = dropChance;
            u.goldDropAmt = gold;
            u.unlockOrder = order;
            u.maxHealth = health;
            // Only monsters (node type 0) deal damage, at 1; every other kind deals 0.
            u.damage = nodeType == 0 ? 1 : 0;
            Obj(name + "Sprite", g.transform).AddComponent<SpriteRenderer>().sprite = Art(name);
            // Child 0 is the sprite object created just above, so the Animator sits on the sprite,
            // not the unit root.
            g.transform.GetChild(0).gameObject.AddComponent<Animator>();
            return g;
        }

        void BuildCaves(GameObject window)
        {
            Transform w = window.transform;
            cave.selectionWindow = Ui("CaveSelect", w);
            cave.miningWindow = Ui("CaveMine", w, 0, 0, false);
            Transform sel = cave.selectionWindow.transform;
            Transform mine = cave.miningWindow.transform;
            cave.caveLocks = new[] { 0, 2 };
            cave.caveLockColors = new[] { Color.gray, Color.white };
            cave.caveSelects = new CaveSelection[2];
            cave.caveImages = new SpriteRenderer[2];
            cave.caveLockGOs = new GameObject[2];
            cave.caveNameGOs = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                GameObject entry = Ui("Cave" + i, sel, 0, 200 - 200 * i);
                // Inside this loop, the local cs shadows the CharStats field. Being declared per
                // pass, each lambda keeps its own CaveSelection. Outside the loop, cs means the
                // field again.
                CaveSelection cs = entry.AddComponent<CaveSelection>();
                cs.caveID = i;
                cs.cc = cave;
                // Cave 0 gets lock numbers 0, 2, 4; cave 1 gets 2, 4, 6.
                cs.lockNums = i == 0 ? new[] { 0, 2, 4 } : new[] { 2, 4, 6 };
                cs.selectionBox = Ui("Cave" + i + "Box", entry.transform, 0, 0, false);
                cs.arrows = new[] { Btn("Cave" + i + "TierDown", entry.transform, () => cs.ChangeTier(-1)).gameObject, Btn("Cave" + i + "TierUp", entry.transform, () => cs.ChangeTier(1)).gameObject };
                cs.tierLabel = Loc("Cave" + i + "Tier", entry.transform);
                cs.levelLabel = Loc("Cave" + i + "Level", entry.transform);
                entry.AddComponent<Button>().onClick.AddListener(cs.ClickSelect);
                cave.caveImages[i] = Sprite("Cave" + i + "Image", entry.transform, 0, 0);
                cave.caveLockGOs[i] = Ui("Cave" + i + "Lock", entry.transform);
                cave.caveNameGOs[i] = Ui("Cave" + i + "Name", entry.transform, 0, 0, false);
                Btn("GoMining" + i, cave.caveNameGOs[i].transform, cs.GoMining, "go_mining");
                cave.caveSelects[i] = cs;
            }
            cave.caveTierLocks = new[] { 0, 2, 4 };
            cave.victoryCounts = new int[15];
            // 15 amounts: 20, 30, and so on up to 160.
            cave.victoryGold = Fill(15, i => 20 + 10 * i);
            cave.caveNameLabel = Loc("CaveName", mine);
            cave.caveTileMap = Ui("CaveTiles", mine).AddComponent<Tilemap>();
            cave.tileBases = Fill(6, i =>
            {
                Tile t = ScriptableObject.CreateInstance<Tile>();
                t.name = "CaveTile" + i;
                t.sprite = Art(t.name);
                return (TileBase)t;
            });
            GameObject slider = Ui("CaveSlider", mine);
            cave.anim = slider.AddComponent<Animator>();
            cave.bgParent = Ui("Backgrounds", slider.transform).transform;
            cave.caParent = Ui("CaveArt", slider.transform).transform;
            cuc.unitParent = Ui("Units", slider.transform).transform;
            Transform dust = Ui("Dust", slider.transform).transform;
            ParticleSystem[] dusts = Fill(3, i => Ui("Dust" + i, dust).AddComponent<ParticleSystem>());
            // All five dust fields share one array of the same three systems.
            cave.dustParticles0 = cave.dustParticles1 = cave.dustParticles2 = cave.dustParticles3 = cave.dustParticles4 = dusts;
            cave.miniCaveChance = 0.35f;
            cave.minMaxMinorCaveSize = new Vector2Int(2, 4);
            cave.backgroundCavePrefabs = new[] { Sprite("BgEarth", prefabs, 0, 0).gameObject, Sprite("BgWater", prefabs, 0, 0).gameObject };
            cave.backgroundList = new GameObject[0];
            cave.bgXDelta = 10;
            cave.caveArtPrefabList = new[] { Sprite("Stalagmite", prefabs, 0, 0).gameObject };
            cave.caveArtPrefabListEarth = new[] { Sprite("Roots", prefabs, 0, 0).gameObject };
            cave.caveArtPrefabListWater = new[] { Sprite("Shells", prefabs, 0, 0).gameObject };
            // The chained assignment makes all four lists the same array as the earth list.
            cave.caveArtPrefabListCrystal = cave.caveArtPrefabListNature = cave.caveArtPrefabListFire = cave.caveArtPrefabListEarth;
            cave.caveArtList = new GameObject[0];
            cave.caXDelta = 1;
            cave.blankTileChance = 0.5f;
            cave.endFlag = Sprite("EndFlag", prefabs, 0, 0).gameObject;
            cave.maxCaveLength = 25;
            // Tier types alternate 0, 1, 0, 1. Tier numbers are min(2, i / 4): 0 for i 0–3, 1 for
            // 4–7 and 2 from 8 on.
            cave.levelUpTierTypes = Fill(20, i => i % 2);
            cave.levelUpTierNums = Fill(20, i => Math.Min(2, i / 4));
            cave.victoryScreen = Ui("VictoryScreen", mine, 0, 0, false);
            Btn("BackFromVictory", cave.victoryScreen.transform, cave.OpenSelectionWindow);
            cave.defeatScreen = Ui("DefeatScreen", mine, 0, 0, false);
            Btn("BackFromDefeat", cave.defeatScreen.transform, cave.OpenSelectionWindow);
            nc.damageParent = Ui("UnitDamage", mine).transform;
            nc.damageParent2 = Ui("MinerDamage", mine).transform;
            nc.lootParent = Ui("LootPopups", mine).transform;

            GameObject minerGO = Ui("Miner", mine);
            miner = minerGO.AddComponent<MinerController>();
            miner.cc = cave;
            miner.cuc = cuc;
            miner.cs = cs;
            miner.nc = nc;
            miner.anim = minerGO.AddComponent<Animator>();
            cave.mc = miner;

            // Cave units: 0 monster, 1 mine, 2 tree, 3 food, 4 chest, 5 gold node.
            cuc.lm = lm;
            cuc.gs = gs;
            cuc.monsterChance = 0.4f;
            cuc.treeMineChance = 0.5f;
            cuc.treeChance = 0.5f;
            cuc.foodChance = 0.3f;
            cuc.chestChance = 0.2f;
            int[] earthLoot = { 1, 0, 0, 4 };
            int[] waterLoot = { 1, 0, 2, 3 };
            cuc.earth1 = new[] { Unit("Slime", 0, earthLoot, 0.5f, 2, 0, 1) };
            cuc.earth2 = new[] { Unit("Golem", 0, earthLoot, 0.5f, 4, 2, 1) };
            cuc.earth3 = new[] { Unit("Troll", 0, earthLoot, 0.5f, 6, 5, 1) };
            cuc.water1 = new[] { Unit("Crab", 0, waterLoot, 0.5f, 3, 1, 1) };
            cuc.water2 = new[] { Unit("Eel", 0, waterLoot, 0.5f, 5, 4, 1) };
            cuc.water3 = new[] { Unit("Kraken", 0, waterLoot, 0.5f, 8, 8, 1) };
            GameObject tree = Unit("Tree", 2, new[] { 1, 1, 1 }, 1f, 0, 0, 2);
            GameObject rock = Unit("Rock", 1, new[] { 0, 3, 2, 0 }, 1f, 0, 0, 2);
            // Every biome shares one array holding the same tree template three times. Mines share
            // the rock the same way.
            cuc.earthTree = cuc.waterTree = cuc.crystalTree = cuc.natureTree = cuc.fireTree = new[] { tree, tree, tree };
            cuc.earthMine = cuc.waterMine = cuc.crystalMine = cuc.natureMine = cuc.fireMine = new[] { rock, rock, rock };
            cuc.foods = new[] { Unit("Mushroom", 3, new[] { 4 }, 0f, 0, 0, 1) };
            cuc.chest = Unit("Chest", 4, new[] { 20 }, 1f, 0, 0, 1);
            cuc.goldNode = Unit("GoldNode", 5, new[] { 0 }, 0f, 1, 0, 1);
            // 21 amounts from 2 to 22.
            cuc.goldAmts = Fill(21, i => 2 + i);
            cuc.foodHeal = Fill(15, i => 3 + i);
            // Monster health is 1 at index 0, then 10 * i (10, 20 … 140). Damage is 1, then 4 * i
            // (4 … 56).
            cuc.mobHealth = Fill(15, i => i == 0 ? 1 : 10 * i);
            cuc.mobDamage = Fill(15, i => i == 0 ? 1 : 4 * i);
            // Trees and mines have 2 + i health and deal 0 damage at every index.
            cuc.treemineHealth = Fill(15, i => 2 + i);
            cuc.treemineDamage = new int[15];
        }
    }
}
