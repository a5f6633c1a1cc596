using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the engine's scene files would hold: the objects of each scene with every field that the
/// scripts read. Blank named sprites and clips stand for the art and sound.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Door order used throughout Game: index 0 is left, 1 center and 2 right. The same index picks
    /// the door toggle, door image, doorway room, darkness overlay and light id, so these lists
    /// stay parallel.
    /// </summary>
    static readonly string[] sides = { "Left", "Center", "Right" };

    /// <summary>
    /// The tests find this object by the name SettingManager, so renaming it breaks their
    /// GameObject.Find lookups. The settings and the ad controller share this one object.
    /// </summary>
    public static void Boot()
    {
        GameObject settingManager = new GameObject("SettingManager");
        settingManager.AddComponent<SettingsManager>();
        settingManager.AddComponent<AdsController>();
    }

    public static void Menu()
    {
        // The menu canvas holds both URLs and both sound sprites. Its main panel and loading label
        // are its children, and the label starts inactive so that only the panel shows.
        MenuCanvas menu = new GameObject("Menu Canvas").AddComponent<MenuCanvas>();
        menu.rateUsUrl = "https://example.com/rate-us";
        menu.moreGamesUrl = "https://example.com/more-games";
        menu.SoundOn = new Sprite("Sound On");
        menu.SoundOff = new Sprite("Sound Off");
        menu.go_PanelMainMenu = Picture("Main Menu Panel", menu.gameObject, "Menu Background").gameObject;
        menu.go_TextLoading = Label("Loading", menu.gameObject, "Loading...").gameObject;
        menu.go_TextLoading.SetActive(false);

        GameObject panel = menu.go_PanelMainMenu;
        Press("Start", panel, menu.StartGame);
        for (int night = 1; night <= 5; night++)
        {
            // The copy is needed because a for-loop variable is one variable for the whole loop. A
            // lambda that captured night itself would see 6 after the loop, and every button would
            // load night 6. With the copy, Night 3 calls LoadCustomDay(3).
            int dayNum = night;
            Press("Night " + night, panel, () => menu.LoadCustomDay(dayNum));
        }
        // The Image is added to the Sound button's own object and stored as SoundButton, so
        // changing its sprite changes what the button shows. The tests read that Image from the
        // object named Sound.
        menu.SoundButton = Press("Sound", panel, menu.SoundChange).gameObject.AddComponent<Image>();
        Press("Rate Us", panel, menu.RateUs);
        Press("More Games", panel, menu.MoreGames);
        Press("Quit", panel, menu.QuitButton);
    }

    public static void Game()
    {
        // Game, GlobalUpdate, AudioManager and AdRepeater share the root object. Game is handed
        // direct references to the canvas, the update loop and the audio manager.
        GameObject root = new GameObject("Game");
        Game game = root.AddComponent<Game>();
        GlobalUpdate globalUpdate = root.AddComponent<GlobalUpdate>();
        AudioManager audioManager = root.AddComponent<AudioManager>();
        AdRepeater adRepeater = root.AddComponent<AdRepeater>();
        // The tests expect the first interstitial just after 60 s of play and the next one 90 s
        // after it.
        adRepeater.secondsFirst = 60f;
        adRepeater.secondsRepeating = 90f;
        GameCanvas canvas = new GameObject("Canvas").AddComponent<GameCanvas>();
        game.gameCanvas = canvas;
        game.globalUpdate = globalUpdate;
        game.audioManager = audioManager;
        // Per-control energy rates: a closed door adds 0.002, the open camera 0.001 and a held
        // light 0.003. All three doors, the camera and one light sum to 0.006 + 0.001 + 0.003 =
        // 0.01, the value the tests check.
        canvas.cameraEnergySpeed = 0.001f;
        canvas.doorEnergySpeed = 0.002f;
        canvas.lightEnergySpeed = 0.003f;

        // Sounds
        GameObject audio = new GameObject("Audio", root);
        // Each sound is its own child of Audio. Random noise and button clicks start with no clip,
        // and the tests see them play clips named in the lists below.
        audioManager.ambiantSound = Sound("Ambient", audio, "Ambient Loop");
        audioManager.randomNoise = Sound("Random Noise", audio, null);
        audioManager.randomNoiseClips = Clips("Noise 1", "Noise 2", "Noise 3");
        audioManager.lightNoise = Sound("Light Noise", audio, "Light Hum");
        audioManager.buttonsClick = Sound("Buttons Click", audio, null);
        audioManager.doorOpenCloseClip = Clips("Door Close", "Door Open");
        audioManager.lightClickClip = new AudioClip("Light Click");
        audioManager.cameraClips = Clips("Camera Open", "Camera Switch", "Camera Close");
        canvas.as_CameraOn = Sound("Camera On", audio, "Camera Static");
        canvas.as_PlayLowBattery = Sound("Low Battery", audio, "Low Battery Alarm");
        game.as_FirstMonsterEntry = Sound("First Monster Entry", audio, "Scare");
        game.as_1stPrice = Voices("FirstPrize", audio);
        game.as_Baldi = Voices("Baldi", audio);
        game.as_Bully = Voices("Bully", audio);
        game.as_PlayTime = Voices("PlayTime", audio);
        game.as_Principal = Voices("Principal", audio);
        game.as_Sock = Voices("Sock", audio);
        game.as_Swheep = Voices("Mop", audio);

        // Monsters, in Game.MonsterType order
        string[] monsterNames = Enum.GetNames(typeof(Game.MonsterType));
        // Enum.GetNames sorts the names by their underlying value, so both lists hold one entry
        // per MonsterType member, Empty included, in value order. Every screamer image starts
        // hidden.
        game.monsterSprites = monsterNames.Select(n => new Sprite(n)).ToList();
        GameObject screamers = new GameObject("Screamers");
        game.screamerImages = monsterNames.Select(n => Hidden(Picture(n + " Screamer", screamers, n + " Screamer").gameObject)).ToList();

        // The office: three doors with their levers, lights and doorways
        GameObject office = new GameObject("Office");
        canvas.mainRoom = office;
        // The tests see this office Animator's Is Left/Center/Right Screamer bools change at game
        // over.
        game.animatorMainUI = office.AddComponent<Animator>();
        canvas.SideDoorLeverUp = new Sprite("Side Lever Up");
        canvas.SideDoorLeverDown = new Sprite("Side Lever Down");
        canvas.CenterDoorLeverUp = new Sprite("Center Lever Up");
        canvas.CenterDoorLeverDown = new Sprite("Center Lever Down");
        canvas.LeftDoorLever = Picture("Left Lever", office, "Side Lever Down");
        canvas.CenterDoorLever = Picture("Center Lever", office, "Center Lever Down");
        canvas.RightDoorLever = Picture("Right Lever", office, "Side Lever Up");
        // The handlers must follow the sides order, since index i ties each one to its toggle.
        Action<Toggle>[] doorChanges = { canvas.LeftDoorChange, canvas.CenterDoorChange, canvas.RightDoorChange };
        Room_Door[] doorRooms = new Room_Door[3];
        canvas.doorSprites = new List<Image>();
        game.go_s_MonsterPlaces = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            Toggle toggle = new GameObject(sides[i] + " Door", office).AddComponent<Toggle>();
            Action<Toggle> doorChange = doorChanges[i];
            // The listener drops the new bool and passes the toggle itself, so the handler reads
            // isOn from it. Both doorChange and toggle are fresh locals on each pass, so each
            // listener keeps its own door.
            toggle.onValueChanged.AddListener(_ => doorChange(toggle));
            canvas.doorToggles.Add(toggle);
            // The closed-door image starts disabled. The same Image goes to the canvas list and to
            // the doorway room below, so both act on one picture.
            Image door = Picture(sides[i] + " Door Closed", office, sides[i] + " Door Closed");
            door.enabled = false;
            canvas.doorSprites.Add(door);

            game.go_s_MonsterPlaces[i] = new GameObject(sides[i] + " Doorway", office);
            // Each doorway gets a Room_Door with two monster slots, flagged as a door room and
            // tied to that closed-door image.
            doorRooms[i] = RoomIn<Room_Door>(game.go_s_MonsterPlaces[i], sides[i] + " Doorway", 2);
            doorRooms[i].isDoorRoom = true;
            doorRooms[i].doorImage = door;
            // The tests expect holding this door's light to deactivate its darkness overlay.
            game.doorLights.Add(Picture(sides[i] + " Door Dark", office, "Darkness").gameObject);
            // Light ids 0–2 are the door lights in sides order; the room light below takes 3.
            new GameObject(sides[i] + " Light", office).AddComponent<CameraLightClick>().lightId = i;
        }
        game.roomDoor_Left = doorRooms[0];
        game.roomDoor_Center = doorRooms[1];
        game.roomDoor_Right = doorRooms[2];
        // roomScripts starts with the three doorway rooms at indices 0–2, and the camera rooms
        // follow. Room n therefore lands at index n + 2; for example, rooms 11 and 12 sit at 13
        // and 14.
        game.roomScripts.AddRange(doorRooms);

        // The cameras: thirteen rooms, watched one at a time, and the map with their buttons
        GameObject cameras = new GameObject("Cameras Canvas");
        // The map buttons are children of MapPic and the camera views are children of Camera View.
        // Both of those start hidden.
        game.camerasCanvas = cameras;
        Press("Camera", cameras, canvas.OpenCloseCamera);
        Press("Map", cameras, canvas.ShowOrHideMap);
        canvas.MapPic = Hidden(Picture("Map Pic", cameras, "Map").gameObject);
        canvas.cameraRooms = Hidden(new GameObject("Camera View", cameras));
        game.roomShadow = new Sprite("Room Shadow");
        for (int room = 1; room <= 13; room++)
        {
            // Copied for the same reason as dayNum. Cam 1 calls ChangeCamera(0) and Cam 13 calls
            // ChangeCamera(12).
            int camera = room - 1;
            Press("Cam " + room, canvas.MapPic, () => canvas.ChangeCamera(camera));
        }
        for (int room = 1; room <= 13; room++)
        {
            GameObject view = new GameObject("Cam View " + room, canvas.cameraRooms);
            // Only view 1 starts active, matching camera index 0. roomCameras, roomLights,
            // roomLightsSprites and the camera rooms in roomScripts are all filled in this same
            // order.
            view.SetActive(room == 1);
            canvas.roomCameras.Add(view);
            game.roomLights.Add(Picture("Room " + room, view, "Room Shadow"));
            game.roomLightsSprites.Add(new Sprite("Room " + room + " Lit"));
            // Rooms 11 and 12 hold four monsters each; every other room holds two.
            game.roomScripts.Add(RoomIn<Room>(view, "Room " + room, room == 11 || room == 12 ? 4 : 2));
        }
        // The room light sits under Camera View, so it is active in the hierarchy only while that
        // view is shown.
        new GameObject("Room Light", canvas.cameraRooms).AddComponent<CameraLightClick>().lightId = 3;

        // The battery, the clock and the night
        GameObject hud = new GameObject("HUD");
        canvas.batteryImage = Picture("Battery Bar", hud, "Battery");
        canvas.batteryText = Label("Battery", hud, "100%");
        canvas.comsumptionText = Label("Consumption", hud, "0%");
        canvas.timeTextHours = Label("Hours", hud, "00");
        canvas.timeTextMinutes = Label("Minutes", hud, "00");
        canvas.nightNumText = Label("Night", hud, "Night 1");
        Press("Pause", hud, () => canvas.Action_Pause(true));

        // The windows
        canvas.go_PanelPause = game.pauseCanvas = Hidden(Picture("Pause Panel", null, "Paused").gameObject);
        Press("Resume", canvas.go_PanelPause, () => canvas.Action_Pause(false));
        Press("Main Menu", canvas.go_PanelPause, canvas.Action_MainMenu);
        // The pause panel and the win window each have a button named Main Menu. GameObject.Find
        // skips inactive objects and both windows start hidden, so a lookup by that name finds the
        // button of whichever window is showing.
        canvas.nextNightWindow = Hidden(Picture("Next Night Window", null, "6 AM").gameObject);
        Press("Next Night", canvas.nextNightWindow, canvas.NextNightLoad);
        canvas.gameOverWindow = Hidden(Picture("Game Over Window", null, "Game Over").gameObject);
        Press("Try Again", canvas.gameOverWindow, canvas.Action_TryAgain);
        Press("Back To Menu", canvas.gameOverWindow, canvas.GameOverLoad);
        canvas.gameWinWindow = Hidden(Picture("Win Window", null, "You Win").gameObject);
        Press("Main Menu", canvas.gameWinWindow, canvas.Action_MainMenu);
    }

    /// <summary>
    /// A room script on the object, with a hidden image for each of its monster slots.
    /// </summary>
    static T RoomIn<T>(GameObject place, string name, int slots) where T : Room_Abs, new()
    {
        // The capacity and the slot images come from the same count. Slots are named '<name>
        // Monster 1' up to that count and start disabled, with no sprite.
        T room = place.AddComponent<T>();
        room.maxMonsterNum = slots;
        for (int i = 1; i <= slots; i++)
        {
            Image slot = Picture(name + " Monster " + i, place, null);
            slot.enabled = false;
            room.monsterPlaces.Add(slot);
        }
        return room;
    }

    static GameObject Hidden(GameObject gameObject)
    {
        gameObject.SetActive(false);
        return gameObject;
    }

    static Image Picture(string name, GameObject parent, string sprite)
    {
        Image image = new GameObject(name, parent).AddComponent<Image>();
        // A null sprite name gives an image with no sprite; any other name gets a new Sprite of
        // that name.
        image.sprite = sprite == null ? null : new Sprite(sprite);
        return image;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        Text label = new GameObject(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Press(string name, GameObject parent, Action onClick)
    {
        // The action is the new button's one listener. The button is returned so callers can add
        // components to its object.
        Button button = new GameObject(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static AudioSource Sound(string name, GameObject parent, string clip)
    {
        AudioSource source = new GameObject(name, parent).AddComponent<AudioSource>();
        // As in Picture, a null clip name leaves the source without a clip.
        source.clip = clip == null ? null : new AudioClip(clip);
        return source;
    }

    static AudioSource[] Voices(string monster, GameObject parent)
    {
        // Two sources per monster; each source's clip has the same name as its object.
        return new[] { 1, 2 }.Select(i => Sound(monster + " Voice " + i, parent, monster + " Voice " + i)).ToArray();
    }

    static List<AudioClip> Clips(params string[] names)
    {
        return names.Select(n => new AudioClip(n)).ToList();
    }
}
