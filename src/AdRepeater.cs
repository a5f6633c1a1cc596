/*
 * Shows an interstitial ad after secondsFirst seconds, then again every secondsRepeating seconds.
 */
using UnityEngine;

public class AdRepeater : MonoBehaviour 
{
	public float secondsFirst;
    public float secondsRepeating;


	void Start () 
	{
		InvokeRepeating("_Repeate", secondsFirst, secondsRepeating);
	}
	
	void _Repeate()
	{		
		AdsController.This.MY_ShowInterstitial();           
	}
}
