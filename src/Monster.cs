/*
 * Tracks one monster's place on the settings map and decides when and where it moves. GlobalUpdate
 * calls TimeTick each frame. When the stay runs out, TimeTick returns false and GlobalUpdate runs
 * NextRoom as a coroutine. NextRoom moves the monster forward through outputs, or after a dead end
 * back through inputs for a random number of steps, waiting while a target room is full. Reaching
 * a door room starts a five-second countdown that ends the game while that door is open. List
 * indices are shared between mapPoints and Game.roomScripts, and static fields space out sounds
 * across all monsters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Monster
{
    private Game.MonsterType _monsterType;
    private float _currentMonsterStayTime;
    private Vector2 _currentMinMaxStayTime;
    /// <summary>
    /// Remaining steps to walk back through inputs; while above zero, NextRoom ignores outputs.
    /// </summary>
    private int _currentStepBack = 0;
    private Vector2 _currentMinMaxStepBack;

    private int _roomListId; //1-10 комнаты+мапинг двери  10-15 не дверные  15-16 коридоры  0-комната спавна
    private int _roomNum;

    /// <summary>
    /// Amount added to the stay time per second while the camera watches this monster's room.
    /// </summary>
    private int _observTime;

    private float _startDelay;

    private Coroutine _nextRoomGoingCoroutine;

    /// <summary>
    /// True while a NextRoom coroutine runs, so TimeTick keeps returning true and no second move
    /// starts.
    /// </summary>
    private bool isGoing = false;

    private Room_Door roomDoor;
    /// <summary>
    /// True while the monster is in a door room; this enables the game-over countdown.
    /// </summary>
    private bool screamingRoom = false;

    private float screamingTimer = 5f;

    public Monster(int _monsterId)
    {
        // Resets the static sound timer shared by all monsters, so the first sound is not held
        // back by the 20 s gap.
        lastMonsterSound = 0f;
        int _currentNight = Game.This.settingManager.currentNight;

        // Settings are indexed by night, then by the slot id passed from GlobalUpdate.
        var _currentSetting = Game.This.settingManager.monsterSettings[_currentNight][_monsterId];

        _monsterType = _currentSetting.monsterType;
        
        _roomNum = _currentSetting.startRoom;
        // Index of the mapPoints entry whose value is the start room. It also indexes roomScripts,
        // so both lists must be in the same order. No match gives -1, and the lookup below then
        // throws.
        _roomListId = Game.This.settingManager.mapPoints.FindIndex(x => x.value == _roomNum);
        _currentMinMaxStayTime = _currentSetting.minMaxStayTime;
        _currentMonsterStayTime = Random.Range(_currentMinMaxStayTime.x, _currentMinMaxStayTime.y);
        _startDelay = _currentSetting.startDelay;
        _currentMinMaxStepBack = _currentSetting.minMaxStepBack;
        _observTime = _currentSetting.observateTime;

        Game.This.roomScripts[_roomListId].PlaceNewMonster(_monsterType);
    }

    public bool TimeTick()
    {
        // Nothing, including the stay time, counts down until the start delay has passed.
        if(_startDelay > 0f)
        {
            _startDelay -= Time.deltaTime;
            return true;
        }

        if (_roomNum == Game.This.GetObservRoom()) //Если наблюдают
        {
            // While watched, the stay time grows instead of shrinking, which holds the monster in
            // place. With _observTime 2, ten seconds of watching add 20 seconds.
            _currentMonsterStayTime += _observTime * Time.deltaTime;
            return true;
        }

        if (isGoing)
        {
            return true;
        }

        _currentMonsterStayTime -= Time.deltaTime; //Идёт отсчёт времени
        
        // In a door room with the door open, a separate 5 s timer runs. Closing the door pauses
        // it, and only the next move resets it.
        if(screamingRoom && !roomDoor.IsDoorClosed())
        {
            screamingTimer -= Time.deltaTime;
            if(screamingTimer < 0f)
            {
                Game.This.globalUpdate.GameOver(_monsterType, _roomNum);
            }
        }

        // In a door room the stay is 10 s, so with the door open the 5 s timer expires first; with
        // the door closed the monster leaves after 10 s unless it is watched.
        if (_currentMonsterStayTime < 0f)
        {
            isGoing = true;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Static, so shared by every monster: the time and type of the last sound played.
    /// </summary>
    static public float lastMonsterSound = 0;
    static public Game.MonsterType lastMonsterType;

    public IEnumerator NextRoom()
    {
        // Cleared first; only the forward branch sets it again, so stepping back always leaves the
        // door state.
        screamingRoom = false;
        List<SettingsManager.MapPoint> _currentMapping = Game.This.settingManager.mapPoints;
        SettingsManager.MapPoint _currentRoom = _currentMapping[_roomListId];
        // Walking back: each call moves one room through a random input and uses up one step.
        if (_currentStepBack > 0)
        {
            int _inputLength = _currentRoom.input.Length; //Кол-во входов
            int _newRoomNum = _currentRoom.input[Random.Range(0, _inputLength)]; //Куда пойти из входов
            int _newListId = _currentMapping.FindIndex(x => x.value == _newRoomNum); //Перевод в ID
            // While no input room has space the monster waits in place, as for the outputs below.
            while (!Game.This.roomScripts[_newListId].IsHavePlace())
            {
                _newRoomNum = _currentRoom.input[Random.Range(0, _inputLength)];
                _newListId = _currentMapping.FindIndex(x => x.value == _newRoomNum);
                yield return new WaitForSeconds(0.5f);
            }
            Game.This.roomScripts[_roomListId].RemoveMonster(_monsterType);
            _roomNum = _newRoomNum;
            _roomListId = _newListId;
            Game.This.roomScripts[_roomListId].PlaceNewMonster(_monsterType);
            _currentStepBack--;
            MonsterSound();
        }
        else
        {
            int _outputLength = _currentRoom.output.Length;
            // A room with no outputs is a dead end, so the monster picks a step-back count and
            // leaves through an input.
            if (_outputLength == 0) //Если нет выходов, то попытка уйти и возврат
            {
                if (!Game.This.roomScripts[_roomListId].IsDoorClosed())
                {
                    
                }
                // The float result is truncated: a range of 2 to 4 gives 2 or 3, and gives 4 only
                // at the exact maximum.
                _currentStepBack = (int)Random.Range(_currentMinMaxStepBack.x, _currentMinMaxStepBack.y); //Количество необходимых обновлений для ухода-возврата
                int _inputLength = _currentRoom.input.Length;
                // The wait loop below is entered only when at least one input room has space.
                bool _isEmpty = false;
                for (int i = 0; i < _inputLength; i++)
                {
                    int _roomListNum = _currentMapping.FindIndex(x => x.value == _currentRoom.input[i]);
                    if (Game.This.roomScripts[_roomListNum].IsHavePlace())
                    {
                        _isEmpty = true;
                        break;
                    }
                }
                yield return new WaitForEndOfFrame();
                if (_isEmpty)
                {
                    int _newRoomNum = _currentRoom.input[Random.Range(0, _inputLength)];
                    int _newListId = _currentMapping.FindIndex(x => x.value == _newRoomNum);
                    while (!Game.This.roomScripts[_newListId].IsHavePlace())
                    {
                        _newRoomNum = _currentRoom.input[Random.Range(0, _inputLength)];
                        _newListId = _currentMapping.FindIndex(x => x.value == _newRoomNum);
                        yield return new WaitForSeconds(0.5f);
                    }
                    Game.This.roomScripts[_roomListId].RemoveMonster(_monsterType);
                    _roomNum = _newRoomNum;
                    _roomListId = _newListId;
                    Game.This.roomScripts[_roomListId].PlaceNewMonster(_monsterType);
                }
                else
                {
                    // No input has space, so the monster jumps to a random list index from 3 to
                    // Count−1 that has a free slot. Integer Random.Range excludes Count, and this
                    // loop retries without waiting.
                    int _newRoomListId = Random.Range(3, _currentMapping.Count);
                    while (!Game.This.roomScripts[_newRoomListId].IsHavePlace())
                    {
                        _newRoomListId = Random.Range(3, _currentMapping.Count);
                    }
                    Game.This.roomScripts[_roomListId].RemoveMonster(_monsterType);
                    _roomNum = _currentMapping[_newRoomListId].value;
                    _roomListId = _newRoomListId;
                    Game.This.roomScripts[_roomListId].PlaceNewMonster(_monsterType);
                }
                // Counts the move just made as the first step back.
                _currentStepBack--;
            }
            else //Если есть выходы, то переход в рандомный выход
            {
                int _newRoomNum = _currentRoom.output[Random.Range(0, _outputLength)]; //Куда пойти из выходов
                int _newListId = _currentMapping.FindIndex(x => x.value == _newRoomNum); //Перевод в ID
                while (!Game.This.roomScripts[_newListId].IsHavePlace())
                {
                    _newRoomNum = _currentRoom.output[Random.Range(0, _outputLength)];
                    _newListId = _currentMapping.FindIndex(x => x.value == _newRoomNum);
                    yield return new WaitForSeconds(0.5f);
                }
                Game.This.roomScripts[_roomListId].RemoveMonster(_monsterType);
                _roomNum = _newRoomNum;
                _roomListId = _newListId;
                Game.This.roomScripts[_roomListId].PlaceNewMonster(_monsterType);

                // Entering a door room arms the countdown and stores the room so TimeTick can
                // check its door.
                if (Game.This.roomScripts[_roomListId].isDoorRoom)
                {
                    roomDoor = (Room_Door)Game.This.roomScripts[_roomListId];
                    screamingRoom = true;
                }

                // Arrivals at a door are silent; other forward moves may play a sound.
                if(!screamingRoom)
                {
                    MonsterSound();
                }
            }
        }
        Debug.Log(_monsterType + " : " + _roomNum);
        // Sets the new stay time. It must follow the screamingRoom update, because the door-room
        // stay is chosen from that flag.
        UpdateTime();
        // Clearing the flag lets TimeTick count down again.
        isGoing = false;

        yield return null;
    }

    public void UpdateTime()
    {
        screamingTimer = 5f;
        if (screamingRoom)
        {
            _currentMonsterStayTime = 10f;
        }
        else
        {
            _currentMonsterStayTime = Random.Range(_currentMinMaxStayTime.x, _currentMinMaxStayTime.y);
        }
    }

    public void MonsterSound()
    {
        // Skips when this type made the last sound or when any monster sounded less than 20 s ago;
        // a stored time of 0 means no sound has played yet.
        if (lastMonsterType == _monsterType || (lastMonsterSound == 0f ? false : Time.time - lastMonsterSound < 20f))
        {
            return;
        }

        lastMonsterSound = Time.time;
        lastMonsterType = _monsterType;

        // Volume by room number: below 5 it is 1, 5 to 6 gives 0.8, 7 to 9 gives 0.6, 10 to 11
        // gives 0.4, and anything higher gives 0.2. Room 8 plays at 0.6.
        float hearValue = 0f;
        if (_roomNum < 5)
        {
            hearValue = 1f;
        }
        else if (_roomNum < 7)
        {
            hearValue = 0.8f;
        }
        else if (_roomNum < 10)
        {
            hearValue = 0.6f;
        }
        else if (_roomNum < 12)
        {
            hearValue = 0.4f;
        }
        else
        {
            hearValue = 0.2f;
        }

        // One random source from the type's array plays; Empty has no case and stays silent.
        switch (_monsterType)
        {
            case Game.MonsterType.FirstPrize:
                int fir_id = Random.Range(0, Game.This.as_1stPrice.Length);
                Game.This.as_1stPrice[fir_id].volume = hearValue;
                Game.This.as_1stPrice[fir_id].Play();
                break;
            case Game.MonsterType.Baldi:
                int bal_id = Random.Range(0, Game.This.as_Baldi.Length);
                Game.This.as_Baldi[bal_id].volume = hearValue;
                Game.This.as_Baldi[bal_id].Play();
                break;
            case Game.MonsterType.Bully:
                int bul_id = Random.Range(0, Game.This.as_Bully.Length);
                Game.This.as_Bully[bul_id].volume = hearValue;
                Game.This.as_Bully[bul_id].Play();
                break;
            case Game.MonsterType.PlayTime:
                int play_id = Random.Range(0, Game.This.as_PlayTime.Length);
                Game.This.as_PlayTime[play_id].volume = hearValue;
                Game.This.as_PlayTime[play_id].Play();
                break;
            case Game.MonsterType.Principal:
                int pri_id = Random.Range(0, Game.This.as_Principal.Length);
                Game.This.as_Principal[pri_id].volume = hearValue;
                Game.This.as_Principal[pri_id].Play();
                break;
            case Game.MonsterType.Sock:
                int soc_id = Random.Range(0, Game.This.as_Sock.Length);
                Game.This.as_Sock[soc_id].volume = hearValue;
                Game.This.as_Sock[soc_id].Play();
                break;
            case Game.MonsterType.Mop:
                int swh_id = Random.Range(0, Game.This.as_Swheep.Length);
                Game.This.as_Swheep[swh_id].volume = hearValue;
                Game.This.as_Swheep[swh_id].Play();
                break;
        }
    }
}
