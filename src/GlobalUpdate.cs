/*
 * Runs the night. It creates one Monster per configured slot, advances every monster each frame
 * and starts a move coroutine when a monster's stay ends. It drains the battery by the summed
 * consumption each frame and ticks a clock that ends the night after six in-game hours. GameCanvas
 * reports consumption changes through EditConsumption and receives battery, time, night-end and
 * game-over updates. A game over shows the screamer, then disables this component after a quarter
 * second, which stops the monster and battery updates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GlobalUpdate : MonoBehaviour
{
    /// <summary>
    /// Sum of all active energy rates, in battery fraction per second.
    /// </summary>
    public float _consumptionEnergy;
    public int nightDuration = 300; //StartDuration
    public int nightCount = 5;

    /// <summary>
    /// Runs from 1 (full) downward; reaching 0 or below triggers the power-out.
    /// </summary>
    private float _batteryEnergy = 1.0f;
    public int observRoom = -1;

    public List<Monster> monsters = new List<Monster>();

    private void Awake()
    {
        if (!GameObject.Find("SettingManager")) //Проверка на то, что меню было запущено через SceneManager
        {
            return;
        }

        // NextNight and the pause both set time scale to 0, so normal time is restored here.
        Time.timeScale = 1f;

        // Rooms must build their slot lists before any Monster exists, because the Monster
        // constructor places itself into one of them.
        for (int i = 0; i < Game.This.roomScripts.Count; i++)
        {
            Game.This.roomScripts[i].InitClass();
        }

        for (int i = Game.This.settingManager.GetNightMonsterCount(), j = 0; j < i; j++) //Датчик монстров
        {
            monsters.Add(new Monster(j));
        }
        StartCoroutine(NightTick()); //Запуск тика ночи
    }

    IEnumerator NightTick()
    {
        int steps = 24; //Кол-во обновлений за ночь, каждое по 15 минут
        // With the default 300 seconds each tick lasts 12.5 s, and 24 ticks of 15 minutes make six
        // hours.
        float tickStep = (float)nightDuration / steps;

        int hours = 0;
        int minutes = 0;
        while (true)
        {
            yield return new WaitForSeconds(tickStep);
            minutes += 15;
            if(minutes == 60)
            {
                hours++;
                minutes = 0;
            }
            Game.This.gameCanvas.UpdateTime(hours, minutes);
            // The sixth hour is reached on the 24th tick, which ends the night and stops the
            // coroutine.
            if (hours == 6)
            {
                NextNight();
                break;
            }
        }
    }

    public void NextNight() //Переход на новую ночь
    {
        Time.timeScale = 0.0f;
        Game.This.gameCanvas.NextNightActivate();
    }

    public void EditConsumption(float _delta) //Изменение затрат энергии
    {
        _consumptionEnergy += _delta;
        // Adding and later subtracting the same float rates can leave a tiny residue; snapping it
        // to zero stops Update from draining on rounding error.
        if(Mathf.Abs(_consumptionEnergy) < 0.00001f)
        {
            _consumptionEnergy = 0f;
        }

        Game.This.gameCanvas.EditBatteryData(_batteryEnergy, _consumptionEnergy);
    }
    
    void Update()
    {
        foreach(Monster _monster in monsters)
        {
            // TimeTick returns false only when a monster begins moving. It then returns true until
            // that move finishes, so each move coroutine starts once.
            if (!_monster.TimeTick())
            {
                StartCoroutine(_monster.NextRoom());
            }
        }

        if (_consumptionEnergy > 0f) //Если есть затраты энергии
        {
            // Example: a total rate of 0.01 per second empties a full battery in 100 seconds.
            _batteryEnergy -= (_consumptionEnergy * Time.deltaTime); //Вычитаю энергию
            if (_batteryEnergy <= 0.0f) //Проверка на окончание энергии
            {
                Debug.Log("ENERGY IS MISSING");
                Game.This.gameCanvas.DisableEnergy(); //Отмена всего, что может жрать энергию
                // DisableEnergy's own light calls change the total, so it is zeroed afterwards;
                // with zero consumption this block no longer runs.
                _consumptionEnergy = 0.0f; //Отменяю траты энергии
            }
            Game.This.gameCanvas.EditBatteryData(_batteryEnergy, _consumptionEnergy); 
        }
    }

    public void GameOver(Game.MonsterType type, int roomNum) //Если игрок проиграл
    {
        Game.This.camerasCanvas.SetActive(false);
        // Room numbers -3, -2 and -1 trigger the left, center and right screamer animations; any
        // other room only shows the image.
        switch (roomNum)
        {
            case -3:
                Game.This.animatorMainUI.SetBool("Is Left Screamer", true);
                break;
            case -2:
                Game.This.animatorMainUI.SetBool("Is Center Screamer", true);
                break;
            case -1:
                Game.This.animatorMainUI.SetBool("Is Right Screamer", true);
                break;
        }
        Game.This.screamerImages[(int)type].SetActive(true);
        // After 0.25 s the monster places are hidden, the game-over window opens and this
        // component is disabled, which ends Update.
        Invoke("_GameOverCont", 0.25f);
    }

    void _GameOverCont()
    {
        Game.This.go_s_MonsterPlaces[0].SetActive(false);
        Game.This.go_s_MonsterPlaces[1].SetActive(false);
        Game.This.go_s_MonsterPlaces[2].SetActive(false);
        Game.This.gameCanvas.GameOverActivate();
        enabled = false;
    }
}
