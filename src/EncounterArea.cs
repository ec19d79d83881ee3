/*
 * A trigger volume that starts a card battle the first time the player enters it. It tells the
 * EncounterHandler to begin and freezes the player by zeroing both movement speeds. It spawns one
 * enemy per spawn point and registers each one in the handler's enemy list. Finally it points the
 * camera at camSpot.
 */
using System.Collections.Generic;
using UnityEngine;
using StarterAssets;

public class EncounterArea : MonoBehaviour
{
    public ThirdPersonController controller;
    public List<Transform> spawnPoints = new List<Transform>();
    public GameObject enemyPrefab;
    public GameObject enemies;
    public EncounterHandler handler;
    public bool triggered;
    public IsometricCameraHandler cameraHandler;
    public Transform camSpot;
    public bool winningEncounter;

    /// <summary>
    /// The triggered flag stops the battle from starting again when the player re-enters the
    /// volume.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player" && !triggered)
        {
            handler.StartEncounter(winningEncounter);
            controller.MoveSpeed = 0f;
            controller.SprintSpeed = 0f;
            foreach(Transform t in spawnPoints)
            {
                GameObject e = Instantiate(enemyPrefab, enemies.transform);
                e.transform.position = t.position;
                e.transform.rotation = t.rotation;
                // The prefab must carry an EncounterEnemy. The handler ends the battle once this
                // list becomes empty.
                EncounterHandler.instance.enemies.Add(e.GetComponent<EncounterEnemy>());
                cameraHandler.camTarget = camSpot;
                triggered = true;
            }
        }
    }
}
