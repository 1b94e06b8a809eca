/*
 * Counts a value of any type from a start toward an end by a step, taking all arithmetic and
 * comparisons from an Operator<T> object, because C# generics cannot apply + or < to T directly.
 * Counter<T> keeps the range, the step and the current count. Each Update adds the step and clamps
 * an overshooting count to the end, so that isEnd, which tests exact equality, becomes true.
 * GetRatio turns the count into a progress fraction. CustomOperatorN and CustomOperatorF implement
 * Operator<T> for int and float.
 */
namespace Jalraren.Lib.Utility
{
    public class Counter<T>
    {
        /// <summary>
        /// Start of the range. GoToStart returns the count here, and Update compares it with _end
        /// to tell whether the count runs upward or downward.
        /// </summary>
        T _start;
        T _end;
        /// <summary>
        /// Amount added on each Update. Update(T) replaces it, and the new step is kept for later
        /// parameterless Update calls.
        /// </summary>
        T _step;

        /// <summary>
        /// Supplies every addition, subtraction, comparison and float conversion the counter
        /// performs.
        /// </summary>
        Operator<T> _customOperator;

        /// <summary>
        /// Current position. It stays between _start and _end as long as the step moves toward
        /// _end, because Update clamps any overshoot.
        /// </summary>
        T _count;

        public Counter(T start, T end, T step, Operator<T> op)
        {
            _customOperator = op;
            
            // Initialize sets the count to start, so a new counter reports isEnd at once if start
            // equals end.
            Initialize(start, end, step);
        }

        /// <summary>
        /// Uses exact equality. For floats the count reaches it because Update clamps an overshoot
        /// to _end, not because the sum lands on it.
        /// </summary>
        public bool isEnd { get { return _customOperator.Equal(_count, _end); } }

        public T count
        {
            get { return _count; }
            private set { _count = value; }
        }

        /// <summary>
        /// カウントの更新
        /// </summary>
        public void Update()
        {
            // Once the count has ended, further calls leave it alone, so calling Update every
            // frame after the end changes nothing.
            if (this.isEnd)
                return;

            this._count = this._customOperator.Add(this._count, this._step);

            // Upward range. With start 0, end 1 and step 0.3 the count goes to about 0.3, 0.6 and
            // 0.9, then to 1.2, which is clamped to 1 and ends the count.
            if (_customOperator.Less(_start, _end) && _customOperator.Less(_end, this._count))
            {
                this._count = this._end;
            }
            else if (_customOperator.Greater(_start, _end) && _customOperator.Less(this._count, _end))
            {
                // Downward range, which needs a negative step. With start 1, end 0 and step -0.4
                // the count goes to 0.6 and 0.2, then to -0.2, which is clamped to 0.
                this._count = this._end;
            }
        }

        /// <summary>
        /// Suits a step that changes on each call, such as a frame time. The step is stored before
        /// counting.
        /// </summary>
        public void Update(T step)
        {
            this._step = step;
            Update();
        }

        /// <summary>
        /// カウンター初期化
        /// </summary>
        public void Initialize(T start, T end, T step)
        {
            _start = start;
            _end = end;
            // Resetting the count here makes Initialize also a restart. GoToStart restarts too,
            // but keeps the range and the step.
            _count = start;
            _step = step;
        }

        /// <summary>
        /// カウント開始位置に移動
        /// </summary>
        public void GoToStart()
        {
            this._count = this._start;
        }

        /// <summary>
        /// 経過割合を返します
        /// </summary>
        /// <param name="reverse">trueで逆方向のカウントになります</param>
        public float GetRatio(bool reverse = false)
        {
            // Progress is 1 - (end - count) / (end - start). With start 0, end 2 and count 0.5
            // that is 1 - 1.5 / 2 = 0.25, and reverse gives 0.75.
            var d = _customOperator.Sub(_end, _start);
            var c = _customOperator.Sub(_end, _count);

            // Both differences become floats before dividing, so an int counter still yields a
            // fractional ratio. When end equals start the divisor is 0, and float division gives
            // NaN or infinity rather than an exception.
            var b = _customOperator.CastF(d);
            var n = _customOperator.CastF(c);

            return reverse ? n / b : 1 - n / b;
        }
    }

    /// <summary>
    /// カスタム演算子の基底クラス
    /// </summary>
    public abstract class Operator<T>
    {
        /// <summary>
        /// Counter calls only Add and Sub from this group. Res returns the % remainder in
        /// CustomOperatorN and CustomOperatorF.
        /// </summary>
        public abstract T Add(T a, T b);
        public abstract T Sub(T a, T b);
        public abstract T Mul(T a, T b);
        public abstract T Div(T a, T b);
        public abstract T Res(T a, T b);

        /// <summary>
        /// Counter calls Greater, Less and Equal; the other comparisons are not called by it.
        /// </summary>
        public abstract bool Greater(T a, T b);
        public abstract bool Less(T a, T b);
        public abstract bool GreaterEqual(T a, T b);
        public abstract bool LessEqual(T a, T b);
        public abstract bool Equal(T a, T b);
        public abstract bool NotEqual(T a, T b);

        /// <summary>
        /// CastF feeds GetRatio; CastN is not called by Counter.
        /// </summary>
        public abstract int CastN(T a);
        public abstract float CastF(T a);
    }

    /// <summary>
    /// 演算子
    /// </summary>
    public class CustomOperatorN : Operator<int>
    {
        /// <summary>
        /// 加算
        /// </summary>
        public override int Add(int a, int b) { return a + b; }
        /// <summary>
        /// 減算
        /// </summary>
        public override int Sub(int a, int b) { return a - b; }
        /// <summary>
        /// 乗算
        /// </summary>
        public override int Mul(int a, int b) { return a * b; }
        /// <summary>
        /// 除算
        /// </summary>
        public override int Div(int a, int b) { return a / b; }
        /// <summary>
        /// 余り
        /// </summary>
        public override int Res(int a, int b) { return a % b; }

        /// <summary>
        /// 大きい
        /// </summary>

        public override bool Greater(int a, int b) { return a > b; }
        /// <summary>
        /// 小さい
        /// </summary>
        public override bool Less(int a, int b) { return a < b; }
        /// <summary>
        /// 大きい又は等しい
        /// </summary>
        public override bool GreaterEqual(int a, int b) { return a >= b; }
        /// <summary>
        /// 小さい又は等しい
        /// </summary>
        public override bool LessEqual(int a, int b) { return a <= b; }
        /// <summary>
        /// 等しい
        /// </summary>
        public override bool Equal(int a, int b) { return a == b; }
        /// <summary>
        /// 等しくない
        /// </summary>
        public override bool NotEqual(int a, int b) { return !(a == b); }

        /// <summary>
        /// 整数に変換
        /// </summary>
        public override int CastN(int a) { return a; }
        /// <summary>
        /// 浮動小数点数に変換
        /// </summary>
        public override float CastF(int a) { return a; }
    }

    /// <summary>
    /// 演算子
    /// </summary>
    public class CustomOperatorF : Operator<float>
    {
        /// <summary>
        /// 加算
        /// </summary>
        public override float Add(float a, float b) { return a + b; }
        /// <summary>
        /// 減算
        /// </summary>
        public override float Sub(float a, float b) { return a - b; }
        /// <summary>
        /// 乗算
        /// </summary>
        public override float Mul(float a, float b) { return a * b; }
        /// <summary>
        /// 除算
        /// </summary>
        public override float Div(float a, float b) { return a / b; }
        /// <summary>
        /// 余り
        /// </summary>
        public override float Res(float a, float b) { return a % b; }

        /// <summary>
        /// 大きい
        /// </summary>

        public override bool Greater(float a, float b) { return a > b; }
        /// <summary>
        /// 小さい
        /// </summary>
        public override bool Less(float a, float b) { return a < b; }
        /// <summary>
        /// 大きい又は等しい
        /// </summary>
        public override bool GreaterEqual(float a, float b) { return a >= b; }
        /// <summary>
        /// 小さい又は等しい
        /// </summary>
        public override bool LessEqual(float a, float b) { return a <= b; }
        /// <summary>
        /// 等しい
        /// </summary>
        public override bool Equal(float a, float b) { return a == b; }
        /// <summary>
        /// 等しくない
        /// </summary>
        public override bool NotEqual(float a, float b) { return !(a == b); }

        /// <summary>
        /// 整数に変換
        /// </summary>
        public override int CastN(float a) { return (int)a; }
        /// <summary>
        /// 浮動小数点数に変換
        /// </summary>
        public override float CastF(float a) { return a; }

    }
}
