/*
 * Builds the whole scene in code between Engine.BeginScene and EndScene, so no script wakes until
 * every reference is wired. Build lays out root groups first: the camera, world and UI layers for
 * each view, a Panels layer, systems and an inactive Prefabs root. It then adds each script with
 * the children and references it reads. Finally, Fill gives every still-null public reference of a
 * game script a blank object. Templates are built under Prefabs and turned into assets only after
 * Fill, so the blank children made for them belong to the templates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the scene that Unity would load: one object per script of src/, wired as the
/// scripts need. Art and sound are blank placeholders. Used by the example host and by the tests.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Every end event fires this long after its clip starts, which is 30 host frames.
    /// </summary>
    const float clipLength = 1f;

    public static void Build()
    {
        // Objects created from here until EndScene are not woken one by one, so no Awake runs
        // before the wiring below is done.
        Engine.BeginScene();

        var camera = Create("Main Camera", null);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        var worlds = Create("Worlds", null).transform;
        var walkingWorlds = Create("WalkingWorlds", worlds).transform;
        var evolutionWorlds = Create("EvolutionWorlds", worlds).transform;
        var runningWorlds = Create("RunningWorlds", worlds).transform;
        var canvas = Create("Canvas", null).transform;
        var walkingUIs = Create("WalkingUIs", canvas).transform;
        var evolutionUIs = Create("EvolutionUIs", canvas).transform;
        var runningUIs = Create("RunningUIs", canvas).transform;
        // Kept in a static field because Blank reads it during Fill. It must be set before Fill
        // runs and is overwritten by every Build.
        panels = Create("Panels", canvas).transform;
        var systems = Create("Systems", null).transform;
        var prefabs = Create("Prefabs", null);
        // The root is inactive and becomes an asset tree in MakePrefab, so none of the templates
        // under it is ever woken in the scene.
        prefabs.SetActive(false);

        // GameManager: its animator's scene changes end in animation events.
        var gameManager = Add<GameManager>("GameManager", systems);
        var masterAnimator = gameManager.gameObject.AddComponent<Animator>();
        // The first argument is the clip name and the second the method its end event calls.
        masterAnimator.AddEndEvent("GoToEvolution", "GotoEvolutionScene", clipLength);
        masterAnimator.AddEndEvent("GoToWalking", "GotoWalkingScene", clipLength);
        Add<PerspectiveCameraControl>("PerspectiveCamera", gameManager.transform).gameObject.AddComponent<Camera>();
        gameManager.WalkingUIs = (RectTransform)walkingUIs;
        gameManager.WalkingCameraSpaces = (RectTransform)Create("WalkingCameraSpaces", canvas).transform;
        gameManager.WalkingWorlds = walkingWorlds;
        gameManager.EvolutionUIs = (RectTransform)evolutionUIs;
        gameManager.EvolutionWorlds = evolutionWorlds;
        gameManager.RunningUIs = (RectTransform)runningUIs;
        gameManager.RunningWorlds = runningWorlds;

        var sound = Add<SoundManager>("SoundManager", systems);
        sound.fxPlayers = Many<AudioSource>("fxPlayer", 4, sound.transform);
        sound.specialFxPlayer = Many<AudioSource>("specialFxPlayer", 2, sound.transform);

        var language = Add<LanguageManager>("LanguageManager", systems);
        language.btn_Ok = Many<Text>("btn_Ok", 3, language.transform);

        Add<GoogleAdmobManager>("GoogleAdmobManager", systems);
        Add<IAPManager>("IAPManager", systems);
        Add<AdSystem>("AdSystem", systems);
        Add<AttendanceSystem>("AttendanceSystem", systems);
        Add<CentralTimer>("CentralTimer", systems);
        Add<GlobalAspectRatioController>("GlobalAspectRatioController", systems);
        Add<TestScript>("TestScript", systems);
        Add<DebugGameManager>("DebugGameManager", systems);

        // Walking view
        var road = Add<WalkingRoad>("WalkingRoad", walkingWorlds);
        // Three road tiles at y 0, 5.11 and 10.22.
        road.roads = Tiles("road", 3, 0f, 5.11f, road.transform);
        // One side tile each, at y 3.5.
        road.roadLeft = Tiles("roadLeft", 1, 3.5f, 7f, road.transform);
        road.roadRight = Tiles("roadRight", 1, 3.5f, 7f, road.transform);

        var bg = Add<WalkingBgManager>("WalkingBgManager", walkingWorlds);
        bg.roadSides = Many<SpriteRenderer>("roadSide", 2, bg.transform);
        bg.roadTextures = Many<SpriteRenderer>("roadTexture", 2, bg.transform);

        var walking = Add<WalkingSystem>("WalkingSystem", walkingUIs);
        walking.charAnimator = Add<SkeletonAnimation>("Character", walkingWorlds);
        walking.walkingRoad = road;

        var items = Add<ItemManager>("ItemManager", walkingWorlds);
        items.messageObject = Add<MessageObject>("MessageObject", walkingWorlds);
        items.messageObject.gameObject.AddComponent<Animator>();
        items.dreamFragPrefab = ItemPrefab("DreamFragment", ItemType.DreamFrag, prefabs.transform);
        items.jewelDreamFragPrefab = ItemPrefab("JewelDreamFragment", ItemType.JewelDreamFrag, prefabs.transform);
        items.dreamSeedPrefab = ItemPrefab("DreamMail", ItemType.DreamMail, prefabs.transform);

        var totalHp = Add<TotalHpEffect>("TotalHpEffect", walkingUIs);
        var textPrefab = Create("TextEffect", prefabs.transform);
        textPrefab.AddComponent<Text>();
        textPrefab.AddComponent<TextEffect>();
        totalHp.textPrefab = textPrefab;

        // Menus, in the order of BottomMenuType, then the store.
        var ui = Add<MainUISystem>("MainUISystem", walkingUIs);
        var stepMenu = Add<Menu_StepAndSkill>("Menu_StepAndSkill", ui.transform);
        var starMenu = Add<Menu_Star>("Menu_Star", ui.transform);
        var petMenu = Add<Menu_Pet>("Menu_Pet", ui.transform);
        var enhanceMenu = Add<Menu_Enhance>("Menu_Enhance", ui.transform);
        var storeMenu = Add<Menu_Store>("Menu_Store", ui.transform);
        ui.mainMenus = new BottomMenu[] { stepMenu, starMenu, petMenu, enhanceMenu, storeMenu };
        ui.subMenus = Many<RectTransform>("subMenu", 4, ui.transform);
        ui.quest = Add<PopUp_Quest>("PopUp_Quest", panels);
        ui.gift = Add<PopUp_Gift>("PopUp_Gift", panels);
        ui.option = Add<PopUp_Option>("PopUp_Option", panels);
        ui.skin = Add<PopUp_Skin>("PopUp_Skin", panels);

        // Orbit: planets 1..29 around the main star, twelve starsigns around it.
        var starManager = Add<WalkingStarManager>("WalkingStarManager", walkingWorlds);
        starManager.starMenu = starMenu;
        starManager.orbit = Create("Orbit", starManager.transform).transform;
        // The loop starts at 1, so slot 0 of stars is not set here.
        for (int i = 1; i < PlayerData.combineStarVariarity; i++)
        {
            var planet = Add<Planet>("Planet" + i, starManager.orbit);
            planet.planetIndex = i;
            planet.gameObject.AddComponent<SpriteRenderer>();
            // The stars and pets arrays are written by index, so their own classes must already
            // have allocated them with enough slots.
            starManager.stars[i] = planet;
        }

        var petOrbital = Add<PetOrbital>("PetOrbital", walkingWorlds);
        for (int i = 0; i < 12; i++)
        {
            // Each holder is named by its index and carries the Animator. PetOrbital gets the
            // holder transforms while Menu_Pet gets the Pet components beneath them.
            var holder = Create(i.ToString(), petOrbital.transform);
            holder.AddComponent<Animator>();
            var pet = Add<Pet>("Pet", holder.transform);
            Add<SpriteRenderer>("Sprite", pet.transform);
            petOrbital.pets[i] = holder.transform;
            petMenu.pets[i] = pet;
        }

        // Evolution view
        var evolution = Add<EvolutionSystem>("EvolutionSystem", evolutionUIs);
        evolution.starPool = Create("StarPool", evolutionWorlds).transform;
        evolution.newActionPanel = Add<NewAction>("NewAction", panels);
        evolution.newActionPanel.gameObject.AddComponent<Animator>();
        petMenu.newActionPanel = evolution.newActionPanel;
        for (int i = 0; i < EvolutionSystem.starVarietyCount; i++)
        {
            // Built under Prefabs, so MakePrefab turns each level's star into a template asset.
            var star = Add<EvolutionStar>("Star" + i, prefabs.transform);
            star.level = i;
            // The tag and the Collider2D let Engine's trigger pass report overlaps between stars.
            star.tag = "CombinePlanet";
            star.gameObject.AddComponent<SpriteRenderer>();
            star.gameObject.AddComponent<Animator>();
            star.gameObject.AddComponent<Collider2D>();
            evolution.starPrefabs[i] = star.gameObject;
        }

        // Running view
        var running = Add<RunningSystem>("RunningSystem", runningUIs);
        // Four tiles at y -7.14, 0, 7.14 and 14.28.
        running.roadTexture = Tiles("runningRoad", 4, -7.14f, 7.14f, runningWorlds);
        running.character = Add<SkeletonAnimation>("RunningCharacter", runningWorlds);
        // The tag and collider let the running character take part in Engine's trigger checks
        // against the running objects.
        running.character.tag = "Player";
        running.character.gameObject.AddComponent<Collider2D>();
        running.objectPool = Create("ObjectPool", runningWorlds).transform;
        running.prefabHeartObject = RunningPrefab("Heart", RunningObjectType.Heart, prefabs.transform);
        running.prefabJewelObject = RunningPrefab("Jewel", RunningObjectType.Jewel, prefabs.transform);
        running.prefabDeathObject = RunningPrefab("Death", RunningObjectType.Death, prefabs.transform);
        running.prefabHeartImage = Create("HeartImage", prefabs.transform);
        running.prefabJewelImage = Create("JewelImage", prefabs.transform);

        Add<SkillSystem>("SkillSystem", walkingUIs);
        Add<TutorialManager>("TutorialManager", walkingUIs);
        Add<GlobalMessageSystem>("GlobalMessageSystem", canvas);
        Add<RealStepManager>("RealStepManager", panels);

        // Fill works on a list taken before it starts, so blank components it adds are not visited
        // here. Blank fills those itself, one level deeper. Templates are still in the list at
        // this point, so their fields get blanks too.
        foreach (var component in Engine.Components.ToList()) Fill(component, 0);
        // Must follow Fill: the template tree, including the blanks just added to it, is removed
        // from the live components.
        Engine.MakePrefab(prefabs);
        // Every script built above now gets Awake, then OnEnable, then Start.
        Engine.EndScene();
    }

    static Transform panels;

    static GameObject Create(string name, Transform parent)
    {
        var go = new GameObject(name);
        // A null parent makes a root object; false keeps the default local transform.
        go.transform.SetParent(parent, false);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component => Create(name, parent).AddComponent<T>();

    static T[] Many<T>(string name, int count, Transform parent) where T : Component
        => Enumerable.Range(0, count).Select(i => Add<T>(name + i, parent)).ToArray();

    static List<Transform> Tiles(string name, int count, float firstY, float interval, Transform parent)
    {
        var tiles = new List<Transform>();
        for (int i = 0; i < count; i++)
        {
            var tile = Add<SpriteRenderer>(name + i, parent).transform;
            // Tile i sits at firstY + interval × i on the y axis, with x and z at 0.
            tile.localPosition = new Vector3(0f, firstY + interval * i, 0f);
            tiles.Add(tile);
        }
        return tiles;
    }

    /// <summary>A dropped item: its road clip ends in OnRoadAnimationEnd; child 1 is the falling visual.</summary>
    static GameObject ItemPrefab(string name, ItemType type, Transform parent)
    {
        var item = Add<ItemOnTheRoad>(name, parent);
        item.itemType = type;
        item.gameObject.AddComponent<Animator>().AddEndEvent("OnRoad", "OnRoadAnimationEnd", clipLength);
        // Shadow is created first so that Spine is child 1.
        Create("Shadow", item.transform);
        Create("Spine", item.transform);
        return item.gameObject;
    }

    static GameObject RunningPrefab(string name, RunningObjectType type, Transform parent)
    {
        var runningObject = Add<RunningObject>(name, parent);
        runningObject.type = type;
        runningObject.gameObject.AddComponent<Collider2D>();
        return runningObject.gameObject;
    }

    /// <summary>
    /// The one generic helper: fills each null public field of a script that holds a component, a
    /// GameObject or a blank asset (and each null entry of a sized array) with a blank object.
    /// Blank panels go under the canvas's panel layer, the rest under the script's object.
    /// </summary>
    static void Fill(Component owner, int depth)
    {
        // Only game scripts are filled, so engine components keep their fields. Stopping past
        // depth 3 ends chains of blanks whose own fields need further blanks.
        if (owner.GetType().Assembly != typeof(GameManager).Assembly || depth > 3) return;
        foreach (var field in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type type = field.FieldType;
            // Only existing arrays are filled entry by entry. A null array field stays null,
            // because Blank returns null for any type that is not a UnityEngine.Object.
            if (type.IsArray && field.GetValue(owner) is Array array)
            {
                for (int i = 0; i < array.Length; i++)
                    if (array.GetValue(i) == null) array.SetValue(Blank(type.GetElementType(), field.Name + i, owner, depth), i);
            }
            else if (field.GetValue(owner) == null)
            {
                field.SetValue(owner, Blank(type, field.Name, owner, depth));
            }
        }
    }

    static object Blank(Type type, string name, Component owner, int depth)
    {
        // Plain types and abstract Unity types get null, so the field keeps its null.
        if (!typeof(UnityEngine.Object).IsAssignableFrom(type) || type.IsAbstract) return null;
        if (type == typeof(GameObject))
        {
            // Badges, locks, blockers and overlays start hidden; the scripts show them.
            var blank = Create(name, owner.transform);
            blank.SetActive(false);
            return blank;
        }
        if (!typeof(Component).IsAssignableFrom(type))
            return (UnityEngine.Object)Activator.CreateInstance(type);
        // Any HidablePanel type goes under the shared Panels layer; everything else goes under the
        // script's object.
        var go = Create(name, typeof(HidablePanel).IsAssignableFrom(type) ? panels : owner.transform);
        // A Transform field gets the new object's own transform rather than a second component.
        if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
        var component = go.AddComponent(type);
        Fill(component, depth + 1);
        return component;
    }
}
