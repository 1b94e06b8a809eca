/*
 * Plays named post effects on this object's ShaderPropertyFloatAnimationController components.
 * Each inspector table entry names a set of six optional parameter blocks, one per shader
 * property. Play(string) finds the entry, matches each block to the controller whose PropertyName
 * is that property, and plays the ones whose use flag is set. Play with several names queues them
 * in a coroutine that waits for all controllers to finish between effects. Start gathers the
 * controllers and resets them to their defaults, so Play depends on Start having run.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Jalraren.Game.Common;
using Jalraren.Game.Utility;
using Jalraren.Lib.Utility;
using UnityEngine;

namespace Jalraren.Game.Field.Effect
{
    /// <summary>
    /// ポストエフェクトアニメーションのエフェクトテーブルから動作させるアニメーションクラス
    /// </summary>
    public class PostEffectAnimator : MonoBehaviour
    {
        [System.Serializable]
        public class PostEffectParameter
        {
            /// <summary>エフェクト名</summary>
            [SerializeField]
            public string _name;

            /// <summary>輝度の使用</summary>
            [SerializeField]
            public bool _useBrightness;

            /// <summary>輝度の量をアニメーションのパラメーターに合わせて設定します</summary>
            [SerializeField]
            public ShaderPropertyFloatAnimationController.Parameter _brightness;

            /// <summary>コントラスト使用</summary>
            [SerializeField]
            public bool _useContrast;

            /// <summary>コントラストをアニメーションのパラメーターに合わせて設定します</summary>
            [SerializeField]
            public ShaderPropertyFloatAnimationController.Parameter _contrast;

            /// <summary>彩度の使用</summary>
            [SerializeField]
            public bool _useSaturate;

            /// <summary>彩度をアニメーションのパラメーターに合わせて設定します</summary>
            [SerializeField]
            public ShaderPropertyFloatAnimationController.Parameter _saturate;

            /// <summary>ネガポジの使用</summary>
            [SerializeField]
            public bool _useNega;

            /// <summary>ネガポジをアニメーションのパラメーターに合わせて設定します</summary>
            [SerializeField]
            public ShaderPropertyFloatAnimationController.Parameter _nega;

            /// <summary>横格子の使用</summary>
            [SerializeField]
            public bool _useTexW;

            /// <summary>横格子をアニメーションのパラメーターに合わせて設定します</summary>
            [SerializeField]
            public ShaderPropertyFloatAnimationController.Parameter _texW;

            /// <summary>縦格子の使用</summary>
            [SerializeField]
            public bool _useTexH;

            /// <summary>縦格子をアニメーションのパラメーターに合わせて設定します</summary>
            [SerializeField]
            public ShaderPropertyFloatAnimationController.Parameter _texH;
        }

        /// <summary>
        /// Filled only in Start, from components on this same GameObject, and empty until then.
        /// </summary>
        private List<ShaderPropertyFloatAnimationController> _list
            = new List<ShaderPropertyFloatAnimationController>();

        /// <summary>
        /// The effect table, searched by _name. List.Find returns the first match, so when names
        /// repeat, the later entries are never played.
        /// </summary>
        [SerializeField]
        private List<PostEffectParameter>
            _parameters = new List<PostEffectParameter>();

        void Start()
        {
            _list.AddRange(GetComponents<ShaderPropertyFloatAnimationController>());
            ResetDefault();
        }

        /// <summary>エフェクトテーブルに登録されたエフェクトのパラメータに基づいて、アニメーションを設定して再生します</summary>
        /// <param name="name">エフェクトテーブルに登録されているエフェクト名を指定してください</param>
        public void Play(string name)
        {
            // An unknown name leaves every controller as it was.
            var data
                = _parameters.Find(x => x._name == name);

            if(data != null)
            {
                // All six blocks follow the same pattern. Controllers whose flag is off are not
                // stopped or reset, and keep any animation already running.
                var target
                    = _list.Find(x => x.PropertyName == "_Brightness");
                if(data._useBrightness)
                {
                    target.SetParameter(data._brightness);
                    target.Play();
                }

                target
                    = _list.Find(x => x.PropertyName == "_Contrast");
                if(data._useContrast)
                {
                    target.SetParameter(data._contrast);
                    target.Play();
                }

                target
                    = _list.Find(x => x.PropertyName == "_Saturate");
                if(data._useSaturate)
                {
                    target.SetParameter(data._saturate);
                    target.Play();
                }

                target
                    = _list.Find(x => x.PropertyName == "_NegaFactor");
                if(data._useNega)
                {
                    target.SetParameter(data._nega);
                    target.Play();
                }

                target
                    = _list.Find(x => x.PropertyName == "_TexcelW");
                if(data._useTexW)
                {
                    target.SetParameter(data._texW);
                    target.Play();
                }

                target
                    = _list.Find(x => x.PropertyName == "_TexcelH");
                if(data._useTexH)
                {
                    target.SetParameter(data._texH);
                    target.Play();
                }
            }
        }

        /// <summary>エフェクトテーブルに登録された複数のエフェクトを順番に再生します</summary>
        /// <param name="nameList">エフェクトテーブルに登録されているエフェクト名を指定してください</param>
        public void Play(params string[] nameList)
        {
            // A call with a single string binds to Play(string) and starts at once. This overload
            // runs only for zero or several names, or for an explicit array.
            StartCoroutine(_play(nameList));
        }

        private IEnumerator _play(string[] nameList)
        {
            foreach(var name in nameList)
            {
                // Waits before every name, including the first, until all controllers are
                // complete. For Play("A", "B") while an effect is running: wait, start A, wait for
                // A to finish, then start B.
                while(!IsComplete())
                {
                    yield return null;
                }

                Play(name);
            }
        }

        /// <summary>アニメーションに登録された全てのアニメーションが完了かどうか返します</summary>
        /// <return>trueは全てのアニメーションが完了したことを返し、falseはアニメーションが完了していないことを返します</return>
        public bool IsComplete()
        {
            // All returns true on an empty list, so this reports complete when there are no
            // controllers, including before Start fills the list.
            return _list.All(x => x.IsComplete());
        }

        /// <summary>全てのテクスチャシェーダーのデフォルト値を読み込みます</summary>
        public void ResetDefault()
        {
            foreach(var component in _list)
            {
                component.ResetDefault();
            }
        }
    }
}
