/*
 * A creatable asset holding an ordered list of speaker-and-line entries, which MainMenuHandler
 * shows one at a time.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "SO_Dialogue", menuName = "FenraVan/SO_Dialogue")]
public class SO_Dialogue : ScriptableObject
{
    public List<DialogueEntry> dialogues = new();
}

[System.Serializable]
public class DialogueEntry
{
    public string characterName;
    public string dialogue;
   
}
