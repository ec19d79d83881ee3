/*
 * An asset holding a title, an icon and a list of headed text sections, each with optional link
 * text and a URL.
 */
using UnityEngine;

public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;

    [System.Serializable]
    public class Section
    {
        public string heading, text;
        public string linkText, url;
    }

    public Section[] sections;
    public bool loadedLayout;
}
