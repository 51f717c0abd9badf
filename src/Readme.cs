using UnityEngine;
using System;

/// <summary>
/// Used to hold readme information for the Readme example files.
/// </summary>
[Serializable]
public class Readme : ScriptableObject {
    public Texture2D icon;
    public string title;
    public Section[] sections;
    /// <summary>
    /// A flag kept with the asset; nothing here reads it.
    /// </summary>
    public bool loadedLayout;
    
    [Serializable]
    public class Section {
        public string heading, text, linkText, url;
    }
}
