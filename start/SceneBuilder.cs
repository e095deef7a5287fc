// Builds the game's scene in code: the objects, components, field values and prefabs a Unity scene
// would hold, with blank placeholder art and placeholder clips. The start and the tests use it.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates every object and component of the game's scene in code, then sets the fields that link
/// them. Build is the only public method: it resets the engine, builds the prefab objects (stroke
/// minigame, animal bases and variations, popups) between BeginPrefab and EndPrefab, then builds
/// the live scene between BeginLoad and EndLoad. Small static helpers each create a named object,
/// position it under a parent and add one configured component, and the larger builders for world,
/// UI, quests, sound and device are composed from them. Many button callbacks find their receiver
/// by the unique name of a scene object, so those strings must match the names given to objects
/// here.
/// </summary>
public static class SceneBuilder
{
	/// <summary>
	/// Z order given to every item icon; each item's label is drawn one step above it, at 21.
	/// </summary>
	const int ItemZ = 20;
	/// <summary>
	/// Base z order of every popup. Popup parts are layered upward from here: background at 101,
	/// buttons at 110, the delete confirmation at 120 to 122. The in-game menu button at 150 sits
	/// above all of them.
	/// </summary>
	const int PopupZ = 100;

	// ------------------------------------------------------------------ helpers

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		// Parents first and then sets localPosition, so x, y and z are offsets from the parent, or
		// world coordinates when there is no parent. View and BuildItem overwrite
		// transform.position afterwards when they need a world position whatever the parent is.
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Each call makes a new texture named after its size, so no two objects share one. For
	/// example, Tex(400, 150) is named placeholder_400x150.
	/// </summary>
	static Texture2D Tex(int w, int h) { return new Texture2D(w, h) { name = "placeholder_" + w + "x" + h }; }

	static AudioClip Clip(string name, float length = 1f) { return new AudioClip(name, length); }

	static AnimationClip Anim(string name, float length) { return new AnimationClip(name, length); }

	static UIElement UI(string name, GameObject parent, float x, float y, int z)
	{
		// Every UI helper starts here. The element's screen position and z order live on
		// UIElement, and Image, Text and Button add their own component to this same object.
		UIElement e = Obj(name, parent).AddComponent<UIElement>();
		e.position = new Vector2(x, y);
		e.zIndex = z;
		return e;
	}

	static GUITexture Image(string name, GameObject parent, float x, float y, int w, int h, int z)
	{
		GUITexture g = UI(name, parent, x, y, z).gameObject.AddComponent<GUITexture>();
		g.texture = Tex(w, h);
		return g;
	}

	static UITextField Text(string name, GameObject parent, float x, float y, int w, int h, int z, string locaId)
	{
		UITextField t = UI(name, parent, x, y, z).gameObject.AddComponent<UITextField>();
		// A null locaId is stored as an empty string, so startupLocaId is never null. Callers pass
		// null for texts that get no startup loca id.
		t.desiredFontSize = 24;
		t.fontColor = Color.white;
		t.align = TextAnchor.MiddleCenter;
		t.dimension = new Vector2(w, h);
		t.startupLocaId = locaId ?? "";
		return t;
	}

	/// <summary>A target is an object (GameObject) or the unique name of one (string).</summary>
	static EventListener Listener(GameObject go, object target, string callback)
	{
		// Every listener reacts to ButtonClick. The two as-casts split the target: a GameObject
		// fills target and leaves the name empty; a string fills the name and leaves target null;
		// null leaves target null and the name empty.
		EventListener l = go.AddComponent<EventListener>();
		l.eventType = CustomEvent.ButtonClick;
		l.target = target as GameObject;
		l.targetByUniqueName = target as string ?? "";
		l.callback = callback;
		return l;
	}

	static UIButton Button(string name, GameObject parent, float x, float y, int w, int h, int z, string labelLoca, object target, string callback)
	{
		// The idle, pressed and disabled textures all take the button's size. A non-null labelLoca
		// adds a child Label text of the same size at the button's origin, one z step above it,
		// and an empty string still adds that label. A null callback adds no listener.
		UIElement e = UI(name, parent, x, y, z);
		UIButton b = e.gameObject.AddComponent<UIButton>();
		b.textureIdle = Tex(w, h);
		b.texturePressed = Tex(w, h);
		b.textureDisabled = Tex(w, h);
		if (labelLoca != null)
			Text("Label", e.gameObject, 0, 0, w, h, z + 1, labelLoca);
		if (callback != null)
			Listener(e.gameObject, target, callback);
		return b;
	}

	static BoxCollider Collider(GameObject go, float sx, float sy, float sz)
	{
		BoxCollider c = go.AddComponent<BoxCollider>();
		c.size = new Vector3(sx, sy, sz);
		return c;
	}

	/// <summary>
	/// When no allowed types are passed, the params array is empty rather than null, as for the
	/// ground and the Custom zones.
	/// </summary>
	static DropZone Zone(GameObject go, DropZoneType type, params AnimalTargetType[] allowed)
	{
		DropZone d = go.AddComponent<DropZone>();
		d.dropZoneType = type;
		d.allowedTypes = allowed;
		return d;
	}

	/// <summary>A view the camera flies to, high above the ground at (x, z).</summary>
	static Camera View(GameObject parent, string name, float x, float z)
	{
		GameObject go = Obj(name, parent);
		// Sets the world position after Obj has set a zero local position, so the camera sits at
		// height 20 over (x, z) wherever its parent is. It starts disabled.
		go.transform.position = new Vector3(x, 20, z);
		Camera c = go.AddComponent<Camera>();
		c.enabled = false;
		return c;
	}

	static CameraTarget ZoomTarget(GameObject go, float x, float z, GameObject overview)
	{
		// Makes go a camera destination. It gets its own disabled view at (x, 20, z) named after
		// go, a click behaviour that zooms to it, and an upward swipe that zooms to the given
		// overview object.
		CameraTarget t = go.AddComponent<CameraTarget>();
		t.targetCamera = View(go, go.name + "View", x, z);
		go.AddComponent<ClickBehaviorZoomTo>();
		SwipeBehaviorZoomTo swipe = go.AddComponent<SwipeBehaviorZoomTo>();
		swipe.direction = FingerGestures.SwipeDirection.Up;
		swipe.target = overview;
		return t;
	}

	/// <summary>
	/// Gives the mesh only a name and unit bounds around the origin; no vertices are assigned here.
	/// </summary>
	static Mesh Cube(string name) { return new Mesh { name = name, bounds = new Bounds(Vector3.zero, new Vector3(1, 1, 1)) }; }

	static Properties Props(AnimalType type, int weight, int furcare, int activity, int attitude, int health)
	{
		// The argument order is type, weight, furcare, activity, attitude, health, and every Props
		// call in this class relies on it. For example, Props(AnimalType.Cat, 2, 0, 0, 0, 1) gives
		// cat food weight 2 and health 1.
		return new Properties { animalType = type, weight = weight, furcare = furcare, activity = activity, attitude = attitude, health = health };
	}

	// ------------------------------------------------------------------ scene

	/// <summary>Resets the engine and builds the whole scene; the first frame has not run yet.</summary>
	public static void Build()
	{
		// Clear runs before any Register call, including the popup registrations made inside
		// BuildPopupPrefabs below. The two logo keys end in en and de, the two supported locales
		// set in BuildManagers, in the form of the logo's title_* pattern.
		Engine.Reset();
		Resources.Clear();
		Resources.Register("logo/title_en", Tex(400, 150));
		Resources.Register("logo/title_de", Tex(400, 150));

		// The prefabs are built first, in their own bracket, because scene objects created after
		// BeginLoad take references to them. The stroke game prefab goes to MinigameManager and
		// the variations go to the factory.
		Engine.BeginPrefab();
		StrokeMinigame strokePrefab = BuildStrokeGamePrefab();
		AnimalVariation[] variations = BuildAnimalPrefabs();
		BuildPopupPrefabs();
		Engine.EndPrefab();

		Engine.BeginLoad();

		GameObject gameObj = Obj("Game");
		Game game = gameObj.AddComponent<Game>();
		AnimalFactory factory = gameObj.AddComponent<AnimalFactory>();
		gameObj.AddComponent<MinigameManager>().strokeGamePrefab = strokePrefab;
		Obj("FingerGestures").AddComponent<FingerGestures>();
		Obj("ClickRayCast").AddComponent<ClickRayCast>();
		BuildManagers();

		// Overview is a camera destination at height 20 with no camera of its own. It is the
		// CameraControl's overview target and the swipe-up destination of every box and shelf
		// built in BuildWorld.
		GameObject overview = Obj("Overview", null, 0, 20, 0);
		CameraTarget overviewTarget = overview.AddComponent<CameraTarget>();
		GameObject camObj = Obj("MainCamera");
		camObj.tag = "MainCamera";
		camObj.AddComponent<Camera>();
		camObj.AddComponent<CameraControl>().overviewTarget = overviewTarget;
		camObj.AddComponent<CameraMove>();
		// The menu camera is a fixed view at (0, 20, 30); its FixedCamera is handed to
		// MenuController below.
		GameObject menuCam = Obj("MenuCamera", null, 0, 20, 30);
		menuCam.AddComponent<CameraTarget>();
		FixedCamera fixedCamera = menuCam.AddComponent<FixedCamera>();

		BuildWorld(factory, overview);

		GameObject ui = Obj("UI");
		GameObject uiMenu = Obj("UIMenu", ui);
		uiMenu.AddComponent<UITexture>().texture = Tex(1024, 768);
		GUITexture logo = Image("Logo", uiMenu, 312, 560, 400, 150, 1);
		logo.gameObject.AddComponent<UILocalizedTexture>().resourceNameLocaleAsStar = "title_*";
		logo.gameObject.AddComponent<StayInactive>();
		GameObject uiIngame = Obj("UIIngame", ui);
		GameObject endDayButton;
		// BuildIngameUi returns the inventory and passes the end-day button back through the out
		// parameter. The inventory is wired into MenuController and the button into DayCycle
		// below.
		GameObject inventory = BuildIngameUi(uiIngame, out endDayButton);
		GameObject uiPopups = Obj("UIPopups", ui);
		BuildCheats();

		MenuController menu = Obj("MenuController").AddComponent<MenuController>();
		menu.menuCamera = fixedCamera;
		menu.uiMenu = uiMenu;
		menu.uiIngame = uiIngame;
		menu.uiPopups = uiPopups;
		menu.inventory = inventory;
		menu.music = Clip("menu_music", 60);

		DayCycle dayCycle = Obj("DayCycle").AddComponent<DayCycle>();
		dayCycle.endDayTrigger = endDayButton;
		dayCycle.dayLengthSeconds = 120;
		// The only bonus entry sets additionalDayLengthSeconds to 30 for dogs, beside the
		// 120-second base day length.
		dayCycle.bonusTimes = new[] { new BonusTime { animalType = AnimalType.Dog, additionalDayLengthSeconds = 30 } };
		dayCycle.npcVisitSeconds = 60;

		GameObject questObj = Obj("QuestHandler");
		QuestHandler quests = questObj.AddComponent<QuestHandler>();
		BuildQuests(questObj);
		// The quest object is switched off only after BuildQuests has added every quest under it,
		// so all quest components are attached while it is still active.
		questObj.active = false;

		NpcManager npcs = Obj("NpcManager").AddComponent<NpcManager>();
		// NPC ids run from 1 to 3. Quest 3's ActionSetSpecialNpc uses id 1, which is the first
		// entry, the eight-year-old cat.
		npcs.npcs = new[]
		{
			new Npc { id = 1, age = 8, animalType = AnimalType.Cat },
			new Npc { id = 2, age = 35, animalType = AnimalType.Dog },
			new Npc { id = 3, age = 60, animalType = AnimalType.Cat },
		};

		factory.animalPrefabs = variations;
		// Both animal types have boxes and variations, but only Cat is listed as an allowed
		// standard type.
		factory.animalTypes = new[] { AnimalType.Cat, AnimalType.Dog };
		factory.allowedStandardTypes = new[] { AnimalType.Cat };

		// Game's references are set last, once every component they point to exists.
		game.menuController = menu;
		game.animalFactory = factory;
		game.dayCycle = dayCycle;
		game.questHandler = quests;

		BuildSound();
		HUDFPS fps = Obj("HUDFPS").AddComponent<HUDFPS>();
		fps.gameObject.AddComponent<GUIText>();
		BuildDevice();

		Engine.EndLoad();
	}

	static void BuildManagers()
	{
		Obj("FocusManager").AddComponent<FocusManager>();
		Obj("UIScaleManager").AddComponent<UIScaleManager>();

		FontManager fonts = Obj("FontManager").AddComponent<FontManager>();
		fonts.fonts = new[]
		{
			new FontInstance { name = "Default", fontName = FontName.Default, font = new Font("Default_24"), size = 24, locales = new[] { "en", "de" } },
		};

		LocaManager loca = Obj("LocaManager").AddComponent<LocaManager>();
		loca.locale = "en";
		loca.supportedLocales = new[] { "en", "de" };
		// Requests for at and ch are answered with de, one of the two supported locales.
		loca.mappings = new[]
		{
			new LocaManager.LocaMapping { requestedLoca = "at", usedLoca = "de" },
			new LocaManager.LocaMapping { requestedLoca = "ch", usedLoca = "de" },
		};

		SoundPlayer sounds = Obj("SoundPlayer").AddComponent<SoundPlayer>();
		// Walks the ESound values from 0 up to, but not including, COUNT, so the enum must be
		// contiguous from 0. Feed, Water and Clean get two clips each under the same sound name;
		// for example, Feed gives feed_1 and feed_2. Every other value gets a single clip named
		// after it in lower case.
		for (SoundPlayer.ESound e = 0; e < SoundPlayer.ESound.COUNT; e++)
		{
			int variants = (e == SoundPlayer.ESound.Feed || e == SoundPlayer.ESound.Water || e == SoundPlayer.ESound.Clean) ? 2 : 1;
			for (int i = 1; i <= variants; i++)
				sounds.sounds.Add(new SoundPlayer.Sound { name = e, clip = Clip(e.ToString().ToLower() + (variants > 1 ? "_" + i : "")), volume = 1 });
		}

		GameObject storeObj = Obj("ItemStore");
		ItemStore store = storeObj.AddComponent<ItemStore>();
		store.ENCRYPTION = true;
		// Each row holds the store SKU, the loca id that also names the product object, and a
		// consumable flag written as text. Only the third row's flag equals "true", so only that
		// product is consumable.
		string[][] products =
		{
			new[] { "petworld.dogs", "PRODUCT_DOGS", "false" },
			new[] { "petworld.foals", "PRODUCT_FOALS", "false" },
			new[] { "petworld.stars", "PRODUCT_STARS", "true" },
		};
		foreach (string[] p in products)
		{
			// The loca id is reused as the object name and as the base of the description and
			// price ids; for example, PRODUCT_DOGS gives PRODUCT_DOGS_DESC and PRODUCT_DOGS_PRICE.
			StoreItemComponent product = Obj(p[1], storeObj).AddComponent<StoreItemComponent>();
			product.amazonSKU = p[0];
			product.NameLocaId = p[1];
			product.DescriptionLocaId = p[1] + "_DESC";
			product.priceLocaId = p[1] + "_PRICE";
			product.Icon = Tex(64, 64);
			product.Consumable = p[2] == "true";
			store.AvailableItems.Add(product.gameObject);
		}
	}

	// ------------------------------------------------------------------ world

	static void BuildWorld(AnimalFactory factory, GameObject overview)
	{
		GameObject world = Obj("World");
		// The ground sits at y -1 under a 40 by 40 collider and is a World drop zone with no
		// allowed types.
		GameObject ground = Obj("Ground", world, 0, -1, 0);
		Collider(ground, 40, 0.5f, 40);
		Zone(ground, DropZoneType.World);

		// The outdoor area lies at x -1.5 and z -1.5. An 8-wide collider centred there spans x
		// -5.5 to 2.5. That covers both boxes' Outdoor targets: box z 2 plus local z -3.5 places
		// them at z -1.5, and they sit at x -3.5 and x 0.5.
		GameObject outdoorObj = Obj("OutdoorArea", world, -1.5f, 0, -1.5f);
		Collider(outdoorObj, 8, 0.2f, 2);
		Zone(outdoorObj, DropZoneType.Custom);
		OutdoorArea outdoor = outdoorObj.AddComponent<OutdoorArea>();
		// The outdoor play spot is approached running and stops within 0.1, twice the 0.05 stop
		// distance of the box targets.
		AnimalTarget play = Obj("PlayTarget", outdoorObj, 0, 0.5f, 0).AddComponent<AnimalTarget>();
		play.type = AnimalTargetType.Play;
		play.runInsteadOfWalk = true;
		play.stopDistance = 0.1f;
		play.animQueueSetIdApproach = "run";
		play.animQueueSetIdLoop = "idle";

		// The bin is a Shelf-type zone that accepts only Dirt. The DirtBucket item is placed at
		// the same x and z, (4.5, -1.5).
		GameObject bin = Obj("Bin", world, 4.5f, 0, -1.5f);
		Collider(bin, 1.2f, 0.6f, 1.2f);
		Zone(bin, DropZoneType.Shelf, AnimalTargetType.Dirt);

		GameObject dynamic = Obj("world_dynamic");
		// One box per animal type, in the same Cat, Dog order as factory.animalTypes.
		factory.boxes = new[]
		{
			BuildBox(dynamic, "BoxCat", AnimalType.Cat, -3.5f, 2f, outdoor, overview),
			BuildBox(dynamic, "BoxDog", AnimalType.Dog, 0.5f, 2f, outdoor, overview),
		};

		GameObject shelves = Obj("ShelfContainer", world);
		// The food shelf is at z 2.8 and the tool shelf at z 0.7. The items on each sit 0.45
		// further along z, at 3.25 and 1.15.
		BuildShelf(shelves, "ShelfFood", 4.7f, 2.8f, overview);
		BuildShelf(shelves, "ShelfTools", 4.7f, 0.7f, overview);
		GameObject items = Obj("Items", shelves);
		// Item ids 1 to 9 are unique. The food row runs from x 3.5 to 5.9 in steps of 0.6, centred
		// on the shelf's x of 4.7; the tool row uses steps of 1.0, also centred on 4.7.
		BuildItem(items, "CatFood", 1, AnimalTargetType.Food, Props(AnimalType.Cat, 2, 0, 0, 0, 1), 3.5f, 3.25f);
		BuildItem(items, "DogFood", 2, AnimalTargetType.Food, Props(AnimalType.Dog, 2, 0, 0, 0, 1), 4.1f, 3.25f);
		BuildItem(items, "Water", 3, AnimalTargetType.Drink, Props(AnimalType.All, 0, 0, 0, 0, 1), 4.7f, 3.25f);
		BuildItem(items, "CatTreat", 4, AnimalTargetType.SpecialFood, Props(AnimalType.Cat, 0, 0, 0, 2, 0), 5.3f, 3.25f);
		BuildItem(items, "DogTreat", 5, AnimalTargetType.SpecialFood, Props(AnimalType.Dog, 0, 0, 0, 2, 0), 5.9f, 3.25f);
		BuildItem(items, "Broom", 6, AnimalTargetType.Clean, Props(AnimalType.All, 0, 1, 0, 0, 1), 3.7f, 1.15f);
		BuildItem(items, "CatBrush", 7, AnimalTargetType.StrokeBrush, Props(AnimalType.Cat, 0, 3, 0, 1, 0), 4.7f, 1.15f);
		BuildItem(items, "Ball", 8, AnimalTargetType.Play, Props(AnimalType.Dog, -1, 0, 3, 1, 0), 5.7f, 1.15f);
		BuildItem(items, "DirtBucket", 9, AnimalTargetType.Dirt, Props(AnimalType.All, 0, 0, 0, 0, 0), 4.5f, -1.5f);

		DecorationManager decorations = Obj("DecorationManager").AddComponent<DecorationManager>();
		decorations.items = new[]
		{
			BuildDecoration(world, "DecoFountain", "DECO_FOUNTAIN", 3, -5f, -4f),
			BuildDecoration(world, "DecoTree", "DECO_TREE", 5, -2.5f, -4f),
			BuildDecoration(world, "DecoBench", "DECO_BENCH", 8, 0f, -4f),
		};

		// Both particle systems start with emission off.
		ParticleSystem hearts = Obj("particle_hearts_totalAnimalCondition", world).AddComponent<ParticleSystem>();
		hearts.enableEmission = false;
		ParticleSystem star = Obj("particle_star_xpGain", world).AddComponent<ParticleSystem>();
		star.enableEmission = false;
		star.startLifetime = 1.5f;

		// A physics ball with drag 2. Its FingerForce target is a separate object directly below
		// it on the ground, at (3, 0, -3.5).
		GameObject ball = Obj("ForceBall", world, 3f, 0.3f, -3.5f);
		Collider(ball, 0.6f, 0.6f, 0.6f);
		ball.AddComponent<Rigidbody>().drag = 2f;
		ball.AddComponent<FingerForce>().forceTarget = Obj("ForceTarget", world, 3f, 0, -3.5f);
		Obj("FingerMarker", world).AddComponent<MoveToFinger>();
	}

	static AnimalBox BuildBox(GameObject parent, string name, AnimalType type, float x, float z, OutdoorArea outdoor, GameObject overview)
	{
		// Each box is a Custom drop zone and a camera destination with two views: the zoom view at
		// (x, 20, z) from ZoomTarget, and a stroke view offset to (x + 0.5, 20, z + 0.3).
		GameObject go = Obj(name, parent, x, 0, z);
		Collider(go, 3, 0.5f, 2.5f);
		Zone(go, DropZoneType.Custom);
		AnimalBox box = go.AddComponent<AnimalBox>();
		box.type = type;
		box.outdoorArea = outdoor;
		box.strokeCamera = View(go, name + "StrokeView", x + 0.5f, z + 0.3f);
		ZoomTarget(go, x, z, overview);
		go.AddComponent<StrokeStartTracker>();
		go.AddComponent<Highlight>();

		// Maps the box's world x to a screen x on a 1024-wide layout around 512. BoxCat at -3.5
		// gives 243.2 and BoxDog at 0.5 gives 550.4. The 120-wide name text starts 60 to the left,
		// so it is centred there, while the empty text keeps one fixed screen position for every
		// box.
		float screenX = x * 76.8f + 512;
		Text("NameText", go, screenX - 60, 640, 120, 30, 5, null).gameObject.AddComponent<NameText>();
		Text("EmptyText", go, 412, 560, 200, 30, 5, "BOX_EMPTY").gameObject.AddComponent<EmptyText>();
		Obj("EmptyHighlight", go);
		box.board = Obj("Board", go, 1.2f, 0, 1f).AddComponent<InspectionBoard>();
		Collider(box.board.gameObject, 0.6f, 1.2f, 0.4f);
		Obj("StartPos", go, 0, 0.5f, -0.8f).AddComponent<StartPos>();

		GameObject doorObj = Obj("Door", go, 0, 0.8f, -1.2f);
		Collider(doorObj, 1, 0.5f, 0.3f);
		doorObj.AddComponent<Animation>();
		Door door = doorObj.AddComponent<Door>();
		door.animOpen = Anim("door_open", 0.5f);
		door.animClose = Anim("door_close", 0.5f);

		GameObject targets = Obj("Targets", go);
		// Each row holds the target type, local x, local z, loop animation set, and whether the
		// target takes drops from the box. The numbers must be float literals and the flag a bool,
		// because the casts below unbox and throw InvalidCastException for any other boxed type.
		object[][] spots =
		{
			new object[] { AnimalTargetType.Pose, 0f, 0f, "idle", false },
			new object[] { AnimalTargetType.Food, -1f, 0.6f, "eat", true },
			new object[] { AnimalTargetType.Drink, -1f, -0.4f, "eat", true },
			new object[] { AnimalTargetType.Sleep, 1f, 0.7f, "sleep", false },
			new object[] { AnimalTargetType.Clean, 0.8f, -0.5f, "idle", true },
			new object[] { AnimalTargetType.Outdoor, 0f, -3.5f, "idle", false },
			new object[] { AnimalTargetType.Door, 0f, -1.4f, "idle", false },
			new object[] { AnimalTargetType.SpecialFood, 0.5f, 0f, "eat", false },
			new object[] { AnimalTargetType.StrokeBrush, 0.5f, 0.3f, "idle", false },
		};
		for (int i = 0; i < spots.Length; i++)
		{
			AnimalTargetType t = (AnimalTargetType)spots[i][0];
			AnimalTarget target = Obj(t.ToString(), targets, (float)spots[i][1], 0.5f, (float)spots[i][2]).AddComponent<AnimalTarget>();
			// Target ids are the row index, 0 to 8, so the same ids repeat in each box.
			target.id = i;
			target.type = t;
			target.stopDistance = 0.05f;
			// Only the Outdoor target is approached running. For example, Outdoor gets run and
			// idle, and Food gets walk and eat. Each of these set ids appears among the
			// AnimationQueue sets of the animal prefab.
			target.runInsteadOfWalk = t == AnimalTargetType.Outdoor;
			target.animQueueSetIdApproach = target.runInsteadOfWalk ? "run" : "walk";
			target.animQueueSetIdLoop = (string)spots[i][3];
			target.receiveDropFromBox = (bool)spots[i][4];
			// Only the Food, Drink and Clean rows take drops. Those targets animate themselves
			// through three fill clips, fill_0 to fill_2.
			if (target.receiveDropFromBox)
			{
				target.animObject = target.gameObject;
				target.anims = new[] { Anim("fill_0", 0.5f), Anim("fill_1", 0.5f), Anim("fill_2", 0.5f) };
			}
		}
		return box;
	}

	static void BuildShelf(GameObject parent, string name, float x, float z, GameObject overview)
	{
		GameObject go = Obj(name, parent, x, 0, z);
		Collider(go, 3, 0.5f, 1.6f);
		// Shelves accept six target types. Dirt is not among them; in this scene only the bin
		// takes it.
		Zone(go, DropZoneType.Shelf, AnimalTargetType.Food, AnimalTargetType.Drink, AnimalTargetType.Clean,
			AnimalTargetType.SpecialFood, AnimalTargetType.StrokeBrush, AnimalTargetType.Play);
		go.AddComponent<Shelf>();
		ZoomTarget(go, x, z, overview);
	}

	static void BuildItem(GameObject parent, string name, int id, AnimalTargetType type, Properties props, float x, float z)
	{
		GameObject root = Obj(name, parent);
		GameObject model = Obj("Model", root);
		// Sets the world position after parenting, so x and z place the model directly, 0.5 above
		// the ground, regardless of the Items parent.
		model.transform.position = new Vector3(x, 0.5f, z);
		model.AddComponent<MeshFilter>().sharedMesh = Cube(name);
		model.AddComponent<MeshRenderer>();
		Collider(model, 0.5f, 0.5f, 0.5f);

		// The item comes before its UIElement, so its Start runs before the element first asks it
		// for a layout pass.
		GameObject icon = Obj("Icon", root);
		Item item = icon.AddComponent<Item>();
		icon.AddComponent<UIElement>().zIndex = ItemZ;
		item.template = new ItemTemplate { id = id, icon = Tex(100, 100), targetType = type, properties = props };
		// The label's loca id is the upper-cased item name, for example ITEM_CATFOOD for CatFood.
		// It sits 100 above the icon's origin at z 21.
		Text("Label", icon, 0, 100, 100, 24, ItemZ + 1, "ITEM_" + name.ToUpper());
	}

	static DecorationItem BuildDecoration(GameObject parent, string name, string locaId, int price, float x, float z)
	{
		GameObject go = Obj(name, parent, x, 0, z);
		go.AddComponent<MeshFilter>().sharedMesh = Cube(name);
		go.AddComponent<MeshRenderer>();
		// Each decoration gets its own view at (x, 20, z). Unlike boxes and shelves, it gets no
		// click or swipe zoom behaviour here.
		go.AddComponent<CameraTarget>().targetCamera = View(go, name + "View", x, z);
		DecorationItem deco = go.AddComponent<DecorationItem>();
		deco.locaId = locaId;
		deco.price = price;
		return deco;
	}

	// ------------------------------------------------------------------ prefabs

	static AnimalVariation[] BuildAnimalPrefabs()
	{
		Animal cat = BuildAnimalPrefab("Cat");
		Animal dog = BuildAnimalPrefab("Dog");
		// Each base prefab is shared by two variations. prefabId equals the array index, and the
		// ages 3, 5, 7 and 9 are stored on the variations.
		return new[]
		{
			Variation(0, "Mimi", cat, Props(AnimalType.Cat, 4, 3, 5, 4, 6), 3),
			Variation(1, "Felix", cat, Props(AnimalType.Cat, 6, 2, 4, 5, 7), 5),
			Variation(2, "Bello", dog, Props(AnimalType.Dog, 5, 4, 3, 6, 6), 7),
			Variation(3, "Rex", dog, Props(AnimalType.Dog, 3, 3, 6, 3, 5), 9),
		};
	}

	static Animal BuildAnimalPrefab(string name)
	{
		GameObject go = Obj(name);
		Collider(go, 2, 1, 1.6f);
		go.AddComponent<Animation>();
		AnimationQueue queue = go.AddComponent<AnimationQueue>();
		// The set ids walk, run, idle, eat and sleep cover every id named by the box targets and
		// the outdoor play target. Idle holds two clips: the plain idle with weight 3 and a
		// look-around clip with the default weight.
		queue.sets = new[]
		{
			new AnimationSet("walk", new[] { new AnimationInstance { clip = Anim(name + "_walk", 1f) } }),
			new AnimationSet("run", new[] { new AnimationInstance { clip = Anim(name + "_run", 0.5f) } }),
			new AnimationSet("idle", new[]
			{
				new AnimationInstance { clip = Anim(name + "_idle", 2f), weight = 3 },
				new AnimationInstance { clip = Anim(name + "_lookaround", 2f) },
			}),
			new AnimationSet("eat", new[] { new AnimationInstance { clip = Anim(name + "_eat", 2f) } }),
			new AnimationSet("sleep", new[] { new AnimationInstance { clip = Anim(name + "_sleep", 4f) } }),
		};
		go.AddComponent<TargetFollower>().moveOnPlane = true;
		Animal animal = go.AddComponent<Animal>();
		// Run speed is twice walk speed.
		animal.props.walkSpeed = 0.05f;
		animal.props.runSpeed = 0.1f;
		Zone(go, DropZoneType.Custom);
		// The animal itself is a Custom drop zone whose drop handler has target type SpecialFood.
		go.AddComponent<AnimalDropHandler>().targetType = AnimalTargetType.SpecialFood;
		GameObject model = Obj("Model", go);
		model.AddComponent<SkinnedMeshRenderer>().sharedMaterial = new Material();
		return animal;
	}

	static AnimalVariation Variation(int id, string name, Animal basePrefab, Properties props, int age)
	{
		AnimalVariation v = Obj("Variation" + name).AddComponent<AnimalVariation>();
		v.prefabId = id;
		// For example, Felix gives ANIMAL_FELIX.
		v.nameLocaId = "ANIMAL_" + name.ToUpper();
		v.age = age;
		// gender is true for even ids, so Mimi and Bello (0 and 2) get true and Felix and Rex (1
		// and 3) get false.
		v.gender = id % 2 == 0;
		v.properties = props;
		v.portraitTexture = Tex(128, 128);
		v.modelTexture = Tex(256, 256);
		v.basePrefab = basePrefab;
		return v;
	}

	static StrokeMinigame BuildStrokeGamePrefab()
	{
		GameObject go = Obj("StrokeMinigame");
		go.AddComponent<CameraTarget>();
		StrokeMinigame game = go.AddComponent<StrokeMinigame>();
		game.strokeEffect = Obj("StrokeEffect", go).AddComponent<ParticleSystem>();
		game.brushImage = Image("BrushImage", go, 0, 0, 64, 64, 60).GetComponent<UIElement>();
		// The progress group sits at (312, 690). Its two 400-wide backgrounds share z 50 and the
		// fill sits one step above at 51; the brush image at z 60 is above the whole bar.
		GameObject bar = UI("StrokeProgress", go, 312, 690, 50).gameObject;
		game.progressBarBgBrush = Image("BgBrush", bar, 0, 0, 400, 30, 50).gameObject;
		game.progressBarBgStroke = Image("BgStroke", bar, 0, 0, 400, 30, 50).gameObject;
		game.progressBar = Image("Fill", bar, 0, 0, 400, 30, 51).gameObject.AddComponent<UIProgressBar>();
		// Properties used for stroking without an item: type None, weight -1, activity 1, attitude
		// 2, and zero for the rest.
		game.nonItemStrokeProperties = Props(AnimalType.None, -1, 0, 1, 2, 0);
		return game;
	}

	static GameObject Popup(PopupType type, bool pause, bool hideIngame)
	{
		// Every popup root sits at z 100 with a full-screen blocker at the same z. Its 700 by 500
		// background at z 101 is placed at (162, 134), which centres it on a 1024 by 768 screen:
		// (1024 - 700) / 2 = 162 and (768 - 500) / 2 = 134.
		GameObject root = Obj("Popup" + type);
		root.AddComponent<UIElement>().zIndex = PopupZ;
		Popup popup = root.AddComponent<Popup>();
		popup.type = type;
		popup.pauseOnOpen = pause;
		popup.hideIngameMenuWhenOpen = hideIngame;
		UIAnimation anim = root.AddComponent<UIAnimation>();
		// The popup moves in from an offset of 800 below over 0.3 seconds.
		anim.startOffset = new Vector2(0, -800);
		anim.moveTimeSeconds = 0.3f;
		UI("Blocker", root, 0, 0, PopupZ).gameObject.AddComponent<UIBlockingRect>().checkFullscreen = true;
		UI("Background", root, 162, 134, PopupZ + 1).gameObject.AddComponent<UITexture>().texture = Tex(700, 500);
		// Registered under popups/Popup plus the type name, for example popups/PopupShop, after
		// the Resources.Clear in Build.
		Resources.Register("popups/Popup" + type, root);
		return root;
	}

	static void CloseButton(GameObject popup)
	{
		// At (790, 570), the 60 by 60 button ends at 850 and 630, inside the background's far
		// corner at 862 and 634. It calls OnClosePopup on the object named MenuController.
		Button("CloseButton", popup, 790, 570, 60, 60, PopupZ + 10, "BTN_CLOSE", "MenuController", "OnClosePopup");
	}

	static void TextPopup(PopupType type, string locaId)
	{
		// Text popups pause the game when they open and hide the in-game menu while open.
		GameObject p = Popup(type, true, true);
		Text("Text", p, 212, 250, 600, 300, PopupZ + 2, locaId);
		CloseButton(p);
	}

	static void BuildPopupPrefabs()
	{
		GameObject main = Popup(PopupType.MainMenu, false, false);
		string[] mainButtons = { "PlayButton", "ShopButton", "HelpButton", "NewsButton", "RenvefenWorldButton" };
		// The buttons stack downward 70 apart, at y 450, 380, 310, 240 and 170, and are centred at
		// x 512. Each label id drops "Button" from the name and upper-cases the rest; for example,
		// ShopButton gives BTN_SHOP.
		for (int i = 0; i < mainButtons.Length; i++)
			Button(mainButtons[i], main, 412, 450 - i * 70, 200, 60, PopupZ + 10, "BTN_" + mainButtons[i].Replace("Button", "").ToUpper(), "MenuController", "OnUpdateMenu");

		TextPopup(PopupType.HelpPopup, "HELP_TEXT");
		TextPopup(PopupType.News, "NEWS_TEXT");
		TextPopup(PopupType.RenvefenWorld, "RENVEFEN_WORLD_TEXT");

		GameObject notify = Popup(PopupType.Notify, true, false);
		// Notify and Confirm also add a black full-screen rect at alpha 128 of 255. Their texts
		// start with an empty loca id.
		notify.AddComponent<FullscreenRect>().color = new Color32(0, 0, 0, 128);
		Text("Text", notify, 212, 300, 600, 200, PopupZ + 2, null);
		Button("OkButton", notify, 437, 180, 150, 60, PopupZ + 10, "BTN_OK", "MenuController", "OnClosePopup");

		GameObject confirm = Popup(PopupType.Confirm, true, false);
		confirm.AddComponent<FullscreenRect>().color = new Color32(0, 0, 0, 128);
		Text("Text", confirm, 212, 300, 600, 200, PopupZ + 2, null);
		Button("YesButton", confirm, 337, 180, 150, 60, PopupZ + 10, "BTN_YES", "MenuController", "OnClosePopup");
		Button("NoButton", confirm, 537, 180, 150, 60, PopupZ + 10, "BTN_NO", "MenuController", "OnClosePopup");

		GameObject quest = Popup(PopupType.QuestDialog, true, false);
		quest.AddComponent<QuestDialog>().message = Text("Message", quest, 212, 250, 600, 300, PopupZ + 2, null);
		Button("OkButton", quest, 437, 180, 150, 60, PopupZ + 10, "BTN_OK", "MenuController", "OnClosePopup");

		GameObject ingame = Popup(PopupType.IngameMenu, true, false);
		UITextLine title = UI("Title", ingame, 212, 560, PopupZ + 2).gameObject.AddComponent<UITextLine>();
		title.labelLocaId = "INGAME_MENU_TITLE";
		title.desiredFontSize = 24;
		title.dimension = new Vector2(600, 40);
		Button("BackToMenuButton", ingame, 412, 450, 200, 60, PopupZ + 10, "BTN_BACKTOMENU", "MenuController", "OnUpdateMenu");
		Button("HelpButton", ingame, 412, 380, 200, 60, PopupZ + 10, "BTN_HELP", "MenuController", "OnUpdateMenu");
		UIButtonSlider slider = UI("Slider", ingame, 250, 180, PopupZ + 5).gameObject.AddComponent<UIButtonSlider>();
		slider.textureIdle = Tex(40, 40);
		slider.texturePressed = Tex(40, 40);
		slider.handleUIElement = Image("Handle", slider.gameObject, 0, 0, 40, 40, PopupZ + 6).GetComponent<UIElement>();
		CloseButton(ingame);

		BuildLoadAndSavePrefab();
		BuildShopPrefab();
		BuildDecorationPrefab();
		BuildAchievementsPrefab();
	}

	static void BuildLoadAndSavePrefab()
	{
		GameObject root = Popup(PopupType.LoadAndSave, false, false);
		SaveGameList list = root.AddComponent<SaveGameList>();
		GameObject panel = UI("panel", root, 0, 0, PopupZ + 2).gameObject;
		// The array is sized 3 to match the loop below.
		list.slots = new SaveGameSlot[3];
		for (int i = 0; i < 3; i++)
		{
			string n = "Slot" + (i + 1);
			float y = 450 - i * 100;
			SaveGameSlot slot = new SaveGameSlot();
			// Slot 1 uses petworld.sav and the other slots add their number, giving petworld2.sav
			// and petworld3.sav. The rows sit at y 450, 350 and 250.
			slot.fileName = i == 0 ? "petworld.sav" : "petworld" + (i + 1) + ".sav";
			slot.locaId = "SAVESLOT_" + (i + 1);
			slot.name = "";
			// Slot and delete buttons target the popup root object by reference instead of a named
			// scene object.
			slot.button = Button(n + "Button", panel, 262, y, 300, 80, PopupZ + 10, "SAVESLOT_EMPTY", root, "OnSlotSelected");
			slot.deleteButton = Button(n + "Delete", panel, 682, y, 80, 80, PopupZ + 10, "BTN_DELETE", root, "OnDeleteSavegame");
			slot.stars = Text(n + "Stars", UI(n + "StarsPanel", panel, 572, y, PopupZ + 10).gameObject, 0, 0, 100, 80, PopupZ + 11, null);
			list.slots[i] = slot;
		}
		// The delete confirmation is layered at 120 to 122, above the slot buttons at 110. Its Yes
		// button calls OnReallyDeleteSavegame on the popup root.
		UIElement confirmDelete = UI("ConfirmDelete", root, 0, 0, PopupZ + 20);
		Text("Text", confirmDelete.gameObject, 212, 350, 600, 100, PopupZ + 21, null);
		Button("YesButton", confirmDelete.gameObject, 337, 250, 150, 60, PopupZ + 22, "BTN_YES", root, "OnReallyDeleteSavegame");
		Button("NoButton", confirmDelete.gameObject, 537, 250, 150, 60, PopupZ + 22, "BTN_NO", root, "ClosePopup");
		list.confirmDeletePopup = confirmDelete;
		CloseButton(root);
	}

	static void BuildShopPrefab()
	{
		// The store item row is built as its own object outside the popup and is passed to the
		// store as storeItemPrefab; it is not registered as a popup. Its buy button gets an empty
		// label id and a null target.
		GameObject item = Obj("StoreItem");
		item.AddComponent<UIElement>().zIndex = PopupZ + 5;
		StoreItemUi ui = item.AddComponent<StoreItemUi>();
		ui.icon = Image("Icon", item, 0, 0, 64, 64, PopupZ + 6);
		ui.buyButton = Button("BuyButton", item, 420, 0, 150, 60, PopupZ + 10, "", null, "OnPurchaseClicked");
		ui.descriptionText = Text("Description", item, 80, 0, 330, 64, PopupZ + 6, null);

		GameObject root = Popup(PopupType.Shop, true, true);
		RenvefenStore store = root.AddComponent<RenvefenStore>();
		store.storeItemPrefab = item;
		store.buttonContainer = UI("Products", root, 212, 450, PopupZ + 5);
		store.scrollNextButton = Button("NextPageButton", root, 712, 180, 100, 60, PopupZ + 10, "BTN_NEXT", root, "OnNextPage");
		store.scrollPrevButton = Button("PrevPageButton", root, 212, 180, 100, 60, PopupZ + 10, "BTN_PREV", root, "OnPrevPage");
		Button("RestoreButton", root, 412, 180, 200, 60, PopupZ + 10, "BTN_RESTORE", root, "OnRestoreClicked");
		// The status texture and status text share position (312, 300) and size 400 by 100, with
		// the text one z step above.
		UIElement status = UI("statusPopup", root, 312, 300, PopupZ + 30);
		status.gameObject.AddComponent<GUITexture>().texture = Tex(400, 100);
		Text("statusText", root, 312, 300, 400, 100, PopupZ + 31, null);
		CloseButton(root);
	}

	static void BuildDecorationPrefab()
	{
		GameObject root = Popup(PopupType.Decoration, true, true);
		DecorationPopup popup = root.AddComponent<DecorationPopup>();
		popup.itemInfoText = Text("ItemInfo", root, 412, 400, 300, 80, PopupZ + 2, null);
		popup.buyButton = Button("BuyButton", root, 437, 180, 150, 60, PopupZ + 10, "BTN_BUY", root, "OnBuy");
		Button("NextButton", root, 637, 180, 100, 60, PopupZ + 10, "BTN_NEXT", root, "OnNext");
		Button("PrevButton", root, 287, 180, 100, 60, PopupZ + 10, "BTN_PREV", root, "OnPrev");
		// Unlike the CloseButton helper, this close button calls OnClosePopup on the popup root
		// instead of on MenuController.
		Button("CloseButton", root, 790, 570, 60, 60, PopupZ + 10, "BTN_CLOSE", root, "OnClosePopup");
	}

	static void BuildAchievementsPrefab()
	{
		GameObject element = Obj("AchievementElement");
		element.AddComponent<UIElement>().zIndex = PopupZ + 5;
		AchievementElement e = element.AddComponent<AchievementElement>();
		// The three backgrounds share z 105. Only bgFulfilled is a button; it has no label and
		// calls OnClicked on the element itself.
		e.bgDefault = Image("BgDefault", element, 0, 0, 600, 140, PopupZ + 5);
		e.bgCompleted = Image("BgCompleted", element, 0, 0, 600, 140, PopupZ + 5);
		e.bgFulfilled = Button("BgFulfilled", element, 0, 0, 600, 140, PopupZ + 5, null, element, "OnClicked");
		e.iconStar = Image("IconStar", element, 500, 40, 60, 60, PopupZ + 6);
		e.iconStarFulfilled = Image("IconStarFulfilled", element, 500, 40, 60, 60, PopupZ + 6);
		e.iconArrow = Image("IconArrow", element, 440, 40, 40, 60, PopupZ + 6);
		e.iconCheckbox = Image("IconCheckbox", element, 500, 40, 60, 60, PopupZ + 6);
		e.nameText = Text("NameText", element, 10, 80, 420, 50, PopupZ + 7, null);
		e.descriptionText = Text("DescriptionText", element, 10, 10, 420, 60, PopupZ + 7, null);
		e.starsText = Text("StarsText", element, 500, 40, 60, 60, PopupZ + 7, null);

		GameObject root = Popup(PopupType.Achievements, true, true);
		AchievementsPopup popup = root.AddComponent<AchievementsPopup>();
		popup.elementPrefab = e;
		popup.container = UI("Container", root, 212, 480, PopupZ + 5);
		GameObject list = Obj("AchievementList", root);
		int id = 0;
		// add numbers achievements through the captured id counter, so ids follow call order, from
		// 1 for BuyDeco to 13 for StrokeMeter. Inserting or reordering a line renumbers every
		// later achievement. It returns the same instance it was given, so the cast back to the
		// concrete type succeeds.
		System.Func<Achievement, int, Achievement> add = (a, stars) => { a.id = ++id; a.starsReward = stars; return a; };
		((BuyDeco)add(list.AddComponent<BuyDeco>(), 2)).decoAmount = 1;
		((CaredDays)add(list.AddComponent<CaredDays>(), 2)).days = 1;
		((ChildNpcMatching)add(list.AddComponent<ChildNpcMatching>(), 3)).numChildren = 1;
		((CleanupDays)add(list.AddComponent<CleanupDays>(), 2)).days = 1;
		((FetchWater)add(list.AddComponent<FetchWater>(), 1)).numFetchedWater = 1;
		((HealedAnimals)add(list.AddComponent<HealedAnimals>(), 2)).numHealed = 1;
		((NpcMatchingStreak)add(list.AddComponent<NpcMatchingStreak>(), 3)).numMatchedInARow = 2;
		((PlayedDays)add(list.AddComponent<PlayedDays>(), 1)).days = 1;
		((PlayedOutside)add(list.AddComponent<PlayedOutside>(), 2)).numPlayedBallGame = 1;
		((ProfClickerAchievement)add(list.AddComponent<ProfClickerAchievement>(), 1)).numClicks = 5;
		((PutWasteToBin)add(list.AddComponent<PutWasteToBin>(), 1)).numBuckets = 1;
		// SentAnimalsToNpc, id 12, needs two fields set, so it is kept in a variable.
		SentAnimalsToNpc sent = (SentAnimalsToNpc)add(list.AddComponent<SentAnimalsToNpc>(), 2);
		sent.animalType = AnimalType.Cat;
		sent.count = 1;
		((StrokeMeter)add(list.AddComponent<StrokeMeter>(), 2)).strokeDistance = 4;
		CloseButton(root);
	}

	// ------------------------------------------------------------------ UI

	static GameObject BuildIngameUi(GameObject parent, out GameObject endDayButton)
	{
		// Above the popups, so the button that opens the in-game menu also closes it.
		UIButton menuButton = Button("IngameMenuButton", parent, 0, 0, 60, 60, PopupZ + 50, "BTN_MENU", "MenuController", "OnUpdateMenu");
		// The menu button is anchored to the top-left corner with offset (10, -70).
		UIElement menuElement = menuButton.GetComponent<UIElement>();
		menuElement.alignX = UIAlignX.Left;
		menuElement.alignY = UIAlignY.Top;
		menuElement.offset = new Vector2(10, -70);
		// The shop, deco and achievement buttons form a row at y 698, 70 apart starting from x 80.
		// The star counter follows at x 300.
		UIButton shop = Button("ShopButton", parent, 80, 698, 60, 60, 10, "BTN_SHOP", "MenuController", "OnUpdateMenu");
		GUITexture counter = Image("ShopCounter", shop.gameObject, 45, 45, 24, 24, 12);
		counter.gameObject.AddComponent<ReadCounterShop>();
		Text("CounterText", counter.gameObject, 0, 0, 24, 24, 13, null);
		Button("DecoShopButton", parent, 150, 698, 60, 60, 10, "BTN_DECO", "MenuController", "OnUpdateMenu");
		Button("AchievementButton", parent, 220, 698, 60, 60, 10, "BTN_ACHIEVEMENTS", "MenuController", "OnUpdateMenu");
		Stars stars = UI("StarsCounter", parent, 300, 698, 10).gameObject.AddComponent<Stars>();
		stars.starsText = Text("StarsText", stars.gameObject, 0, 0, 80, 60, 11, null);
		Button("NpcPortrait", parent, 894, 560, 120, 120, 10, null, "MenuController", "OnUpdateMenu");

		// Calls OnEndDayClicked on the object named DayCycle, which Build creates. The button is
		// passed back through endDayButton, and its hint image blinks from the start.
		UIButton endDay = Button("EndDayButton", parent, 894, 698, 120, 60, 10, "BTN_ENDDAY", "DayCycle", "OnEndDayClicked");
		UIBlinking blinking = endDay.gameObject.AddComponent<UIBlinking>();
		blinking.blinkingObject = Image("EndDayHint", endDay.gameObject, -30, 15, 24, 24, 12).gameObject;
		blinking.blinking = true;
		endDayButton = endDay.gameObject;

		StrokeButtons strokeButtons = UI("StrokeButtons", parent, 894, 300, 10).gameObject.AddComponent<StrokeButtons>();
		strokeButtons.brushButton = Button("BrushButton", strokeButtons.gameObject, 0, 80, 120, 60, 11, "BTN_BRUSH", "MenuController", "OnUpdateMenu").gameObject;
		strokeButtons.strokeButton = Button("StrokeButton", strokeButtons.gameObject, 0, 0, 120, 60, 11, "BTN_STROKE", "MenuController", "OnUpdateMenu").gameObject;

		SwipeButtons swipe = UI("SwipeButtons", parent, 462, 698, 10).gameObject.AddComponent<SwipeButtons>();
		swipe.up = Button("SwipeUpButton", swipe.gameObject, 0, 0, 100, 60, 11, "BTN_UP", swipe.gameObject, "OnSwipe");

		AnimalTotalCondition condition = UI("AnimalCondition", parent, 362, 640, 10).gameObject.AddComponent<AnimalTotalCondition>();
		Image("ConditionBar", condition.gameObject, 0, 0, 300, 20, 11).gameObject.AddComponent<UIProgressBar>();

		GameObject border = Obj("Border", parent);
		border.AddComponent<GUITexture>().texture = Tex(1024, 40);
		// The border's z order is set on BorderTexture, because this object has no UIElement.
		border.AddComponent<BorderTexture>().zIndex = 1;

		// The 660-wide inventory at x 182 is centred on a 1024-wide screen, since (1024 - 660) / 2
		// = 182. It moves in from 130 below and is an Inventory drop zone. The toggle button calls
		// ToggleHide on it by reference.
		GameObject inventory = UI("Inventory", parent, 182, 0, 15).gameObject;
		inventory.AddComponent<GUITexture>().texture = Tex(660, 110);
		UIAnimation slide = inventory.AddComponent<UIAnimation>();
		slide.startOffset = new Vector2(0, -130);
		slide.moveTimeSeconds = 0.3f;
		Zone(inventory, DropZoneType.Inventory);
		inventory.AddComponent<Inventory>();
		Button("InventoryToggleButton", parent, 874, 10, 60, 60, 10, "BTN_BAG", inventory, "ToggleHide");
		return inventory;
	}

	static void BuildCheats()
	{
		GameObject root = Obj("CheatButtons");
		CheatButtonsSwitch cheats = root.AddComponent<CheatButtonsSwitch>();
		cheats.cheatButtonItems = Button("CheatItemsButton", root, 10, 300, 100, 50, 30, "BTN_CHEAT_ITEMS", "Game", "OnCheatItems").gameObject;
		// The animal cheat button has no label; its child text field is editable and starts as 1.
		// Both cheat buttons call methods on the object named Game.
		UIButton animal = Button("CheatAnimalButton", root, 10, 240, 100, 50, 30, null, "Game", "OnCheatAnimal");
		UITextField prefabId = Text("PrefabId", animal.gameObject, 0, 0, 100, 50, 31, null);
		prefabId.editable = true;
		prefabId.text = "1";
		cheats.cheatButtonAnimals = animal.gameObject;
	}

	// ------------------------------------------------------------------ quests

	static T Action<T>(GameObject quest, QuestExecutionType when) where T : QuestAction
	{
		// Adds an action of type T to the quest object and sets when it executes.
		T action = quest.AddComponent<T>();
		action.executionType = when;
		return action;
	}

	static ActionEnableItems EnableItems(GameObject quest, QuestExecutionType when, AnimalType animal, AnimalTargetType target)
	{
		ActionEnableItems action = Action<ActionEnableItems>(quest, when);
		action.animalType = animal;
		action.targetType = target;
		return action;
	}

	static GameObject QuestObj(GameObject parent, int id, string locaId, float delay)
	{
		Quest quest = Obj("Quest" + id, parent).AddComponent<Quest>();
		quest.id = id;
		quest.locaId = locaId;
		quest.nextQuestDelay = delay;
		return quest.gameObject;
	}

	static void BuildQuests(GameObject parent)
	{
		const QuestExecutionType start = QuestExecutionType.OnQuestStart;
		const QuestExecutionType finish = QuestExecutionType.OnQuestFinished;

		// Quest ids run from 1 to 8, each with nextQuestDelay 2.
		GameObject q1 = QuestObj(parent, 1, "QUEST_FEED", 2);
		ConditionTargetFill food = q1.AddComponent<ConditionTargetFill>();
		food.animalType = AnimalType.Cat;
		food.targetType = AnimalTargetType.Food;
		food.minFill = 1;
		ConditionTargetFill drink = q1.AddComponent<ConditionTargetFill>();
		drink.animalType = AnimalType.Cat;
		drink.targetType = AnimalTargetType.Drink;
		drink.minFill = 1;
		// Quest 1 needs a fill of at least 1 on the cat's Food and Drink targets. At its start it
		// enables cat food, plus drink, clean and dirt items for all animal types.
		EnableItems(q1, start, AnimalType.Cat, AnimalTargetType.Food);
		EnableItems(q1, start, AnimalType.All, AnimalTargetType.Drink);
		EnableItems(q1, start, AnimalType.All, AnimalTargetType.Clean);
		EnableItems(q1, start, AnimalType.All, AnimalTargetType.Dirt);
		Action<ActionEnableDayEnd>(q1, finish);

		GameObject q2 = QuestObj(parent, 2, "QUEST_DAYEND", 2);
		q2.AddComponent<ConditionClickDayEnd>();
		// On finish, quest 2 enables the cat's StrokeBrush and SpecialFood types, the target types
		// of the CatBrush and CatTreat items.
		EnableItems(q2, finish, AnimalType.Cat, AnimalTargetType.StrokeBrush);
		EnableItems(q2, finish, AnimalType.Cat, AnimalTargetType.SpecialFood);

		GameObject q3 = QuestObj(parent, 3, "QUEST_CARE", 2);
		q3.AddComponent<ConditionGotBrushed>().animalType = AnimalType.Cat;
		q3.AddComponent<ConditionGotLeckerli>().animalType = AnimalType.Cat;
		q3.AddComponent<ConditionHealedAllAnimals>().types = new[] { AnimalType.Cat };
		Action<ActionEnableNpcs>(q3, finish);
		// Npc id 1 is the first entry in NpcManager.npcs, set in Build.
		Action<ActionSetSpecialNpc>(q3, finish).npcId = 1;

		GameObject q4 = QuestObj(parent, 4, "QUEST_VISITOR", 2);
		q4.AddComponent<ConditionSentToNpc>();
		// Quest 4's ActionEnableNpcs has execution type OnEveryDayEnd, unlike the OnQuestFinished
		// one in quest 3.
		Action<ActionEnableNpcs>(q4, QuestExecutionType.OnEveryDayEnd);
		Action<ActionEnableInspection>(q4, finish);

		GameObject q5 = QuestObj(parent, 5, "QUEST_DECO", 2);
		q5.AddComponent<ConditionHasDecoration>();
		q5.AddComponent<ConditionBuyPremium>();

		GameObject q6 = QuestObj(parent, 6, "QUEST_PLAY", 2);
		q6.AddComponent<ConditionHasPlayed>();
		ConditionHasItem ball = q6.AddComponent<ConditionHasItem>();
		ball.animalType = AnimalType.Dog;
		ball.targetType = AnimalTargetType.Play;
		ball.itemState = ItemState.InventoryItem;
		ConditionAllAtTarget outside = q6.AddComponent<ConditionAllAtTarget>();
		outside.animalType = AnimalType.Dog;
		outside.targetType = AnimalTargetType.Outdoor;

		GameObject q7 = QuestObj(parent, 7, "QUEST_FIT", 2);
		ConditionProperties fit = q7.AddComponent<ConditionProperties>();
		// Range bounds for a cat: weight 4 to 6; furcare, activity and attitude 4 to 10; health 8
		// to 10.
		fit.rangeStart = Props(AnimalType.Cat, 4, 4, 4, 4, 8);
		fit.rangeEnd = Props(AnimalType.Cat, 6, 10, 10, 10, 10);
		q7.AddComponent<ConditionDebug>().complete = true;

		GameObject q8 = QuestObj(parent, 8, "QUEST_CHECK", 2);
		q8.AddComponent<ConditionCheckedAllAnimals>().types = new[] { AnimalType.Cat, AnimalType.Dog };
	}

	// ------------------------------------------------------------------ sound and device

	static void BuildSound()
	{
		AtmoSoundPlayer atmo = Obj("AtmoSoundPlayer").AddComponent<AtmoSoundPlayer>();
		atmo.defaultAtmo = Clip("atmo_shelter", 30);
		atmo.FadeTime = 1f;
		// The only sound area is a Rect from x -1 to 2 and y 0.5 to 3.5, played at volume 0.8. The
		// default atmo clip and a fade time of 1 second are set alongside it.
		atmo.soundAreas.Add(new AtmoSoundArea { rects = new[] { new Rect(-1, 0.5f, 3, 3) }, clip = Clip("atmo_kennel", 30), volume = 0.8f });
		atmo.randomSounds.Add(Clip("random_bird", 2));
		atmo.randomSounds.Add(Clip("random_bark", 1));
	}

	static void BuildDevice()
	{
		GameObject device = Obj("Device");
		Obj("LocaleTester", device).AddComponent<GUIText>().gameObject.AddComponent<SystemLocalePluginTester>();
		Obj("TestPluginTester", device).AddComponent<GUIText>().gameObject.AddComponent<TestPluginTester>();
		Obj("FreeMemoryTester", device).AddComponent<GUIText>().gameObject.AddComponent<GetFreeMemoryPluginTester>();
		Obj("RateMyAppTester", device).AddComponent<GUIText>().gameObject.AddComponent<RateMyAppPluginTester>();
		Obj("LoadUrl", device).AddComponent<TestLoadUrl>();
		Obj("XmlReader", device).AddComponent<XMLFileReader>();
		Quality quality = Obj("Quality", device).AddComponent<Quality>();
		// Quality entries are listed in ascending order of requiredMemory: 20, 40 and 80.
		quality.qualitySettings = new[]
		{
			new QualityEntry { name = "low", requiredMemory = 20 },
			new QualityEntry { name = "medium", requiredMemory = 40 },
			new QualityEntry { name = "high", requiredMemory = 80 },
		};
		ParticleSystem snow = Obj("Snowglobe", device).AddComponent<ParticleSystem>();
		// The snowglobe component sits on the same object as its particle system, with
		// maxShakeDiff 1.2 and maxEmissionRate 50.
		Snowglobe globe = snow.gameObject.AddComponent<Snowglobe>();
		globe.maxShakeDiff = 1.2f;
		globe.maxEmissionRate = 50;
	}
}
