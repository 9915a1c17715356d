/*
 * Plays, as a one-shot on the required AudioSource, the first clip whose name equals the given
 * name; no match plays nothing.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioHelper : MonoBehaviour
{
    public AudioClip[] clips;

    public void PlayAudio(string name)
    {
        foreach(var clip in clips)
        {
            if(clip.name == name)
            {
                GetComponent<AudioSource>().PlayOneShot(clip);
                break;
            }
        }
    }
}
