/*
 * Holds an array of audio clips set in the Inspector; it has no behaviour.
 */
using UnityEngine;

public class ImageSoundArray : MonoBehaviour
{
	public AudioClip[] ImageDiminutiveClips;
}
