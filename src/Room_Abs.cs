/*
 * Base for rooms on the map. Each room holds maxMonsterNum slots in currentMonsters, where Empty
 * means free, with a matching Image per slot in monsterPlaces. InitClass must run before placing.
 * PlaceNewMonster fills the last free slot and counts it, and IsHavePlace compares that count with
 * the maximum.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class Room_Abs : MonoBehaviour
{
    public List<Game.MonsterType> currentMonsters;
    public int maxMonsterNum, _currentMonsterNum;
    public List<Image> monsterPlaces = new List<Image>();
    public Image doorImage;
    public bool isDoorRoom;

    public virtual void InitClass()
    {
        currentMonsters = new List<Game.MonsterType>();
        for (int i = 0; i < maxMonsterNum; i++)
        {
            currentMonsters.Add(Game.MonsterType.Empty);
        }
    }

    public virtual bool IsHavePlace()
    {
        if (_currentMonsterNum >= maxMonsterNum)
        {
            return false;
        }
        return true;
    }

    public virtual void PlaceNewMonster(Game.MonsterType _monsterType)
    {
        // Searches backward from the last slot for an Empty one; if no slot is free, nothing
        // changes and the count stays the same.
        int _monsterPlace = currentMonsters.Count - 1;
        while (Game.MonsterType.Empty != currentMonsters[_monsterPlace])
        {
            _monsterPlace--;
            if (_monsterPlace < 0)
            {
                return;
            }
        }
        _currentMonsterNum++;
        currentMonsters[_monsterPlace] = _monsterType;
        // The type's integer value indexes Game.monsterSprites.
        monsterPlaces[_monsterPlace].sprite = Game.This.monsterSprites[(int)_monsterType];
        monsterPlaces[_monsterPlace].enabled = true;
    }

    public virtual void RemoveMonster(Game.MonsterType _monsterType)
    {
        int _monsterPlace = currentMonsters.Count - 1;
        // Clears the last slot holding this type; if no slot holds it, nothing changes.
        while (currentMonsters[_monsterPlace] != _monsterType)
        {
            _monsterPlace--;
            if (_monsterPlace < 0)
            {
                return;
            }
        }
        // The count is not lowered here; subclasses such as Room do that.
        currentMonsters[_monsterPlace] = Game.MonsterType.Empty;
        monsterPlaces[_monsterPlace].sprite = Game.This.monsterSprites[(int)Game.MonsterType.Empty];
        monsterPlaces[_monsterPlace].enabled = false;
    }

    public virtual bool IsDoorClosed()
    {
        // IsActive is true only when the image is enabled and its object is active in the
        // hierarchy.
        if (doorImage.IsActive())
        {
            return true;
        }
        return false;
    }
}
