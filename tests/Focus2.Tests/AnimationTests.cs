using System.Collections.Generic;
using Focus2.Example;
using Jalraren.Game.Common;
using Jalraren.Game.Field.Character;
using Jalraren.Game.Field.Character.Player;
using Jalraren.Game.Field.Effect;
using Jalraren.Game.Manager;
using Jalraren.Game.UI;
using Jalraren.Lib.Utility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using AnimationCurve = Jalraren.Lib.Utility.AnimationCurve;
using EaseType = Jalraren.Lib.Utility.AnimationCurve.EaseType;
using Parameter = Jalraren.Game.Common.ShaderPropertyFloatAnimationController.Parameter;
using PostEffectParameter = Jalraren.Game.Field.Effect.PostEffectAnimator.PostEffectParameter;

namespace Focus2.Tests
{
    /// <summary>Job 23: the animation library and the small components, called on objects made here.</summary>
    public class AnimationTests : GameTest
    {
        public AnimationTests()
        {
            // シーンは使わない: 起動した loading を片付け、空のエンジンで呼ぶ
            EngineHost.Reset();
            EngineHost.Output = Log;
        }

        [Fact]
        public void TweensReachTheirTargetsThroughEveryEase()
        {
            // every ease starts at from and ends exactly at to; one mid value per family
            foreach (EaseType ease in System.Enum.GetValues(typeof(EaseType)))
            {
                Assert.Equal(3f, AnimationCurve.GetInterpolator(ease)(3f, 7f, 0f), 4);
                Assert.Equal(7f, AnimationCurve.GetInterpolator(ease)(3f, 7f, 1f));
            }
            var mids = new (EaseType, float, float)[]
            {
                (EaseType.Linear, 0.5f, 0.5f), (EaseType.InQuad, 0.5f, 0.25f), (EaseType.OutQuad, 0.5f, 0.75f),
                (EaseType.InOutCubic, 0.25f, 0.0625f), (EaseType.InOutCubic, 0.75f, 0.9375f), (EaseType.InQuart, 0.5f, 0.0625f),
                (EaseType.InQuint, 0.5f, 0.03125f), (EaseType.InSine, 0.5f, 0.2929f), (EaseType.OutExpo, 0.5f, 0.96875f),
                (EaseType.InCirc, 0.5f, 0.1340f), (EaseType.InOutSine, 0.5f, 0.5f),
            };
            foreach (var (ease, ratio, value) in mids)
            {
                Assert.Equal(value, AnimationCurve.GetInterpolator(ease)(0f, 1f, ratio), 3);
            }

            // position, rotation, scale on a sprite
            var go = new GameObject("Sprite");
            var sprite = go.AddComponent<SpriteRenderer>();
            go.transform.localPosition = new Vector3(1f, 2f, 0f);
            Assert.InRange(PlayOut(new MoveToAnimation(go, new Vector3(5f, 2f, 0f), 0.5f, EaseType.InQuad)), 15, 16);
            Near(new Vector3(5f, 2f, 0f), go.transform.localPosition);
            PlayOut(new MoveByAnimation(go, new Vector3(0f, 3f, 0f), 0.2f, EaseType.OutCubic));
            Near(new Vector3(5f, 5f, 0f), go.transform.localPosition);
            // per-axis eases: half way, x linear, y in-quad, z out-quad
            var move = new MoveFromToAnimation(go, Vector3.zero, new Vector3(4f, 4f, 4f), 1f, EaseType.Linear, EaseType.InQuad, EaseType.OutQuad);
            move.Play();
            Run(move, 15);
            Near(new Vector3(2f, 1f, 3f), go.transform.localPosition);
            Run(move, 20);
            Assert.True(move.IsComplete());
            Near(new Vector3(4f, 4f, 4f), go.transform.localPosition);

            go.transform.localRotation = Quaternion.Euler(0f, 0f, 30f);
            PlayOut(new RotateToAnimation(go, new Vector3(0f, 0f, 90f), 0.2f, EaseType.Linear));
            Assert.Equal(90f, go.transform.localEulerAngles.z, 2);
            go.transform.localRotation = Quaternion.Euler(0f, 0f, 30f);
            PlayOut(new RotateByAnimation(go, new Vector3(0f, 0f, 90f), 0.2f, EaseType.InOutQuad));
            Assert.Equal(120f, go.transform.localEulerAngles.z, 2);
            var rotate = new RotateFromToAnimation(go, new Vector3(0f, 0f, 10f), new Vector3(0f, 0f, 50f), 1f, EaseType.Linear);
            rotate.Play();
            Run(rotate, 15);
            Assert.Equal(30f, go.transform.localEulerAngles.z, 1);
            Run(rotate, 20);
            Assert.Equal(50f, go.transform.localEulerAngles.z, 2);

            PlayOut(new ScaleToAnimation(go, new Vector3(2f, 2f, 1f), 0.2f, EaseType.OutSine));
            Near(new Vector3(2f, 2f, 1f), go.transform.localScale);
            PlayOut(new ScaleByAnimation(go, new Vector3(1f, 0.5f, 0f), 0.2f, EaseType.Linear));
            Near(new Vector3(3f, 2.5f, 1f), go.transform.localScale);
            PlayOut(new ScaleFromToAnimation(go, Vector3.zero, new Vector3(1f, 2f, 1f), 0.2f, EaseType.InCirc));
            Near(new Vector3(1f, 2f, 1f), go.transform.localScale);

            // colour of a sprite and of a UI image
            PlayOut(new ColorToAnimation(go, new Color(1f, 0f, 0f, 0.5f), 0.2f, EaseType.Linear));
            Near(new Color(1f, 0f, 0f, 0.5f), sprite.color);
            var ui = new GameObject("Image");
            var image = ui.AddComponent<Image>();
            image.color = new Color(0.2f, 0.2f, 0.2f, 1f);
            PlayOut(new ColorByAnimation(ui, new Color(0.3f, 0f, 0.5f, 0f), 0.2f, EaseType.Linear));
            Near(new Color(0.5f, 0.2f, 0.7f, 1f), image.color);
            var fade = new ColorFromToAnimation(ui, Color.clear, Color.white, 1f, EaseType.Linear, EaseType.InQuad, EaseType.OutQuad, EaseType.Linear);
            fade.Play();
            Run(fade, 15);
            Near(new Color(0.5f, 0.25f, 0.75f, 0.5f), image.color);

            // shader float on a renderer's material and on an image's material
            sprite.sharedMaterial = new Material("Glow");
            sprite.sharedMaterial.SetFloat("_Power", 1f);
            PlayOut(new ShaderPropertyFloatToAnimation(go, "_Power", 3f, 0.2f, EaseType.Linear));
            Assert.Equal(3f, sprite.material.GetFloat("_Power"));
            PlayOut(new ShaderPropertyFloatByAnimation(go, "_Power", 2f, 0.2f, EaseType.Linear));
            Assert.Equal(5f, sprite.material.GetFloat("_Power"));
            var glow = new ShaderPropertyFloatFromToAnimation(ui, "_Power", 0f, 1f, 1f, EaseType.Linear);
            glow.Play();
            Run(glow, 15);
            Assert.Equal(0.5f, image.material.GetFloat("_Power"), 2);
        }

        [Fact]
        public void SequencesPlayInOrderSpawnsTogetherAndLoopsRepeat()
        {
            var go = new GameObject("Actor");
            var events = new List<float>();
            var sequence = new SequenceAnimation(
                new MoveToAnimation(go, new Vector3(3f, 0f, 0f), 0.2f, EaseType.Linear),
                new EventAnimation(go, g => events.Add(g.transform.localPosition.x)),
                new WaitAnimation(go, 0.3f),
                new SpawnAnimation(
                    new ScaleToAnimation(go, new Vector3(2f, 2f, 2f), 0.2f, EaseType.Linear),
                    new RotateToAnimation(go, new Vector3(0f, 0f, 90f), 0.4f, EaseType.Linear)));
            // 6 + 1 + 9 + 12 frames: the wait holds and the spawn's two run at once
            int frames = PlayOut(sequence);
            Assert.InRange(frames, 28, 32);
            Assert.Equal(new[] { 3f }, events);
            Assert.False(sequence.IsPlay());
            Near(new Vector3(2f, 2f, 2f), go.transform.localScale);
            Assert.Equal(90f, go.transform.localEulerAngles.z, 2);

            // loop: each round moves by one more and fires again; pause holds it, stop ends it
            var looper = new GameObject("Looper");
            var xs = new List<float>();
            var loop = new SequenceAnimation(
                new SpawnAnimation(new MoveByAnimation(looper, new Vector3(1f, 0f, 0f), 0.1f, EaseType.Linear)),
                new EventAnimation(looper, g => xs.Add(g.transform.localPosition.x)));
            loop.Play(PlayMode.Loop);
            Run(loop, 30);
            Assert.True(xs.Count >= 5);
            for (int i = 0; i < xs.Count; i++)
            {
                Assert.Equal(i + 1f, xs[i], 3);
            }
            loop.Pause();
            var held = looper.transform.localPosition;
            Run(loop, 10);
            Near(held, looper.transform.localPosition);
            loop.Resume();
            Run(loop, 10);
            Assert.True(looper.transform.localPosition.x > held.x);
            loop.Stop();
            held = looper.transform.localPosition;
            Run(loop, 10);
            Near(held, looper.transform.localPosition);
            Assert.False(loop.IsPlay());
        }

        [Fact]
        public void CounterCountsToItsEndAndGivesTheRatio()
        {
            var n = new Counter<int>(0, 5, 2, new CustomOperatorN());
            n.Update();
            Assert.Equal(2, n.count);
            Assert.Equal(0.4f, n.GetRatio(), 4);
            Assert.Equal(0.6f, n.GetRatio(true), 4);
            n.Update();
            n.Update();
            n.Update();
            Assert.Equal(5, n.count);
            Assert.True(n.isEnd);
            n.GoToStart();
            Assert.False(n.isEnd);
            n.Update(4);
            Assert.Equal(4, n.count);
            n.Initialize(10, 20, 5);
            n.Update();
            Assert.Equal(0.5f, n.GetRatio(), 4);

            // driven by the frame time: half a second is half way, a second ends it
            var t = new Counter<float>(0f, 1f, 0f, new CustomOperatorF());
            for (int i = 0; i < 15; i++)
            {
                EngineHost.Frame();
                t.Update(Time.deltaTime);
            }
            Assert.Equal(0.5f, t.GetRatio(), 3);
            for (int i = 0; i < 16; i++)
            {
                EngineHost.Frame();
                t.Update(Time.deltaTime);
            }
            Assert.True(t.isEnd);
            Assert.Equal(1f, t.count);
        }

        [Fact]
        public void SplineGivesCurveAndLinearPointsWithAndWithoutLoop()
        {
            var spline = new BSpline();
            spline.AddKey(new SSplineKey { time = 0f, pos = Vector3.zero, tan = new Vector3(0f, 4f, 0f) });
            spline.AddRangeKey(new[]
            {
                new SSplineKey { time = 1f, pos = new Vector3(10f, 0f, 0f) },
                new SSplineKey { time = 2f, pos = new Vector3(10f, 10f, 0f) },
            });
            Vector3 pos = Vector3.zero, tan = Vector3.zero;

            // followed by the clock: half a second in, the curve leaves along the first key's tangent
            for (int i = 0; i < 15; i++) EngineHost.Frame();
            Assert.False(spline.GetCurvePoint(Time.time, ref pos, ref tan));
            Near(new Vector3(5f, 0.5f, 0f), pos);
            Near(new Vector3(0f, 2f, 0f), tan);
            spline.GetCurvePoint(1.5f, ref pos, ref tan);
            Near(new Vector3(10f, 5f, 0f), pos);
            spline.GetCurvePoint(0.25f, ref pos, ref tan);       // back in time
            Near(new Vector3(1.5625f, 0.5625f, 0f), pos);
            Assert.True(spline.GetCurvePoint(2.5f, ref pos, ref tan));
            Near(new Vector3(10f, 10f, 0f), pos);
            Assert.True(spline.GetCurvePoint(-1f, ref pos, ref tan));
            Near(Vector3.zero, pos);

            spline.GetLinearPoint(0.25f, ref pos, ref tan);
            Near(new Vector3(2.5f, 0f, 0f), pos);
            Near(new Vector3(0f, 4f, 0f), tan);
            Assert.True(spline.GetLinearPoint(3f, ref pos, ref tan));
            Near(new Vector3(10f, 10f, 0f), pos);

            spline.loop = true;
            Assert.True(spline.GetCurvePoint(2.5f, ref pos, ref tan));
            Near(new Vector3(5f, 0.5f, 0f), pos);
            Assert.True(spline.GetCurvePoint(-0.5f, ref pos, ref tan));
            Near(new Vector3(10f, 5f, 0f), pos);
            Assert.True(spline.GetLinearPoint(4.25f, ref pos, ref tan));
            Near(new Vector3(2.5f, 0f, 0f), pos);

            Assert.True(spline.RemoveKey(2));
            Assert.False(spline.RemoveKey(2));
            spline.loop = false;
            Assert.True(spline.GetLinearPoint(1.5f, ref pos, ref tan));
            Near(new Vector3(10f, 0f, 0f), pos);
        }

        [Fact]
        public void ColoursConvertBetweenHsvAndRgb()
        {
            Near(Color.red, ColorHSV.FromHsv(0, 255, 255));
            Near(new Color(0f, 1f, 0f), ColorHSV.FromHsv(480, 255, 255));          // hue wraps
            Near(new Color(0f, 0f, 128f / 255f), ColorHSV.FromHsv(-120, 300, 128)); // saturation clamped
            Near(new Color(128f / 255f, 128f / 255f, 128f / 255f), ColorHSV.FromHsv(200, 0, 128));
            Near(Color.black, ColorHSV.FromHsv(60, 255, -5));
            Near(new Color(0.5f, 1f, 0f), ColorHSV.FromHsv(90, 255, 255));

            var orange = new Color(1f, 0.5f, 0f);
            Assert.Equal(30, orange.h());
            Assert.Equal(255, orange.s());
            Assert.Equal(255, orange.v());
            Assert.Equal(330, new Color(1f, 0f, 0.5f).h());
            Assert.Equal(240, Color.blue.h());
            var grey = new Color(0.5f, 0.5f, 0.5f);
            Assert.Equal(0, grey.h());
            Assert.Equal(0, grey.s());
            Assert.Equal(127, grey.v());
            Near(new Color(0f, 128f / 255f, 0f), Color.red.Offset(120, 0, -127));
        }

        [Fact]
        public void BaseAnimatorPlaysStatesAndForwardsEvents()
        {
            var prefab = EngineHost.Asset(() => AnimatedObject("Hero"));
            var hero = new BaseAnimator();
            Assert.True(hero.Create(prefab));
            var copy = GameObject.Find("Hero(Clone)");
            var animator = copy.GetComponent<Animator>();

            Assert.True(hero.Play("Attack", PlayAnimationType.Replay, 0, 2f));
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Attack"));
            Assert.Equal(2f, animator.speed);
            Assert.Equal(15, hero.GetEndFrame());
            Assert.False(hero.IsLoopAnimation());
            for (int i = 0; i < 3; i++) EngineHost.Frame();
            Assert.InRange(hero.GetFrame(), 5, 6);      // 0.2 s of 0.5 s at double speed
            Assert.False(hero.Play("Attack", PlayAnimationType.NotReplay));
            Assert.InRange(hero.GetFrame(), 5, 6);
            Assert.True(hero.Play("Attack", PlayAnimationType.Replay));
            Assert.Equal(0, hero.GetFrame());

            // playing shows a hidden object again
            hero.SetActive(false);
            Assert.False(hero.IsActive());
            Assert.True(hero.Play("Attack", PlayAnimationType.NotReplay));
            Assert.True(hero.IsActive());

            // the animation's events reach the handlers through AnimationEventDitector
            int intValue = 0;
            float floatValue = 0f;
            string text = null;
            Object obj = null;
            hero.SetIntEventHandler(v => intValue = v);
            hero.SetFloatEventHandler(v => floatValue = v);
            hero.SetStringEventHandler(v => text = v);
            hero.SetObjectEventHandler(v => obj = v);
            copy.SendMessage("OnIntEvent", 7);
            copy.SendMessage("OnFloatEvent", 1.5f);
            copy.SendMessage("OnStringEvent", "hit");
            copy.SendMessage("OnObjectEvent", prefab);
            Assert.Equal(7, intValue);
            Assert.Equal(1.5f, floatValue);
            Assert.Equal("hit", text);
            Assert.Same(prefab, obj);

            hero.Destroy();
            EngineHost.Frame();
            Assert.Null(GameObject.Find("Hero(Clone)"));

            // from a Resources path through ResourceManager
            EngineHost.RegisterResource("Anim/Boss", () => AnimatedObject("Boss"));
            var boss = new BaseAnimator();
            Assert.True(boss.Create("Anim/Boss"));
            Assert.Equal(30, boss.GetEndFrame());
            Assert.True(boss.IsLoopAnimation());
            Assert.False(new BaseAnimator().Create("Anim/None"));
        }

        [Fact]
        public void EffectComponentsAnimateTheirObjects()
        {
            // distortion: scale and power (alpha) together, hidden when done, played again when shown
            var ring = Build.Obj("Ring");
            var sprite = ring.AddComponent<SpriteRenderer>();
            Build.Add<DistortionAnimator>(ring, ("_startScale", 0f), ("_endScale", 4f), ("_scaleDuration", 0.4f), ("_middlePower", 1f), ("_powerDuration", 0.4f));
            var blink = Build.Obj("Blink").AddComponent<SpriteRenderer>();
            blink.gameObject.AddComponent<BlinkAnimator>();
            var pivot = Build.Add<PivotRotator>(Build.Obj("Pivot"), ("_speed", 90f));
            var canvas = Build.Obj("Canvas").AddComponent<Canvas>();
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(640f, 1136f);
            var mask = Build.Obj("Mask");
            mask.AddComponent<RectTransform>();
            Build.Add<LetterBoxMaskController>(mask, ("_targetCanvas", canvas));

            Frames(6);
            Assert.Equal(2f, ring.transform.localScale.x, 1);
            Assert.Equal(1f, sprite.color.a, 1);
            Near(Color.black, blink.color);
            Assert.Equal(new Vector2(640f, 1136f), ((RectTransform)mask.transform).sizeDelta);
            Frames(24);
            Assert.Equal(270f, pivot.transform.localEulerAngles.z, 1);    // 90 degrees a second, clockwise
            Near(new Vector3(4f, 4f, 0f), ring.transform.localScale);
            Assert.Equal(0f, sprite.color.a, 3);
            Assert.False(ring.activeSelf);
            ring.SetActive(true);
            Frames(3);
            Assert.InRange(ring.transform.localScale.x, 0.9f, 1.1f);

            // post effects: each effect of the table plays its properties' round trips, one after another
            var screen = Build.Obj("Screen");
            var image = screen.AddComponent<Image>();
            var controllers = new List<ShaderPropertyFloatAnimationController>();
            foreach (var (property, value) in new[] { ("_Brightness", 0f), ("_Saturate", 1f) })
            {
                var controller = screen.AddComponent<ShaderPropertyFloatAnimationController>();
                Build.Set(controller, "_propertyName", property);
                Build.Set(controller, "_defaultValue", value);
                Build.Set(controller, "_autoDeactive", false);
                controllers.Add(controller);
            }
            var post = Build.Add<PostEffectAnimator>(screen, ("_parameters", new List<PostEffectParameter>
            {
                new PostEffectParameter { _name = "Flash", _useBrightness = true, _brightness = new Parameter { _from = 0f, _to = 1f, _duration = 0.4f } },
                new PostEffectParameter { _name = "Fade", _useSaturate = true, _saturate = new Parameter { _from = 1f, _to = 0f, _duration = 0.4f } },
            }));
            Frames(1);
            Assert.Equal(1f, image.material.GetFloat("_Saturate"));
            Assert.True(post.IsComplete());

            post.Play("Flash", "Fade");
            int flashEnd = 0, fadeStart = 0;
            float lowest = 1f;
            for (int i = 1; i <= 40; i++)
            {
                EngineHost.Frame();
                if (i == 7) Assert.Equal(1f, image.material.GetFloat("_Brightness"), 2);
                if (image.material.GetFloat("_Brightness") > 0f) flashEnd = i;
                if (fadeStart == 0 && image.material.GetFloat("_Saturate") < 1f) fadeStart = i;
                lowest = Mathf.Min(lowest, image.material.GetFloat("_Saturate"));
            }
            Assert.InRange(flashEnd, 12, 14);
            Assert.True(fadeStart > flashEnd);
            Assert.Equal(0f, lowest, 2);
            Assert.Equal(1f, image.material.GetFloat("_Saturate"));
            Assert.True(post.IsComplete());

            // a controller's own parameters: the delay holds the value, then it starts from "from"
            controllers[0].SetParameter(0.5f, 2f, 0.1f, 0.4f, EaseType.Linear);
            controllers[0].Play();
            Frames(3);
            Assert.Equal(0f, image.material.GetFloat("_Brightness"));
            Frames(4);
            Assert.InRange(image.material.GetFloat("_Brightness"), 0.5f, 2f);
            Assert.False(controllers[0].IsComplete());
        }

        [Fact]
        public void ManagersParentShowAndHighlightTheirObjects()
        {
            // game state: the shooting part shown and hidden at once
            var units = new List<GameObject> { Build.Obj("Field"), Build.Obj("HUD") };
            var state = Build.Add<GameStateManager>(Build.Obj("GameState"), ("_shotingGameUnitList", units));
            state.DisableAllGameUnit();
            Assert.All(units, u => Assert.False(u.activeSelf));
            state.EnableAllGameUnit();
            Assert.All(units, u => Assert.True(u.activeSelf));

            // characters and particles join the managers' parents; Remove destroys their controller
            var field = units[0].transform;
            Build.Add<CharacterObjectControlManager>(Build.Obj("Characters"), ("_defaultParent", field));
            Build.Add<ParticleManager>(Build.Obj("Particles"), ("_defaultParent", field));
            var bomb = Build.Obj("Bomb");
            bomb.AddComponent<BombController>();
            Assert.Same(field, bomb.transform.parent);
            var other = Build.Obj("Other");
            Assert.Null(CharacterObjectControlManager.Instance.Add(other, units[1].transform));
            Assert.Same(units[1].transform, other.transform.parent);
            CharacterObjectControlManager.Instance.Remove(bomb, true);
            Assert.Null(bomb.GetComponent<BombController>());
            var fx = Build.Obj("Fx");
            fx.AddComponent<ParticleController>();
            Assert.Same(field, fx.transform.parent);
            ParticleManager.Instance.Remove(fx, true);
            Assert.Null(fx.GetComponent<ParticleController>());
            Assert.NotNull(fx);

            // button group: the selected button's images take the highlight, the others the disabled colour
            var on = new Color(1f, 1f, 0f, 1f);
            var off = new Color(0.5f, 0.5f, 0.5f, 1f);
            var group = Build.Add<UGButtonGroup>(Build.Obj("Group"), ("_highlightedColor", on), ("_disabledColor", off));
            var a = Build.Button("A", group.transform);
            var b = Build.Button("B", group.transform);
            var imageA = a.gameObject.AddComponent<Image>();
            var imageB = b.gameObject.AddComponent<Image>();
            var icon = Build.Obj("Icon", b.transform).AddComponent<Image>();
            Frames(2);
            Near(on, imageA.color);
            Near(off, imageB.color);
            Near(off, icon.color);
            group.OnClick(b);
            Frames(1);
            Near(off, imageA.color);
            Near(on, imageB.color);
            Near(on, icon.color);
            Assert.DoesNotContain("[exception]", Output);
        }

        static GameObject AnimatedObject(string name)
        {
            var go = new GameObject(name);
            go.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController().AddState("Idle", 1f, true).AddState("Attack", 0.5f);
            go.AddComponent<AnimationEventDitector>();
            return go;
        }

        static void Frames(int count)
        {
            for (int i = 0; i < count; i++) EngineHost.Frame();
        }

        /// <summary>Runs frames, updating the animation after each as its owner's Update does.</summary>
        static void Run(BaseModuleAnimation animation, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                EngineHost.Frame();
                animation.Update();
            }
        }

        /// <summary>Plays once to the end; returns the frames it took.</summary>
        static int PlayOut(BaseModuleAnimation animation)
        {
            animation.Play();
            int frames = 0;
            while (!animation.IsComplete() && frames < 300)
            {
                Run(animation, 1);
                frames++;
            }
            return frames;
        }

        static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "got " + actual.x + "," + actual.y + "," + actual.z);
        }

        static void Near(Color expected, Color actual)
        {
            var d = System.Math.Abs(expected.r - actual.r) + System.Math.Abs(expected.g - actual.g) + System.Math.Abs(expected.b - actual.b) + System.Math.Abs(expected.a - actual.a);
            Assert.True(d < 1e-3f, "got " + actual.r + "," + actual.g + "," + actual.b + "," + actual.a);
        }
    }
}
