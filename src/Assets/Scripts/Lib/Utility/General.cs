namespace Jalraren.Lib.Utility
{
    /// <summary>
    /// 汎用関数
    /// </summary>
    public static class General
    {
        /// <summary>
        /// value が min 以上 max 以下ならtrueを返す
        /// </summary>
        public static bool Limit(int value, int min, int max)
        {
            return min <= value && value <= max;
        }
    }
}
