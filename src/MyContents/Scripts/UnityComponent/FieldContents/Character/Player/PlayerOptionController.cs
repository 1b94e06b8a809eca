/*
 * An option unit that fires through ShooterController's update loop, with its own PlayerStatus
 * registered as the base status. It caches the transform of the object tagged Player in Start, and
 * its FixedUpdate calls Move every physics step.
 */
using TeldaRel;
using Jalraren.Game.Common;
using Jalraren.Game.Utility;
using Jalraren.Lib.Utility;
using Jalraren.Game.Manager;
using Jalraren.Lib.Components;
using Jalraren.Game.Field.Status;
using Jalraren.Lib.Components.Sound;
using UnityEngine;

namespace Jalraren.Game.Field.Character.Player
{
    /// <summary>
    /// プレイヤーオプションの挙動
    /// </summary>
    public class PlayerOptionController : ShooterController
    {
        private Transform       _playerTrans;
        private ParticleSystem  _burstParticle;

        [UnityEngine.SerializeField]
        private PlayerStatus _status = new PlayerStatus();
        public PlayerStatus Status => _status;

        protected override void SetStatus() { _baseStatus = _status; }

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();

            // Found by tag, whereas ShooterController.Start found _player by the name Player. Both
            // lookups need that object to exist when Start runs.
            _playerTrans = UnityEngine.GameObject.FindGameObjectWithTag("Player").transform;
        }

        protected override void Update()
        {
            base.Update();
        }

        protected override void FixedUpdate()
        {
            Move();
        }

        protected override void Move()
        {
            var pos = transform.localPosition;
        }
    }
}
