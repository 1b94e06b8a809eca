namespace Jalraren.Lib.Utility
{
    /// <summary>
    /// アニメーション再生の種類
    /// </summary>
    public enum PlayAnimationType
    {
        Replay = 0, // 再生中でも最初から再生し直す
        NotReplay,  // 同じアニメーションを再生中なら何もしない
    }
}
