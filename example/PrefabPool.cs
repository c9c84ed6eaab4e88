// The host's part (what Unity would do): the "Player" prefab that PhotonNetwork.Instantiate makes.
using UnityEngine;

public class PrefabPool : IPunPrefabPool
{
    public GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation)
    {
        if (prefabId != "Player")
        {
            Debug.LogError("No prefab named " + prefabId);
            return null;
        }
        GameObject player = new GameObject("Player");
        player.transform.position = position;
        player.AddComponent<PhotonView>();
        player.AddComponent<Player>();
        return player;
    }

    public void Destroy(GameObject gameObject)
    {
        Object.Destroy(gameObject);
    }
}
