/*
 * Drives the in-game interface and routes player actions to the rest of the game. Door toggles,
 * camera use and lights add or remove their energy rate through GlobalUpdate.EditConsumption, so
 * each on must be paired with an off to keep the total right. Opening or switching cameras tells
 * Game which room is watched, which makes monsters there stay longer. GlobalUpdate pushes battery,
 * time and night-end updates back here. Once DisableEnergy runs, the isHaveEnergy flag blocks
 * every later door, camera and light action. The pause, menu and retry handlers change time scale,
 * audio and scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameCanvas : MonoBehaviour
{
    public List<Image> doorSprites; //открытая или закрытая дверь
    public GameObject go_PanelPause;
    public GameObject cameraRooms;  //Отображаемая камера
    public GameObject mainRoom;     //Вид от первого лица
    public GameObject nextNightWindow;  //Окно перехода на новую ночь
    public GameObject gameOverWindow;   //Окно после потери
    public GameObject gameWinWindow;    //Окно после победы
    public Image batteryImage; //Спрайт батареи
    public Text batteryText;     //Процент батареи
    public Text comsumptionText;     //Текст затрат энергии
    public Text timeTextHours;
    public Text timeTextMinutes;
    public Text nightNumText; //Номер ночи
    [Header("BatterySettings")]
    public float cameraEnergySpeed, doorEnergySpeed, lightEnergySpeed;

    public AudioSource as_CameraOn;

    [Header("Levers")]
    public Sprite SideDoorLeverUp, SideDoorLeverDown, CenterDoorLeverDown, CenterDoorLeverUp;
    public Image LeftDoorLever, CenterDoorLever, RightDoorLever;

    /// <summary>
    /// Starts true and is set false only by DisableEnergy; nothing here sets it back, so a drained
    /// battery stays drained for this instance.
    /// </summary>
    private bool isHaveEnergy = true;

    private bool _isCameraWindow = false; //открыта камера сейчас
    private int _currentCamera = 0;       //Камера на которой сейчас находимся
    /// <summary>
    /// Set by the first low-battery warning so its sound plays only once.
    /// </summary>
    private bool _isPlayedLowBattery;
    public AudioSource as_PlayLowBattery;

    [Header("Map")]
    public GameObject MapPic;
    public List<GameObject> roomCameras = new List<GameObject>();
    public List<Toggle> doorToggles = new List<Toggle>();

    public void LeftDoorChange(Toggle _doorToggle) //Левая дверь
    {
        // Without energy the toggle is forced back off and nothing else changes, so no consumption
        // is added.
        if(!isHaveEnergy)
        {
            _doorToggle.isOn = false;
            return;
        }

        // An enabled door sprite marks the door as closed; CameraLightClick and DisableEnergy read
        // and reset the same sprite.
        doorSprites[0].enabled = _doorToggle.isOn; //Закрытие или открытие
        Game.This.audioManager.DoorClick(_doorToggle.isOn); //Звук
        if (_doorToggle.isOn) //Если закрыта
        {
            LeftDoorLever.sprite = SideDoorLeverUp; //Рычаг наверху
            // Closing adds doorEnergySpeed and opening subtracts it, so a close-then-open pair
            // returns the total to its former value.
            Game.This.globalUpdate.EditConsumption(doorEnergySpeed); //Траты энергии
        }
        else
        {
            LeftDoorLever.sprite = SideDoorLeverDown;
            Game.This.globalUpdate.EditConsumption(-doorEnergySpeed);
        }
    }

    public void CenterDoorChange(Toggle _doorToggle) //Центральная дверь
    {
        if (!isHaveEnergy)
        {
            _doorToggle.isOn = false;
            return;
        }

        doorSprites[1].enabled = _doorToggle.isOn;
        Game.This.audioManager.DoorClick(_doorToggle.isOn);
        if (_doorToggle.isOn)
        {
            CenterDoorLever.sprite = CenterDoorLeverUp;
            Game.This.globalUpdate.EditConsumption(doorEnergySpeed);
        }
        else
        {
            CenterDoorLever.sprite = CenterDoorLeverDown;
            Game.This.globalUpdate.EditConsumption(-doorEnergySpeed);
        }
    }

    public void RightDoorChange(Toggle _doorToggle) //Правая дверь
    {
        if (!isHaveEnergy)
        {
            _doorToggle.isOn = false;
            return;
        }

        doorSprites[2].enabled = _doorToggle.isOn;
        Game.This.audioManager.DoorClick(_doorToggle.isOn);
        if (_doorToggle.isOn)
        {
            RightDoorLever.sprite = SideDoorLeverDown;
            Game.This.globalUpdate.EditConsumption(doorEnergySpeed);
        }
        else
        {
            RightDoorLever.sprite = SideDoorLeverUp;
            Game.This.globalUpdate.EditConsumption(-doorEnergySpeed);
        }
    }

    public void OpenCloseCamera()
    {
        if (!isHaveEnergy)
        {
            return;
        }

        if (_isCameraWindow) //Если открыта, то закрыть
        {
            // Game stores -99, which moves the watched value off every camera's room number, since
            // those are camera index plus one.
            Game.This.SetObservRoom(-100);
            cameraRooms.SetActive(false);
            _isCameraWindow = false;
            Game.This.globalUpdate.EditConsumption(-cameraEnergySpeed);
            Game.This.audioManager.CameraClick(2);
        }
        else                //Если закрыта, то открыть
        {
            // _currentCamera is kept while the window is closed, so reopening resumes watching the
            // last chosen camera.
            Game.This.SetObservRoom(_currentCamera); //Наблюдение за комнатой
            cameraRooms.SetActive(true); //Активация камеры
            _isCameraWindow = true;
            Game.This.globalUpdate.EditConsumption(cameraEnergySpeed);
            Game.This.audioManager.CameraClick(0);
        }
    }

    public void ChangeCamera(int _newCamera)
    {
        if (!isHaveEnergy)
        {
            return;
        }

        // The old view is hidden before the index changes; _newCamera must be a valid roomCameras
        // index.
        roomCameras[_currentCamera].SetActive(false);
        _currentCamera = _newCamera;
        // Retargets the watched room at once, so the monster in the newly shown room gets the
        // observation effect from this frame.
        Game.This.SetObservRoom(_currentCamera);
        roomCameras[_currentCamera].SetActive(true);
        Game.This.audioManager.CameraClick(1);
        as_CameraOn.Play();
    }

    public void OnOffLight(bool _isOn, int _lightId)
    {
        if (!isHaveEnergy)
        {
            return;
        }

        // Each press adds lightEnergySpeed and each release removes it, matching
        // CameraLightClick's pointer-down and pointer-up events.
        if (_isOn)
        {
            Game.This.globalUpdate.EditConsumption(lightEnergySpeed);
        }
        else
        {
            Game.This.globalUpdate.EditConsumption(-lightEnergySpeed);
        }

        // The room light lights the room of the current camera; ids 0 to 2 go to the matching door
        // light.
        if (_lightId == (int)Game.LightPlace.RoomLight)
        {
            Game.This.EnableRoomLight(_isOn, _currentCamera);
        }
        else
        {
            Game.This.EnableDoorLight(_isOn, _lightId);
        }
        Game.This.audioManager.LightClick(_isOn);
    }

    public void DisableEnergy()
    {
        // Every door is opened in both its sprite and its toggle.
        doorSprites[0].enabled = false; doorToggles[0].isOn = false;
        doorSprites[1].enabled = false; doorToggles[1].isOn = false;
        doorSprites[2].enabled = false; doorToggles[2].isOn = false;
        Game.This.SetObservRoom(-100);
        cameraRooms.SetActive(false);
        _isCameraWindow = false;

        Debug.Log("DIsEnerg");

        // These calls run before isHaveEnergy is cleared, because OnOffLight returns at once
        // without energy. Their consumption changes are overwritten when GlobalUpdate zeroes the
        // total right after this call.
        OnOffLight(false, (int)Game.LightPlace.LeftDoor);
        OnOffLight(false, (int)Game.LightPlace.CenterDoor);
        OnOffLight(false, (int)Game.LightPlace.RightDoor);
        OnOffLight(false, (int)Game.LightPlace.RoomLight);

        isHaveEnergy = false;
    }

    public void EditBatteryData(float _value, float _consumption)
    {
        // _value is the battery fraction from 0 to 1 and is used directly as the fill. Above 0.2
        // the bar is green; at or below 0.2 it is red.
        batteryImage.fillAmount = _value;
        if (_value > 0.2f)
        {
            batteryImage.color = new Color(0f, 1f, 0f);
        }
        else
        {
            batteryImage.color = new Color(1f, 0f, 0f);
            if (!_isPlayedLowBattery)
            {
                _isPlayedLowBattery = true;
                as_PlayLowBattery.Play();
            }
        }
        // Example: a battery of 0.456 shows 46%, and a consumption of 0.5 shows 50%.
        batteryText.text = Mathf.Round(_value * 100f).ToString() + "%";
        comsumptionText.text = (_consumption * 100f).ToString() + "%";
    }

    public void UpdateTime(int _hours, int _minutes)
    {
        // NextTick passes hours from 0 to 6 only, so one leading zero gives two digits such as 05.
        // Minutes arrive as 0, 15, 30 or 45, and 0 is padded to 00.
        timeTextHours.text = "0" + _hours.ToString();
        if(_minutes == 0)
        {
            timeTextMinutes.text = "00";
        }
        else
        {
            timeTextMinutes.text = _minutes.ToString();
        }
    }

    public void UpdateNightNum(int _nightNum)
    {
        // Nights are counted from 0 internally, so night 0 shows as Night 1.
        nightNumText.text = "Night " + (_nightNum + 1).ToString();
    }

    public void NextNightActivate()
    {
        // Reached when the night clock ends; GlobalUpdate.NextNight has already frozen time.
        if (Game.This.settingManager.IsLastNight())
        {
            gameWinWindow.SetActive(true);
        }
        else
        {
            nextNightWindow.SetActive(true);
        }
    }

    public void NextNightLoad()
    {
        Game.This.settingManager.NextNight();
    }

    public void GameOverActivate()
    {
        gameOverWindow.SetActive(true);
    }

    public void GameOverLoad()
    {
        Game.This.settingManager.GameOver();
    }

    public void ShowOrHideMap()
    {
        MapPic.SetActive(!MapPic.activeSelf);
    }

    public void Action_Pause(bool isOn)
    {
        go_PanelPause.SetActive(isOn);
        if (isOn == true)
        {
            // A zero time scale halts the night clock, every WaitForSeconds, and the
            // deltaTime-based battery drain and monster timers.
            Time.timeScale = 0.0f;
            AudioListener.pause = true;
        }
        else
        {
            Time.timeScale = 1.0f;
            // On resume the listener stays paused only when the saved Is Sound value is not 1; a
            // missing key counts as sound on.
            bool isVolumeUp = PlayerPrefs.GetInt("Is Sound", 1) == 1 ? true : false;

            AudioListener.pause = !isVolumeUp;
        }
    }

    public void Action_MainMenu()
    {
        // The static scare flag and the night number outlive this scene, so both are reset before
        // loading.
        CameraLightClick.isScared = false;
        Game.This.settingManager.currentNight = 0;
        SceneManager.LoadScene("Menu");
    }

    public void Action_TryAgain()
    {
        CameraLightClick.isScared = false;
        Game.This.settingManager.currentNight = 0;
        SceneManager.LoadScene("Game");
    }
}
