namespace Jalraren.Lib.Utility
{
    /// <summary>
    /// アニメーションの再生モード
    /// </summary>
    public enum PlayMode
    {
        Once = 0,   // 1回だけ再生
        Loop,       // 最後まで再生したら最初から繰り返す
    }
}
