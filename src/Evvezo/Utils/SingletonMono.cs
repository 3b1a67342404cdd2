using UnityEngine;

namespace Evvezo.Utils
{
    /// <summary>
    /// The component that registered itself in its Awake, else a new GameObject with T added.
    /// </summary>
    public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null) new GameObject(typeof(T).Name).AddComponent<T>();
                return instance;
            }
        }

        protected virtual void Awake()
        {
            instance = this as T;
        }
    }
}
