/*
 * Keeps a light on while the pointer is held and turns it off on release. On press it may set the
 * static isScared flag when exactly one monster stands at the lit, open door, and then plays the
 * first-entry sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraLightClick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public static bool isScared = false;
    public int lightId;

    public void OnPointerDown(PointerEventData eventData)
    {
        Game.This.gameCanvas.OnOffLight(true, lightId);
        // isScared is static and stays true over later presses, so the scare sound plays once
        // until Game.Awake or the menu and retry actions reset it.
        if (isScared)
        {
            return;
        }

        // Only door ids 0 to 2 index doorSprites. The room light, id 3, skips this check and
        // matches no case below.
        if (lightId < (int)Game.LightPlace.RoomLight && Game.This.gameCanvas.doorSprites[lightId].enabled) //Проверка на то, что дверь закрыта
        {
            return;
        }

        switch (lightId)
        {
            case (int)Game.LightPlace.LeftDoor:
                // Only a count of exactly one sets the flag; two or more monsters at the door
                // leave it false.
                isScared = Game.This.roomDoor_Left._currentMonsterNum == 1 ? true : false;
                break;
            case (int)Game.LightPlace.CenterDoor:
                isScared = Game.This.roomDoor_Center._currentMonsterNum == 1 ? true : false;
                break;
            case (int)Game.LightPlace.RightDoor:
                isScared = Game.This.roomDoor_Right._currentMonsterNum == 1 ? true : false;
                break;
        }
        if (isScared)
        {
            Game.This.as_FirstMonsterEntry.Play();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Game.This.gameCanvas.OnOffLight(false, lightId);
    }
}
