/*
 * Pools inactive GameObjects by name and wraps Resources loading. A pull returns a matching pooled
 * object after reactivating it, or instantiates a new one named after its source so it can be
 * matched later. A push deactivates the object, sends SoftReset, parents it under a lazily created
 * "_genericPool" child and adds it to the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourceManager : MonoBehaviour
{
	public static ResourceManager instance = null;

    
    private Transform _genericPoolPos;
    private List<GameObject> _objPool = new List<GameObject>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    /// <summary>
    /// Created on first use as a child of this manager, so pooled objects share its lifetime.
    /// </summary>
    private Transform GetGenericPoolPos()
    {
        if (null == _genericPoolPos)
        {
            var go = new GameObject("_genericPool");
            go.transform.SetParent(transform);
            _genericPoolPos = go.transform;
        }
        return _genericPoolPos;
    }

    /// <summary>
    /// The pool key is the last path segment: "Fx/Hit/Spark" is matched as "Spark". Different paths
    /// ending in the same segment therefore share pooled objects. Renaming the new instance removes
    /// the "(Clone)" suffix so later lookups match.
    /// </summary>
    public GameObject PullObjFromPool(string path)
    {
        //실제로 path path가 아니라 name
        var splitted = path.Split('/');
        if (0 < splitted.Length)
        {
            var obj = FindObjFromPool(splitted[splitted.Length - 1]);
            if (null != obj)
            {
                _objPool.Remove(obj);
                obj.SetActive(true);
                return obj;
            }
        }
        var prefab = LoadAndInstantiate(path, typeof(GameObject)) as GameObject;
        prefab.name = splitted[splitted.Length - 1];
        return prefab;
    }

    /// <summary>
    /// Looks up by the prefab's name and names a new instance the same, keeping it poolable.
    /// </summary>
    public GameObject PullObjFromPool(GameObject go)
    {
        var obj = FindObjFromPool(go.name);
        if (null != obj)
        {
            _objPool.Remove(obj);
            obj.SetActive(true);
            return obj;
        }

        obj = GameObject.Instantiate(go);
        obj.name = go.name;
        return obj;
    }

    public GameObject FindObjFromPool(string name)
    {
        // Matches the exact name. The first match in list
        // order wins.
        return _objPool.Find(t => t.name == name);
    }

    /// <summary>
    /// Deactivation comes first, so the object is hidden before SoftReset runs. SoftReset is
    /// optional on the receiver.
    /// </summary>
    public void PushObjToPool(GameObject obj)
    {
        obj.SetActive(false);
        obj.SendMessage("SoftReset", SendMessageOptions.DontRequireReceiver);
        obj.transform.SetParent(GetGenericPoolPos());
        _objPool.Add(obj);
    }

    #region resource
    public static Object Load(string path)
	{
		return Resources.Load<Object>(path);
	}

	public static T Load<T>(string path) where T : UnityEngine.Object
	{
		return Resources.Load<T>(path);
	}

	public static Object Load(string path, System.Type type)
	{
		return Resources.Load(path, type);
	}

	/// <summary>
	/// Returns null when nothing exists at the path. Nothing is instantiated in that case.
	/// </summary>
	public static Object LoadAndInstantiate(string path, System.Type type, Vector3 position, Quaternion rotation)
	{
		Object _object = Resources.Load(path, type);
		if (_object != null)
			return GameObject.Instantiate(_object, position, rotation) ;
		return null;
	}

	public static Object LoadAndInstantiate(string path, System.Type type)
	{
		Object _object = Resources.Load(path, type);
		if (_object != null)
			return GameObject.Instantiate(_object);
		return null;
	}

    #endregion
}
