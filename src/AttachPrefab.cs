using UnityEngine;
using Zenject;

/// <summary>
/// Holds a prefab and makes one injected copy of it as a child of this object.
/// </summary>
public class AttachPrefab : MonoBehaviour
{
    public GameObject prefab;

    [Inject]
    DiContainer _container;

    GameObject _instance;

    /// <summary>
    /// A second call replaces the earlier copy.
    /// </summary>
    public void Create()
    {
        if (_instance != null)
        {
            Destroy(_instance);
        }
        _instance = _container.InstantiatePrefab(prefab, transform);
    }

    public T Get<T>() where T : Component
    {
        return _instance.GetComponent<T>();
    }
}
