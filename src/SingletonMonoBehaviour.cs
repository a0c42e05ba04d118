/*
 * Gives each derived type T one lazily found instance: Instance returns the cached object, else
 * searches the scene, else builds a new GameObject named after T, and Awake destroys any copy that
 * is not that instance.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get 
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType<T>();

                if(_instance == null)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }

            return _instance;
        }
    }

    private GameObject _gameObject;
    protected GameObject GameObject
    {
        get
        {
            if (_gameObject == null)
            {
                _gameObject = this.gameObject;
            }
            return _gameObject;
        }
    }

    private Transform _transform;
    protected Transform Transform
    {
        get
        {
            if (_transform == null)
            {
                _transform = this.transform;
            }
            return _transform;
        }
    }

    protected virtual void Awake()
    {
        // Reading Instance here caches the first object found, so that copy survives and every
        // other one removes itself and its GameObject.
        if(Instance != this)
        {
            var go = this.gameObject;
            Destroy(this);
            Destroy(go);
            return;
        }
    }
}
