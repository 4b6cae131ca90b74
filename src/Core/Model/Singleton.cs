/*
 * Gives any component type T one shared instance through a static Instance property, first looking
 * for an existing T in the scene and otherwise creating a new GameObject that carries T and
 * survives scene loads. Each closed type Singleton<T> has its own static cache, lock and quitting
 * flag, and once OnDestroy sets that flag every later Instance call returns null.
 */
using UnityEngine;

namespace Core.Model
{
    ///
    /// Inherit from this base class to create a singleton.
    //  e.g. public class MyClassName : Singleton<MyClassName> {}
    /// 
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        private static object _lock = new object();

        /// <summary>
        /// Set by OnDestroy of any instance of this component type and never reset.
        /// </summary>
        private static bool applicationIsQuitting = false;

        public static T Instance
        {
            get
            {
                // Once the instance is destroyed as the application quits, no new one is made.
                if (applicationIsQuitting)
                {
                    return null;
                }
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = (T)FindObjectOfType(typeof(T));

                        // With several objects of type T in the scene, the first one found is kept
                        // and returned, and no new object is created.
                        if (FindObjectsOfType(typeof(T)).Length > 1)
                        {
                            return _instance;
                        }

                        if (_instance == null)
                        {
                            GameObject singleton = new GameObject();
                            _instance = singleton.AddComponent<T>();
                            singleton.name = "(singleton) " + typeof(T).ToString();

                            // Keeps the created object, and so the cached instance, alive when a
                            // new scene loads.
                            DontDestroyOnLoad(singleton);
                        }
                    }

                    return _instance;
                }
            }
        }

        public void OnDestroy()
        {
            applicationIsQuitting = true;
        }
    }
}
