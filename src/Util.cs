/*
 * Pairs of ground material and audio clip are built into a lookup. FootstepSoundDictItem holds one
 * pair, FootstepSounDict keeps a serialized array of them, and ToDictionary builds a Dictionary
 * keyed by material. Util's Start converts footstepSoundsObj into footstepSounds.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FootstepSoundDictItem
{
    [SerializeField]
    public GroundMaterial groundMat;
    [SerializeField]
    public AudioClip soundClip;
}


[System.Serializable]
public class FootstepSounDict
{
    [SerializeField]
    private FootstepSoundDictItem[] dictionaryItems;

    /// <summary>
    /// Each material may appear only once in the array; Dictionary.Add throws ArgumentException on
    /// a duplicate key, and an empty array yields an empty dictionary.
    /// </summary>
    public Dictionary<GroundMaterial, AudioClip> ToDictionary() { 
        Dictionary<GroundMaterial, AudioClip> d = new Dictionary<GroundMaterial, AudioClip>();
        foreach (var DictItem in dictionaryItems) {
            d.Add(DictItem.groundMat, DictItem.soundClip);
        }
        return d;
    }
}

public class Util : MonoBehaviour
{
    /// <summary>
    /// Map Ground Material types on soundclip
    /// </summary>
    [SerializeField]
    public Dictionary<GroundMaterial, AudioClip> footstepSounds;
    [SerializeField]
    private FootstepSoundDictItem footstepItem;
    [SerializeField]
    private FootstepSounDict footstepSoundsObj;

	void Start() {
        // footstepSounds stays unset until Start, so nothing should read it earlier.
        footstepSounds = footstepSoundsObj.ToDictionary();
    }
}
