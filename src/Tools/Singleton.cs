/*
 * Keeps the first awakened instance of T in Instance. Later instances destroy their GameObject,
 * and Instance resets to null when the kept instance is destroyed.
 */
using UnityEngine;

namespace Tools
{
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        //单例类的核心代码
        private static T _instance = null;

        public static T Instance => _instance; 

        protected virtual void Awake()
        {
            if (_instance != null)
            {
                Destroy(gameObject);
            }
            else
            {
                _instance = (T)this;
            }
        }

        private void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }
    }
}
