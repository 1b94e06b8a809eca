/*
 * Keeps an int only as its XOR with a random key that is replaced on every set; reading XORs the
 * two back together.
 */
namespace Jalraren.Lib.Utility
{
    /// <summary>
    /// メモリ改ざん対策の整数
    /// 値は鍵とのXORで保持し、設定のたびに鍵を変える
    /// </summary>
    public class XorCipherInt
    {
        private static readonly System.Random _random = new System.Random();

        private int _key;
        private int _cipher;

        public XorCipherInt() : this(0)
        {
        }

        public XorCipherInt(int value)
        {
            Value = value;
        }

        public int Value
        {
            // (v ^ k) ^ k gives v for any key k.
            get { return _cipher ^ _key; }
            set
            {
                _key = _random.Next();
                _cipher = value ^ _key;
            }
        }
    }
}
