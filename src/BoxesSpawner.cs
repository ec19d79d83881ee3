/*
 * Spawns num boxes at scene start, each with a random colour and size, and reloads the first build
 * scene when R is pressed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BoxesSpawner : MonoBehaviour
{
    public int num;
    public float maxSize;
    public float minSize;
    public GameObject boxPrefab;
    public List<Color> colors;

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < num; i++)
        {
            // Boxes land inside a circle of radius 5 around the world origin. colors needs at
            // least one entry, or the colour pick indexes an empty list.
            var box = Instantiate(boxPrefab, Random.insideUnitCircle * 5, Quaternion.identity);
            box.GetComponent<SpriteRenderer>().color = colors[Random.Range(0, colors.Count)];
            box.transform.localScale = Vector3.one * Random.Range(minSize, maxSize);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            SceneManager.LoadScene(0);
        }
    }
}
