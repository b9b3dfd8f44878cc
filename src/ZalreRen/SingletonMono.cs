/*
 * Two generic singleton bases. SingletonMono<T> records its instance in Awake, and UISingleton<T>
 * records its instance when OnOpen runs. Instance stays null until that moment. In SingletonMono,
 * each later Awake replaces the recorded instance, so the last object to wake wins.
 */
using UnityEngine;

namespace ZalreRen
{
    /// <summary>
    /// 单例类。
    /// </summary>
    public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;
        [HideInInspector]
        public Transform thisTran;
        public static T Instance
        {
            get
            {
                return _instance;
            }
        }

        public void Awake()
        {

            thisTran = this.transform;
            // GetComponent<T> returns the first T on this object. When T is the deriving class,
            // that is normally this component.
            _instance = thisTran.GetComponent<T>();
        }
    }

    /// <summary>
    /// UI面板单例类
    /// </summary>
    public class UISingleton<T> : UIBase where T : UIBase
    {
        private static T _instance;
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The error is only logged, and the null is still returned.
                    Debug.LogError("Must be call function of UISingleton.OnOpen");
                }
                return _instance;
            }
        }
        public override void OnOpen()
        {
            // A second panel that opens while another T is recorded is logged and not recorded.
            // Reopening the same panel passes this check.
            if ((_instance != null) && (_instance != this))
            {
                Debug.LogError("Already exist the singleton of" + typeof(T));
            }
            else
            {
                _instance = transform.GetComponent<T>();
            }
        }


    }
}
