/*
 * Applies the graphic level as a post effect. It swaps the material on the screen image and turns
 * effect cameras on or off by name. Start gathers every camera under the object tagged "Cameras"
 * and applies the saved level. OptionMenuController.ChangeGraphic calls ChangePostEffectProcess
 * again when the level changes.
 */
using Jalraren.Lib.Utility;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Jalraren.Game.UI
{
    public class ScreenController : MonoBehaviour
    {
        /// <summary>スクリーン画像</summary>
        [SerializeField]
        private MaskableGraphic _screenImage = null;

        /// <summary>ポストエフェクト用マテリアル</summary>
        [SerializeField]
        private List<Material> _postEffectMaterialList = null;
        /// <summary>
        /// Filled once in Start. A call to ChangePostEffectProcess before then finds no cameras to
        /// switch.
        /// </summary>
        private List<Camera> _cameras = new List<Camera>();

        void Start()
        {
            // エフェクトカメラ取得
            var _EffectCameras = GameObject.FindGameObjectWithTag("Cameras");
            this._cameras.AddRange(_EffectCameras.GetComponentsInChildren<Camera>());

            GameOption.Graphic level = Singleton<GameStatus>.Instance.GameOption.GraphicLevel;

            // ポストエフェクトの切り替え
            this.ChangePostEffectProcess(level);
        }
        
        /// <summary>
        /// ポストエフェクト処理切り替え
        /// </summary>
        /// <param name="level">グラフィックレベル</param>
        public void ChangePostEffectProcess(GameOption.Graphic level)
        {
            // Converts the one-based level to a list index, so a level with numeric value 1
            // selects the first material.
            int index = (int)level - 1;

            // Work is done only when the index passes General.Limit against the list bounds and
            // the material differs from the current one. Re-selecting the same level changes
            // nothing.
            if (General.Limit(index, 0, _postEffectMaterialList.Count - 1)
                && _screenImage.material != _postEffectMaterialList[index])
            {
                _screenImage.material = _postEffectMaterialList[index];

                foreach (var camera in this._cameras)
                {
                    // Every camera is turned on first, then the ones not needed for this level are
                    // turned off.
                    camera.gameObject.SetActive(true);
                }
                List<string> cameras = new List<string>();
                // Low turns off two cameras, Medium turns off one, and High keeps all of them on.
                switch (level)
                {
                    case GameOption.Graphic.Low:
                        cameras.Add("NormalMapRenderCamera");
                        cameras.Add("BloomRenderCamera");
                        break;
                    case GameOption.Graphic.Medium:
                        cameras.Add("BloomRenderCamera");
                        break;
                    case GameOption.Graphic.High:
                        break;
                }

                cameras.ForEach(x =>
                {
                    // Cameras are matched by the name of their GameObject.
                    Camera camera = this._cameras.Find(y => y.gameObject.name == x);
                    camera.gameObject.SetActive(false);
                });
                
            }

        }
    }
}
