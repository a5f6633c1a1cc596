/*
 * A door room limited by its own capacity and by the game-wide doorMonsterCount. It also adds up,
 * in freeMonsterTime, how long the door stays open while a monster is placed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Room_Door : Room_Abs {

	private float freeMonsterTime;

	private float timePoint;


	public Room_Door():base()
	{
	}

	public override void InitClass()
	{
		base.InitClass();
	}

	public override bool IsHavePlace()
	{
		if (_currentMonsterNum >= maxMonsterNum)
		{
			return false;
		}

		// Blocks placement once two or more monsters are counted at doors.
		if (Game.This.doorMonsterCount > 1)
		{
			return false;
		}

		return true;
	}

	public override void PlaceNewMonster (Game.MonsterType _monsterType)
	{
		base.PlaceNewMonster (_monsterType);

		Game.This.doorMonsterCount++;

		freeMonsterTime = 0f;

		if (!IsDoorClosed())
		{
			timePoint = Time.time;
		}
	}

	public override void RemoveMonster (Game.MonsterType _monsterType)
	{
		base.RemoveMonster (_monsterType);

		Game.This.doorMonsterCount--;

		// The shared count drops at once. The room's own slot frees only after doorDelay seconds,
		// so IsHavePlace still sees it as full until then.
		Invoke("ClearRoomDelay", Game.This.settingManager.doorDelay);
	}

	void ClearRoomDelay()
	{
		_currentMonsterNum--;
	}

	public override bool IsDoorClosed ()
	{
		if (doorImage.IsActive())
		{
			return true;
		}

		return false;
	}

	public void DoorChange(bool _isOpen)
	{
		if (!_isOpen)
		{
			// Closing adds the time open since timePoint. For example, opened at 10 and closed at
			// 14 adds 4.
			freeMonsterTime += Time.time - timePoint;
		}
		else
		{
			timePoint = Time.time;
		}
	}
}
