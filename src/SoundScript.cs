/*
 * Holds four AudioSource references for other scripts and has no behavior.
 */
using UnityEngine;

public class SoundScript : MonoBehaviour 
{
	public AudioSource SourceAmbient;
	public AudioSource SourceAction;
	public AudioSource SourceRND;
	public AudioSource SourceLight;
}
