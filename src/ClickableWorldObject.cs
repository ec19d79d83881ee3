/*
 * Lets a clicked world object become an encounter target and then asks the EncounterHandler to try
 * the player's move.
 */
using UnityEngine;

public class ClickableWorldObject : MonoBehaviour
{
    private void OnMouseDown()
    {
        if (EncounterHandler.instance.selectedCard)
        {
            // The first click always fills the first slot. A second slot is filled only for
            // two-enemy cards and only by a different object.
            if (EncounterHandler.instance.selectedEnemy == null)
            {
                EncounterHandler.instance.selectedEnemy = this;
            }
            else if(EncounterHandler.instance.selectedCard.preRequisite_Select2Enemies && EncounterHandler.instance.selectedEnemy2 == null && EncounterHandler.instance.selectedEnemy!=this)
            {
                EncounterHandler.instance.selectedEnemy2 = this;
            }
        }
        // This runs on every click, but ExecutePlayerMove does nothing while no card is selected.
        EncounterHandler.instance.ExecutePlayerMove();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
