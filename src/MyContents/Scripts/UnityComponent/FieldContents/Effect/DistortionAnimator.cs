/*
 * Builds an animation on this object in Start and plays it once. It scales the object from
 * _startScale to _endScale while a color's alpha goes from _startPower up to _middlePower and then
 * to _endPower. The scale and alpha parts are grouped in one SpawnAnimation, which is the only
 * step of the SequenceAnimation stored in _animation.
 */
using TeldaRel.Collections;
using Jalraren.Game.Common;
using Jalraren.Lib.Components;
using Jalraren.Lib.Utility;
using Jalraren.Game.Manager;
using UnityEngine;
using AnimationCurve = Jalraren.Lib.Utility.AnimationCurve;
using PlayMode = Jalraren.Lib.Utility.PlayMode;

namespace Jalraren.Game.Field.Effect
{
    public class DistortionAnimator : EasyAnimationController
    {
        [SerializeField]
        private AnimationCurve.EaseType _scaleEaseType;

        [SerializeField]
        private float _startScale = 1.0f;

        [SerializeField]
        private float _endScale = 2.0f;

        [SerializeField]
        private float _scaleDuration = 0.5f;

        [SerializeField]
        private AnimationCurve.EaseType _powerEaseType;

        [SerializeField]
        private float _startPower;

        [SerializeField]
        private float _middlePower = 1.0f;

        [SerializeField]
        private float _endPower;

        [SerializeField]
        private float _powerDuration = 0.5f;

        protected override void Start()
        {
            var spawnScale
                = new ScaleFromToAnimation(
                    gameObject,
                    new Vector3(_startScale, _startScale),
                    new Vector3(_endScale, _endScale),
                    _scaleDuration,
                    _scaleEaseType);

            // The alpha change is split into two halves of _powerDuration, so a duration of 0.5
            // gives 0.25 each. RGB stays at 1, so only alpha carries the power value.
            var sequencePower_1
                = new ColorFromToAnimation(gameObject,
                    new Color(1, 1, 1, _startPower),
                    new Color(1, 1, 1, _middlePower),
                    _powerDuration * 0.5f,
                    _powerEaseType);

            // Unlike the first half, this one is given only an end color, with _endPower in alpha.
            var sequencePower_2
                = new ColorToAnimation(
                    gameObject,
                    new Color(1, 1, 1, _endPower),
                    _powerDuration * 0.5f,
                    _powerEaseType);

            var sequencePower
                = new SequenceAnimation(new BaseModuleAnimation[]{sequencePower_1, sequencePower_2});

            _animation
                = new SequenceAnimation(
                    new BaseModuleAnimation[]{
                        new SpawnAnimation(new BaseModuleAnimation[]{ spawnScale, sequencePower })
                    }
                );

            _animation.Play(PlayMode.Once);
        }//end Start
    }
}
