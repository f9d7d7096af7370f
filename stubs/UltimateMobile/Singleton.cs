// Stand-in for Ultimate Mobile's SA.Common.Pattern.Singleton: Instance finds the component or
// creates it on an object kept across scenes.
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour, new()
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    var go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                }
                return instance;
            }
        }
    }
}
