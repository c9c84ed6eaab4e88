using UnityEngine;

/// <summary>
/// Used to define a pool/factory to spawn objects, e.g. a client-side object pool.
/// </summary>
public interface IPunPrefabPool
{
    /// <summary>Called to spawn a networked object.</summary>
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);

    /// <summary>Called to destroy (or cache) a networked object.</summary>
    void Destroy(GameObject gameObject);
}
