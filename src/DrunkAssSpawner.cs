/*
 * Scatters objects at random in a rectangle of ±cubeSize.x by ±cubeSize.y around the spawner. An
 * initial batch of wandering figures gets the player reference and is tracked in listObject, up to
 * maxDrunks. Trees and bottles are spawned untracked, and trees get a random size. Spawn is public
 * so that deliveries can add four figures per box later.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrunkAssSpawner : MonoBehaviour
{
    public GameObject drunkAssPrefab;
    public GameObject treePrefab;
    public GameObject bottlePrefab;
    public GameObject player;

    public List<GameObject> listObject;

    public Vector2 cubeSize = new Vector2(30f, 30f);
    public int numDrunks = 5;
    public int maxDrunks = 60;

    public int numTrees = 30;
    public int numBottles = 30;

    public float spawnTime = 15f;

    // Start is called before the first frame update
    void Start()
    {
        listObject = new List<GameObject>();

        Spawn(numDrunks);

        SpawnGameObjects(treePrefab, numTrees, 0.5f);
        SpawnGameObjects(bottlePrefab, numBottles);

    }

    public void Spawn(int num)
    {
        // The cap is checked before the loop and again on each pass, so a request for 20 with 55
        // tracked and a cap of 60 creates only 5.
        if (listObject.Count >= maxDrunks)
            return;

        for (int i = 0; i < num; i++)
        {
            if (listObject.Count >= maxDrunks)
                return;

            // Height is the spawner's y plus the prefab's own y.
            Vector3 pos = transform.position + new Vector3(Random.Range(-cubeSize.x, cubeSize.x), drunkAssPrefab.transform.position.y, Random.Range(-cubeSize.y, cubeSize.y));

            GameObject spawn = GameObject.Instantiate(drunkAssPrefab, pos, drunkAssPrefab.transform.rotation);
            // The reference is set before the new figure's Start runs, which reads the player's
            // PeoplePizzaControl.
            spawn.GetComponent<DrunkAssMovement>().player = player;
            listObject.Add(spawn);
        }
    }

    private void SpawnGameObjects(GameObject prefab, int num, float scaleDifference = 0)
    {
        for (int i = 0; i < num; i++)
        {

            // Every prefab uses drunkAssPrefab's height here, not its own.
            Vector3 pos = transform.position + new Vector3(Random.Range(-cubeSize.x, cubeSize.x), drunkAssPrefab.transform.position.y, Random.Range(-cubeSize.y, cubeSize.y));

            GameObject spawn = GameObject.Instantiate(prefab, pos, prefab.transform.rotation);
            if (scaleDifference > 0)
            {
                // With scaleDifference 0.5 the uniform scale falls between 0.5 and 1.5; the
                // default 0, used for bottles, keeps the prefab scale.
                float scale = Random.Range(1f - scaleDifference, 1f + scaleDifference);
                spawn.transform.localScale = new Vector3(scale, scale, scale);
            }
        }
    }
}
