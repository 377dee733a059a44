/*
 * Spawns the character prefab whose index CharacterSelection saved in PlayerPrefs, and hands the
 * clone to GameManager as its player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class LoadCharacter : MonoBehaviour
{
    public GameObject[] characterPrefabs;
    public Transform spawnPoint;
    [SerializeField]
    private GameObject GameManagerr = null;
    void Awake()
    {
        // GetInt returns 0 when no key is saved, so the first prefab is used.
        int selectedCharacter = PlayerPrefs.GetInt("selectedCharacter");
        GameObject prefab = characterPrefabs[selectedCharacter];
        GameObject clone  = Instantiate(prefab, spawnPoint.position, Quaternion.identity);
        GameManagerr.GetComponent<GameManager>().player = clone;
    }
}
