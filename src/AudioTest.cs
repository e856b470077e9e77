/*
 * Plays named clips from clipList through a pool of ten AudioSource components that Awake adds to
 * this GameObject. The static Instance points at the most recently awakened copy, so callers must
 * wait until Awake has run.
 */
using UnityEngine;

public class AudioTest : MonoBehaviour {
    public static AudioTest Instance;
    public AudioClip[] clipList;
    const int maxSound = 10;
    /// <summary>
    /// The array length must match maxSound, or the loops below will go out of range or leave
    /// sources unused.
    /// </summary>
    AudioSource[] source = new AudioSource[10];
	// Use this for initialization
	void Awake () {
        Instance = this;
        for (int i = 0; i < maxSound; i++)
        {
            source[i] = this.gameObject.AddComponent<AudioSource>() ;
        }
	}
    public void PlaySound(string clipName) {
        for (int j = 0; j < clipList.Length; j++)
        {
            AudioClip clip = clipList[j];
            // If several clips share this name, each match claims its own idle source.
            if (clip.name == clipName)
            {
                for (int i = 0; i < maxSound; i++)
                {
                    if (!source[i].isPlaying)
                    {
                        source[i].clip = clip;
                        source[i].Play();
                        // If all ten sources are busy, the clip is silently skipped.
                        break;
                    }
                }                
            }
        }

    }
    public void PlayVoice(string voiceName)
    {
        for (int j = 0; j < clipList.Length; j++)
        {
            AudioClip clip = clipList[j];
            if (clip.name == voiceName)
            {
                for (int i = 0; i < maxSound; i++)
                {
                    source[i].clip = clip;
                    source[i].pitch = 1f;
                    source[i].Play();
                    break;
                }
            }
        }
    }
}
