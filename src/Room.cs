/*
 * A plain room that adds only the count decrease on removal to the base slot handling.
 */
using UnityEngine;

public class Room : Room_Abs
{
    public override void InitClass()
    {
        base.InitClass();
    }

    public override bool IsHavePlace()
    {
        if(_currentMonsterNum >= maxMonsterNum)
        {
            return false;
        }
        return true;
    }

    public override void PlaceNewMonster(Game.MonsterType _monsterType)
    {
        base.PlaceNewMonster(_monsterType);
    }

    public override void RemoveMonster(Game.MonsterType _monsterType)
    {
        base.RemoveMonster(_monsterType);
        // The base method clears the slot but leaves the count, so the count is lowered here.
        _currentMonsterNum--;
    }

    public override bool IsDoorClosed()
    {
        if (doorImage.IsActive())
        {
            return true;
        }
        return false;
    }
}
