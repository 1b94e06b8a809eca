/*
 * Abstract base for sequence steps. Awake and Start are empty hooks to override, and CanNext
 * returns true unless a subclass holds back the move to the next step.
 */
using Jalraren.Game.Field.Character;
using Jalraren.Game.Manager;
using Jalraren.Game.Field.Sequence;

namespace Jalraren.Game.Field.Sequence
{
    /// <summary>
    /// シーケンス動作
    /// </summary>
    public abstract class BaseSequence
    {
        public virtual void Awake() {}

        public virtual void Start() {}

        /// <summary>次のシーケンスに移動するかどうか</summary>
        /// <remarks>
        /// 描画、演出などの終了チェックに使用
        /// </remarks>
        public virtual bool CanNext() { return true; }
    }
}
