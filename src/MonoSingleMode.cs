/*
 * Singleton base: Awake stores the component in the static mInstance, so the last one awoken wins.
 */
using UnityEngine;

namespace Selrelia.Tools.UI
{
    /// <summary>
    /// 场景中唯一的组件，Awake时记录实例
    /// </summary>
    public class MonoSingleMode<T> : MonoBehaviour where T : MonoSingleMode<T>
    {
        public static T mInstance;

        protected virtual void Awake()
        {
            mInstance = (T)this;
        }
    }
}
