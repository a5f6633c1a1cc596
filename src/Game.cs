/*
 * Holds scene-wide references and exposes them through the static This, which Awake sets first so
 * other components can reach the canvas, GlobalUpdate, audio, rooms and sounds. Awake sends the
 * player to the first scene when no SettingManager object exists. Otherwise it resets the static
 * scare flag and shows the night number. The class also stores which room the camera watches, for
 * Monster to compare with, and switches room and door light visuals.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class Game : MonoBehaviour
{
    public static Game This { get; private set; }

    public GameCanvas gameCanvas;
    public GlobalUpdate globalUpdate;
    public SettingsManager settingManager;
    public AudioManager audioManager;


    [Header("Sprites")]
    public List<Sprite> monsterSprites = new List<Sprite>();

    [Header("Scripts")]
    public Room_Door roomDoor_Left;
    public Room_Door roomDoor_Center;
    public Room_Door roomDoor_Right;
    public List<Room_Abs> roomScripts = new List<Room_Abs>();

    [Header("Objects")]
    public List<Image> roomLights = new List<Image>();
    public List<Sprite> roomLightsSprites = new List<Sprite>();
    public Sprite roomShadow;
    public List<GameObject> doorLights = new List<GameObject>();
    public List<GameObject> screamerImages = new List<GameObject>();

    public GameObject pauseCanvas;
    public GameObject camerasCanvas;
    public GameObject[] go_s_MonsterPlaces;

    public Animator animatorMainUI;

    public AudioSource as_FirstMonsterEntry;
    public AudioSource[] as_1stPrice;
    public AudioSource[] as_Baldi;
    public AudioSource[] as_Bully;
    public AudioSource[] as_PlayTime;
    public AudioSource[] as_Principal;
    public AudioSource[] as_Sock;
    public AudioSource[] as_Swheep;

    /// <summary>
    /// Watched room number, compared by Monster with its own room; it stays -100 until a camera
    /// opens.
    /// </summary>
    private int _observRoom = -100;
    
    public int doorMonsterCount = 0;

    /// <summary>
    /// Values 0 to 3 double as indices: the three doors index doorSprites and doorLights, and
    /// RoomLight marks the room light.
    /// </summary>
    public enum LightPlace
    {
        LeftDoor,
        CenterDoor,
        RightDoor,
        RoomLight
    }

    private void Awake()
    {
        This = this;

        if (!GameObject.Find("SettingManager")) //Проверка на то, что меню было запущено через SceneManager
        {
            // Returning here leaves settingManager unset; GlobalUpdate.Awake makes the same check
            // and skips its setup.
            SceneManager.LoadScene(0);
            return;
        }

        // Static field, so it keeps its value across scene loads unless reset here.
        CameraLightClick.isScared = false;
        
        settingManager = GameObject.Find("SettingManager").GetComponent<SettingsManager>(); //Настройки ночи
        gameCanvas.UpdateNightNum(settingManager.currentNight); //Установка номера ночи
    }

    public int GetObservRoom()
    {
        return _observRoom;
    }

    public void SetObservRoom(int _room)
    {
        // Stores the camera index plus one: camera 0 watches room 1, and -100 becomes -99.
        _observRoom = _room + 1;
    }

    /// <summary>
    /// The integer values index monsterSprites and screamerImages.
    /// </summary>
    public enum MonsterType
    {
        Empty = 0,
        Baldi = 1,
        FirstPrize = 2,
        Principal = 3,
        PlayTime = 4,
        Sock = 5,
        Bully = 6,
        Mop = 7
    }

    public void EnableRoomLight(bool _isOn, int _roomNum)
    {
        if(_isOn)
        {
            // Each room has its own lit sprite at the same index; turning the light off uses the
            // shared shadow sprite.
            roomLights[_roomNum].sprite = roomLightsSprites[_roomNum];
        }
        else
        {
            roomLights[_roomNum].sprite = roomShadow;
        }
    }

    public void EnableDoorLight(bool _isOn, int _doorNum)
    {
        // The door object is active while the light is off and hidden while it is on.
        doorLights[_doorNum].SetActive(!_isOn);
    }
}
