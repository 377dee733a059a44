/*
 * Keeps a track of tiles ahead of the player. Seven tiles are placed at start in 20-unit steps
 * along z. Each time the player gets far enough ahead, one new tile is spawned at the end and the
 * oldest is destroyed. A counter decides when a fixed tile is placed instead of a random one, and
 * QuizDB's flag picks prefab 3 or prefab 4 for it.
 */
using System.Collections.Generic;
using UnityEngine;
public class TileManager : MonoBehaviour
{
    public GameObject[] tilePrefabs;
    private Transform playerTransform;
    private float spawnZ ;
    private float tileLength = 20f;
    private float safezone = 30f;
    private int amnTilesOnScreen = 7;
    private int lastPrefabIndex = 0;
    private QuizDB DB;
    private int cont;

    private List<GameObject> activeTiles;
    // Start is called before the first frame update
    void Start()
    {
        DB = GameObject.FindObjectOfType<QuizDB>();
        activeTiles=new List<GameObject>();
        playerTransform=GameObject.FindGameObjectWithTag("Player").transform;

        // The first two tiles use prefab 0 and the sixth uses prefab 3; the rest are random.
        for (int i =0; i< amnTilesOnScreen;i++){
            if(i<2){
                SpawnTile(0);
            }else{
                if(i==5){
                    SpawnTile(3);
                }else{
                    SpawnTile();
                }
            }
        }
        // Each spawn incremented cont, so it is reset to 2 here, which makes the first spawn in
        // Update place the fixed tile.
        cont=2;
    }

    // Update is called once per frame
    void Update()
    {
        // Spawns once the player is more than safezone past the start of the kept window, e.g.
        // after seven tiles spawnZ is 140 and 140 - 7*20 = 0, so the first spawn happens when z
        // passes 30.
        if((playerTransform.position.z- safezone)> (spawnZ - amnTilesOnScreen*tileLength))
        {
            if (cont==2){
                // With PreStayInBoss set, prefab 4 is placed and cont is not reset, so it passes 2
                // and later tiles are random.
                if(DB.PreStayInBoss==true){
                    SpawnTile(4);
                }else{
                    // Otherwise prefab 3 is placed and cont goes back to 0; two random spawns
                    // bring it back to 2, so every third new tile is prefab 3.
                    SpawnTile(3);
                    cont=0;
                }
            }else{
                SpawnTile();
            }
                DeleteTile();
        }
    }
    private void SpawnTile(int prefabIndex = -1)
    {
        GameObject go;
        if (prefabIndex == -1){
            
            go = Instantiate(tilePrefabs[RandomPrefabIndex()]);
        }else{
             go = Instantiate(tilePrefabs[prefabIndex]);
        }
       
        go.transform.SetParent(transform);
        go.transform.position = Vector3.forward * spawnZ;
        spawnZ += tileLength;
        activeTiles.Add(go);
        cont ++;
    }

    private void DeleteTile(){
        Destroy(activeTiles[0]);
        activeTiles.RemoveAt(0);
    }

    private int RandomPrefabIndex(){
        if(tilePrefabs.Length <= 1)
            return 0;
        int randomIndex = lastPrefabIndex;
        // Random picks avoid prefabs 3 and 4 and the previously picked index.
        while(randomIndex==lastPrefabIndex || randomIndex==4 || randomIndex==3)
        {
            randomIndex = Random.Range(0,tilePrefabs.Length);
        }
        lastPrefabIndex = randomIndex;
        return randomIndex;
    }
}
