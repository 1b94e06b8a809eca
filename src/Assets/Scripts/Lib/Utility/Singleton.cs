/*
 * Creates one T on the first read of Instance and returns that same object afterwards.
 */
namespace Jalraren.Lib.Utility
{
    /// <summary>
    /// シングルトン (MonoBehaviourではない通常クラス用)
    /// 最初にInstanceを参照した時に生成し、以後同じインスタンスを返す
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        /// <summary>
        /// Static fields belong to each closed generic type, so every T has its own _instance.
        /// </summary>
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new T();
                }
                return _instance;
            }
        }
    }
}
