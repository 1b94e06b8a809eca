/*
 * Registers each instance with ParticleManager in Awake and removes it in OnDestroy, so the
 * manager's list matches the particle objects that still exist.
 */
using System.Collections.Generic;
using Jalraren.Lib.Components;
using Jalraren.Game.Manager;
using UnityEngine;

namespace Jalraren.Game.Field.Effect
{
    /// <summary>
    /// パーティクル初期設定クラス
    /// </summary>
    public class ParticleController : MonoBehaviour
    {
        private List<ParticleSystem> particles
                                                = new List<ParticleSystem>();

        void OnDestroy()
        {
            ParticleManager.Instance.Remove(this);
        }

        void Awake()
        {
            ParticleManager.Instance.Add(this);
        }
    }
}
