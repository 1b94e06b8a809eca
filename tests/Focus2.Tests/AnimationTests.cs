using System.Collections.Generic;
using System.Linq;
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
using Ease = Jalraren.Lib.Utility.AnimationCurve.EaseType;
using Parameter = Jalraren.Game.Common.ShaderPropertyFloatAnimationController.Parameter;
using PostEffectParameter = Jalraren.Game.Field.Effect.PostEffectAnimator.PostEffectParameter;

namespace Focus2.Tests
{
    /// <summary>The animation library and the small components, called on objects made here.</summary>
    public class AnimationTests : GameTest
    {
        public AnimationTests()
        {
            // シーンは使わない: 起動した loading を片付けて空のエンジンで呼ぶ
            EngineHost.Reset();
            // Engine output goes to the test's log, so the manager test's final check for
            // "[exception]" can see what the engine wrote.
            EngineHost.Output = Log;
        }

        [Fact]
        public void TweensReachTheirTargets()
        {
            // position, rotation, scale, colour of a sprite
            var go = new GameObject("Sprite");
            var sprite = go.AddComponent<SpriteRenderer>();
            var t = go.transform;
            t.localPosition = V(1f, 2f, 0f);
            // 0.5 s at 30 frames a second is 15 frames; the range allows one more frame for the
            // end to be noticed.
            Assert.InRange(PlayOut(new MoveToAnimation(go, V(5f, 2f, 0f), 0.5f, Ease.InSine)), 15, 16);
            Near(V(5f, 2f, 0f), t.localPosition);
            // MoveBy is relative to where the sprite stands when it plays, so (5, 2) plus (0, 3)
            // ends at (5, 5).
            PlayOut(new MoveByAnimation(go, V(0f, 3f, 0f), 0.2f, Ease.OutSine));
            Near(V(5f, 5f, 0f), t.localPosition);
            // Each axis has its own ease. At t = 0.5, x is linear at 0.5 of 4 = 2, y with OutQuart
            // is 1 - 0.5^4 = 0.9375 of 4 = 3.75, and z with InOutQuint is 0.5 of 4 = 2.
            Half(new MoveFromToAnimation(go, Vector3.zero, V(4f, 4f, 4f), 1f, Ease.Linear, Ease.OutQuart, Ease.InOutQuint));
            Near(V(2f, 3.75f, 2f), t.localPosition);
            // a tween set again for another actor moves that one
            var other = new GameObject("Other").transform;
            var move = new MoveToAnimation(go, V(9f, 9f, 0f), 0.2f, Ease.Linear);
            // ResetParameter swaps the target object as well as the destination; the checks after
            // the play show that only the other object moved.
            move.ResetParameter(other.gameObject, V(7f, 0f, 0f), 0.2f, Ease.Linear);
            PlayOut(move);
            Near(V(7f, 0f, 0f), other.localPosition);
            Near(V(2f, 3.75f, 2f), t.localPosition);

            // each rotation played twice lands where it should both times
            t.localRotation = Quaternion.Euler(0f, 0f, 30f);
            var rotateTo = new RotateToAnimation(go, V(0f, 0f, 90f), 0.2f, Ease.Linear);
            var rotateBy = new RotateByAnimation(go, V(0f, 0f, 30f), 0.2f, Ease.InOutSine);
            var rotateFromTo = new RotateFromToAnimation(go, V(0f, 0f, 10f), V(0f, 0f, 50f), 0.2f, Ease.Linear);
            // The second round starts from 50 degrees, not 30. RotateTo still ends at 90, and
            // RotateBy adds to the angle it finds at play time (90 + 30 = 120) rather than to the
            // angle it first saw.
            for (int round = 0; round < 2; round++)
            {
                PlayOut(rotateTo);
                Assert.Equal(90f, t.localEulerAngles.z, 2);
                PlayOut(rotateBy);
                Assert.Equal(120f, t.localEulerAngles.z, 2);
                PlayOut(rotateFromTo);
                Assert.Equal(50f, t.localEulerAngles.z, 2);
            }
            // the short way across 0 degrees; a target on two axes is reached
            t.localRotation = Quaternion.Euler(0f, 0f, 350f);
            // Halfway from 350 to 10 degrees the short way is 0, which leaves up pointing up; the
            // long way through 180 would point it down.
            Half(new RotateToAnimation(go, V(0f, 0f, 10f), 1f, Ease.Linear));
            Near(Vector3.up, t.localRotation * Vector3.up);
            PlayOut(new RotateToAnimation(go, V(40f, 0f, 90f), 0.2f, Ease.Linear));
            Near(V(40f, 0f, 90f), t.localEulerAngles);

            PlayOut(new ScaleToAnimation(go, V(2f, 2f, 1f), 0.2f, Ease.OutSine));
            Near(V(2f, 2f, 1f), t.localScale);
            // ScaleBy adds, so (2, 2, 1) plus (1, 0.5, 0) gives (3, 2.5, 1).
            PlayOut(new ScaleByAnimation(go, V(1f, 0.5f, 0f), 0.2f, Ease.Linear));
            Near(V(3f, 2.5f, 1f), t.localScale);
            PlayOut(new ScaleFromToAnimation(go, Vector3.zero, V(1f, 2f, 1f), 0.2f, Ease.InOutSine));
            Near(V(1f, 2f, 1f), t.localScale);
            PlayOut(new ColorToAnimation(go, new Color(1f, 0f, 0f, 0.5f), 0.2f, Ease.Linear));
            Near(new Color(1f, 0f, 0f, 0.5f), sprite.color);

            // colour of a UI image
            var ui = new GameObject("Image");
            var image = ui.AddComponent<Image>();
            image.color = new Color(0.2f, 0.2f, 0.2f, 1f);
            // ColorBy adds per channel: 0.2 + 0.3, 0.2 + 0, 0.2 + 0.5 and alpha 1 + 0.
            PlayOut(new ColorByAnimation(ui, new Color(0.3f, 0f, 0.5f, 0f), 0.2f, Ease.Linear));
            Near(new Color(0.5f, 0.2f, 0.7f, 1f), image.color);
            // One ease per channel from clear to white at t = 0.5: r linear 0.5, g OutQuart
            // 0.9375, b InOutSine 0.5, a linear 0.5.
            Half(new ColorFromToAnimation(ui, Color.clear, Color.white, 1f, Ease.Linear, Ease.OutQuart, Ease.InOutSine, Ease.Linear));
            Near(new Color(0.5f, 0.9375f, 0.5f, 0.5f), image.color);

            // shader float on a renderer's material and on an image's material
            sprite.material.SetFloat("_Power", 1f);
            PlayOut(new ShaderPropertyFloatToAnimation(go, "_Power", 3f, 0.2f, Ease.Linear));
            Assert.Equal(3f, sprite.material.GetFloat("_Power"));
            // The By form adds to the current float, so 3 + 2 = 5.
            PlayOut(new ShaderPropertyFloatByAnimation(go, "_Power", 2f, 0.2f, Ease.Linear));
            Assert.Equal(5f, sprite.material.GetFloat("_Power"));
            // On a UI object the float goes to the Image's material, which Graphic.material hands
            // out shared, so reading it back sees the tween's write.
            Half(new ShaderPropertyFloatFromToAnimation(ui, "_Power", 0f, 1f, 1f, Ease.Linear));
            Assert.Equal(0.5f, image.material.GetFloat("_Power"), 2);
        }

        [Fact]
        public void SequencesPlayInOrderSpawnsTogetherAndLoopsRepeat()
        {
            var go = new GameObject("Actor");
            var events = new List<float>();
            var sequence = new SequenceAnimation(
                new MoveToAnimation(go, V(3f, 0f, 0f), 0.2f, Ease.Linear),
                new EventAnimation(go, g => events.Add(g.transform.localPosition.x)),
                new WaitAnimation(go, 0.3f),
                new SpawnAnimation(
                    new ScaleToAnimation(go, V(2f, 2f, 2f), 0.2f, Ease.Linear),
                    new RotateToAnimation(go, V(0f, 0f, 90f), 0.4f, Ease.Linear)));
            // 6 + 1 + 9 + 12 frames: the wait holds, the spawn's two run at once
            Assert.InRange(PlayOut(sequence), 28, 32);
            // The event runs once, after the move has finished, so it sees x = 3.
            Assert.Equal(new[] { 3f }, events);
            Near(V(2f, 2f, 2f), go.transform.localScale);
            Assert.Equal(90f, go.transform.localEulerAngles.z, 2);

            // a loop moves one further each round and fires again; stop ends it
            var t = new GameObject("Looper").transform;
            var xs = new List<float>();
            // Each round moves one unit in 0.1 s (3 frames) and then records x, so the recorded
            // values count up 1, 2, 3 and so on; 30 frames give at least five rounds.
            var loop = new SequenceAnimation(
                new SpawnAnimation(new MoveByAnimation(t.gameObject, V(1f, 0f, 0f), 0.1f, Ease.Linear)),
                new EventAnimation(t.gameObject, g => xs.Add(g.transform.localPosition.x)));
            loop.Play(PlayMode.Loop);
            Run(loop, 30);
            Assert.True(xs.Count >= 5);
            Assert.Equal(Enumerable.Range(1, xs.Count).Select(i => (float)i), xs);
            loop.Stop();
            // After Stop, further frames must not move the object from where it was held.
            var held = t.localPosition.x;
            Run(loop, 10);
            Assert.Equal(held, t.localPosition.x);
        }

        [Fact]
        public void CounterCountingDownStopsAtItsEnd()
        {
            // Counting from 10 towards 0 by -4 gives 10, 6, 2, and then 0 rather than -2, because
            // the count stops at its end value and isEnd becomes true.
            var down = new Counter<int>(10, 0, -4, new CustomOperatorN());
            down.Update();
            Assert.Equal(6, down.count);
            down.Update();
            down.Update();
            Assert.Equal(0, down.count);
            Assert.True(down.isEnd);
        }

        [Fact]
        public void SplineGivesCurveAndLinearPointsWithAndWithoutLoop()
        {
            var spline = new BSpline();
            // Three keys, one second apart. Only the first key has a tangent, (0, 4, 0), which
            // bends the start of the curve upwards.
            spline.AddKey(new SSplineKey { time = 0f, pos = Vector3.zero, tan = V(0f, 4f, 0f) });
            spline.AddRangeKey(new[]
            {
                new SSplineKey { time = 1f, pos = V(10f, 0f, 0f) },
                new SSplineKey { time = 2f, pos = V(10f, 10f, 0f) },
            });
            Vector3 pos = Vector3.zero, tan = Vector3.zero;

            // by the clock: half a second in, the curve leaves along the first key's tangent
            Frames(15);
            Assert.False(spline.GetCurvePoint(Time.time, ref pos, ref tan));
            Near(V(5f, 0.5f, 0f), pos);
            Near(V(0f, 2f, 0f), tan);
            spline.GetCurvePoint(1.5f, ref pos, ref tan);
            Near(V(10f, 5f, 0f), pos);
            // Past the last key it returns true and the point stays on the last key.
            Assert.True(spline.GetCurvePoint(2.5f, ref pos, ref tan));
            Near(V(10f, 10f, 0f), pos);
            // The linear point at 0.25 is a quarter of the way from (0, 0, 0) to (10, 0, 0), and
            // its tangent is the first key's.
            spline.GetLinearPoint(0.25f, ref pos, ref tan);
            Near(V(2.5f, 0f, 0f), pos);
            Near(V(0f, 4f, 0f), tan);

            // With loop set, times wrap over the two-second span: 2.5 and 4.25 become 0.5 and
            // 0.25, and -0.5 becomes 1.5. Each call outside the span still returns true.
            spline.loop = true;
            Assert.True(spline.GetCurvePoint(2.5f, ref pos, ref tan));
            Near(V(5f, 0.5f, 0f), pos);
            Assert.True(spline.GetCurvePoint(-0.5f, ref pos, ref tan));
            Near(V(10f, 5f, 0f), pos);
            Assert.True(spline.GetLinearPoint(4.25f, ref pos, ref tan));
            Near(V(2.5f, 0f, 0f), pos);
        }

        [Fact]
        public void ColoursConvertBetweenHsvAndRgb()
        {
            float half = 128f / 255f;
            // Hue is in degrees, and saturation and value run from 0 to 255. Hue 90 lies halfway
            // from red to green, giving (0.5, 1, 0).
            Near(Color.red, ColorHSV.FromHsv(0, 255, 255));
            Near(new Color(0.5f, 1f, 0f), ColorHSV.FromHsv(90, 255, 255));
            // 480 wraps to 120, which is green.
            Near(new Color(0f, 1f, 0f), ColorHSV.FromHsv(480, 255, 255));    // hue wraps
            // -120 wraps to 240 (blue), saturation 300 is clamped to 255, and value 128 gives
            // 128/255 of blue.
            Near(new Color(0f, 0f, half), ColorHSV.FromHsv(-120, 300, 128)); // saturation clamped
            Near(new Color(half, half, half), ColorHSV.FromHsv(200, 0, 128));
            // A value below 0 gives black.
            Near(Color.black, ColorHSV.FromHsv(60, 255, -5));

            var orange = new Color(1f, 0.5f, 0f);
            Assert.Equal(30, orange.h());
            Assert.Equal(330, new Color(1f, 0f, 0.5f).h());
            Assert.Equal(240, Color.blue.h());
            var grey = new Color(0.5f, 0.5f, 0.5f);
            Assert.Equal(0, grey.s());
            // 0.5 × 255 = 127.5 is read back as 127, so the fraction is dropped rather than
            // rounded.
            Assert.Equal(127, grey.v());
            // Red is hue 0 and value 255. The offset moves it to hue 120 and value 128, which is
            // green at 128/255.
            Near(new Color(0f, half, 0f), Color.red.Offset(120, 0, -127));
        }

        [Fact]
        public void BaseAnimatorPlaysStatesAndForwardsEvents()
        {
            // The hero is an asset and Create instantiates it, which is why the scene object is
            // found as "Hero(Clone)".
            var prefab = EngineHost.Asset(() => AnimatedObject("Hero"));
            var hero = new BaseAnimator();
            Assert.True(hero.Create(prefab));
            var copy = GameObject.Find("Hero(Clone)");

            Assert.True(hero.Play("Attack", PlayAnimationType.Replay, 0, 2f));
            Assert.True(copy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Attack"));
            // The end frame is the state length times 30: 0.5 s gives 15.
            Assert.Equal(15, hero.GetEndFrame());
            // Three frames at speed 2 advance the state by 0.2 s, about frame 6 of 15; the range
            // allows for rounding.
            Frames(3);
            Assert.InRange(hero.GetFrame(), 5, 6);      // 0.2 s of 0.5 s at double speed
            // NotReplay of the state already playing returns false.
            Assert.False(hero.Play("Attack", PlayAnimationType.NotReplay));
            // started from a begin frame of the 15-frame state while the 30-frame one plays
            Assert.True(hero.Play("Idle", PlayAnimationType.Replay));
            Assert.True(hero.Play("Attack", PlayAnimationType.Replay, 9));
            Assert.Equal(9, hero.GetFrame());
            // playing shows a hidden object again
            hero.SetActive(false);
            Assert.False(hero.IsActive());
            // With the object hidden, NotReplay of the same state returns true and shows the
            // object again.
            Assert.True(hero.Play("Attack", PlayAnimationType.NotReplay));
            Assert.True(hero.IsActive());

            // animation events reach the handlers through AnimationEventDitector
            var got = new List<object>();
            hero.SetIntEventHandler(v => got.Add(v));
            hero.SetFloatEventHandler(v => got.Add(v));
            hero.SetStringEventHandler(v => got.Add(v));
            hero.SetObjectEventHandler(v => got.Add(v));
            // The animation events are sent as messages to the clone; the handlers set above
            // receive them in the order they were sent, with their values unchanged.
            copy.SendMessage("OnIntEvent", 7);
            copy.SendMessage("OnFloatEvent", 1.5f);
            copy.SendMessage("OnStringEvent", "hit");
            copy.SendMessage("OnObjectEvent", prefab);
            Assert.Equal(new object[] { 7, 1.5f, "hit", prefab }, got);

            // from a Resources path through ResourceManager
            EngineHost.RegisterResource("Anim/Boss", () => AnimatedObject("Boss"));
            var boss = new BaseAnimator();
            Assert.True(boss.Create("Anim/Boss"));
            // Without a Play, the default is Idle: the first state added, 1 s long (30 frames) and
            // looping.
            Assert.Equal(30, boss.GetEndFrame());
            Assert.True(boss.IsLoopAnimation());
            Assert.True(boss.Play("Attack", PlayAnimationType.Replay));
            Assert.True(GameObject.Find("Boss(Clone)").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Attack"));
            // A path that is not registered gives a false Create.
            Assert.False(new BaseAnimator().Create("Anim/None"));
        }

        [Fact]
        public void EffectComponentsAnimateTheirObjects()
        {
            // distortion (scale 1 to 2, alpha 0 to 1 to 0 in 0.5 s): hidden when done, played again when shown
            var ring = Build.Obj("Ring");
            var sprite = ring.AddComponent<SpriteRenderer>();
            ring.AddComponent<DistortionAnimator>();
            var blink = Build.Obj("Blink").AddComponent<SpriteRenderer>();
            blink.gameObject.AddComponent<BlinkAnimator>();
            var pivot = Build.Add<PivotRotator>(Build.Obj("Pivot"), ("_speed", 90f));
            var canvas = Build.Obj("Canvas").AddComponent<Canvas>();
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(640f, 1136f);
            var mask = Build.Obj("Mask").AddComponent<RectTransform>();
            Build.Add<LetterBoxMaskController>(mask.gameObject, ("_targetCanvas", canvas));
            // Thirty frames are one second, long enough for the 0.5 s distortion to finish.
            Frames(30);
            Near(V(2f, 2f, 0f), ring.transform.localScale);
            Assert.Equal(0f, sprite.color.a, 3);
            Assert.False(ring.activeSelf);
            Near(Color.black, blink.color);
            // Clockwise means a negative z turn: -90 degrees reads as 270.
            Assert.Equal(270f, pivot.transform.localEulerAngles.z, 1);    // 90 degrees a second, clockwise
            // The letter-box mask takes the target canvas's size.
            Assert.Equal(new Vector2(640f, 1136f), mask.sizeDelta);
            ring.SetActive(true);
            Frames(3);
            // Showing the ring restarts the distortion. After 3 frames (0.1 s of 0.5 s), the scale
            // is 1 + (2 - 1) × 0.2 = 1.2.
            Assert.Equal(1.2f, ring.transform.localScale.x, 2);

            // post effects: an effect plays its properties' round trips; a list plays one after another
            var screen = Build.Obj("Screen");
            var material = screen.AddComponent<Image>().material;
            // Two controllers on the screen's own material, each holding its property at its
            // default value (from, to and default all equal), so the post effect can drive them
            // and they stay enabled after playing.
            foreach (var (property, value) in new[] { ("_Brightness", 0f), ("_Saturate", 1f) })
            {
                var controller = screen.AddComponent<ShaderPropertyFloatAnimationController>();
                Build.Set(controller, "_propertyName", property);
                Build.Set(controller, "_defaultValue", value);
                Build.Set(controller, "_from", value);
                Build.Set(controller, "_to", value);
                Build.Set(controller, "_duration", 0.1f);
                Build.Set(controller, "_autoDeactive", false);
            }
            // a shader property animation plays its own parameters when first shown
            var glow = Build.Obj("Glow");
            var glowMaterial = glow.AddComponent<Image>().material;
            Build.Add<ShaderPropertyFloatAnimationController>(glow, ("_propertyName", "_Glow"), ("_to", 1f), ("_duration", 0.4f));
            var post = Build.Add<PostEffectAnimator>(screen, ("_parameters", new List<PostEffectParameter>
            {
                new PostEffectParameter { _name = "Flash", _useBrightness = true, _brightness = new Parameter { _from = 0f, _to = 1f, _duration = 0.4f } },
                new PostEffectParameter { _name = "Fade", _useSaturate = true, _saturate = new Parameter { _from = 1f, _to = 0f, _duration = 0.4f } },
            }));
            Frames(5);
            Assert.Equal(1f, material.GetFloat("_Saturate"));
            // Here 0.4 s is the whole round trip: after one frame's wait, six frames go up and six
            // come down. After 5 frames the glow has risen four of its six frames, so it reads
            // 4/6.
            Assert.Equal(4f / 6, glowMaterial.GetFloat("_Glow"), 3);
            // a frame's wait, 6 up, 6 down; the fade waits for the flash
            post.Play("Flash", "Fade");
            // After the one-frame wait and six rising frames, the flash reaches 1. The fade has
            // not started yet, so saturation is still at its from value of 1.
            Frames(7);
            Assert.Equal(1f, material.GetFloat("_Brightness"));
            Assert.Equal(1f, material.GetFloat("_Saturate"));
            // At frame 20 the flash has come back down over frames 8 to 13. The fade, started
            // afterwards, has waited at frame 14 and fallen over frames 15 to 20.
            Frames(13);
            Assert.Equal(0f, material.GetFloat("_Brightness"));
            Assert.Equal(0f, material.GetFloat("_Saturate"));
            // The fade is back at 1 by frame 26, and the list is then complete.
            Frames(10);
            Assert.Equal(1f, material.GetFloat("_Saturate"));
            Assert.True(post.IsComplete());
        }

        [Fact]
        public void ManagersParentAndShowTheirObjects()
        {
            var units = new List<GameObject> { Build.Obj("Field"), Build.Obj("HUD") };
            var state = Build.Add<GameStateManager>(Build.Obj("GameState"), ("_shotingGameUnitList", units));
            // Every unit in the list is hidden by the disable call and shown again by the enable
            // call.
            state.DisableAllGameUnit();
            Assert.All(units, u => Assert.False(u.activeSelf));
            state.EnableAllGameUnit();
            Assert.True(units[1].activeSelf);

            // characters and particles go under the managers' parent; Remove destroys the object
            var field = units[0].transform;
            // Each manager's default parent is the Field unit. Objects that get a BombController
            // or ParticleController are placed under it when the component is added.
            Build.Add<CharacterObjectControlManager>(Build.Obj("Characters"), ("_defaultParent", field));
            Build.Add<ParticleManager>(Build.Obj("Particles"), ("_defaultParent", field));
            var bomb = Build.Obj("Bomb");
            bomb.AddComponent<BombController>();
            Assert.Same(field, bomb.transform.parent);
            CharacterObjectControlManager.Instance.Remove(bomb, true);
            // This uses Unity's == on Object, which compares equal to null once the object is
            // destroyed. The true argument makes Remove destroy the bomb at once.
            Assert.True(bomb == null);
            var fx = Build.Obj("Fx");
            fx.AddComponent<ParticleController>();
            Assert.Same(field, fx.transform.parent);
            ParticleManager.Instance.Remove(fx);
            // The particle's removal only shows after a frame, so its destruction is checked after
            // one more frame.
            Frames(1);
            Assert.True(fx == null);

            Assert.DoesNotContain("[exception]", Output);
        }

        static GameObject AnimatedObject(string name)
        {
            var go = new GameObject(name);
            // Idle is added first, so it is the default state; it is 1 s long and loops. Attack
            // lasts 0.5 s and does not loop.
            go.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController().AddState("Idle", 1f, true).AddState("Attack", 0.5f);
            go.AddComponent<AnimationEventDitector>();
            return go;
        }

        static void Frames(int count)
        {
            for (int i = 0; i < count; i++) EngineHost.Frame();
        }

        // frames, the animation updated after each as its owner's Update does
        static void Run(BaseModuleAnimation animation, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                EngineHost.Frame();
                animation.Update();
            }
        }

        // plays once to the end; returns the frames it took
        static int PlayOut(BaseModuleAnimation animation)
        {
            animation.Play();
            int frames = 0;
            // The 300-frame cap stops a tween that never completes from hanging the test; in that
            // case the count comes back as 300.
            for (; !animation.IsComplete() && frames < 300; frames++) Run(animation, 1);
            return frames;
        }

        // a 1 s tween, half way
        static void Half(BaseModuleAnimation animation)
        {
            animation.Play();
            // At 30 frames a second, 15 frames are half of a 1 s tween, so each ease is read at t
            // = 0.5.
            Run(animation, 15);
        }

        static Vector3 V(float x, float y, float z)
        {
            return new Vector3(x, y, z);
        }

        static void Near(Vector3 expected, Vector3 actual)
        {
            // Positions count as equal when they are within a distance of 0.001.
            Assert.InRange(Vector3.Distance(expected, actual), 0f, 1e-3f);
        }

        static void Near(Color expected, Color actual)
        {
            // The colour channels are compared as a vector, and alpha separately to three
            // decimals.
            Near(V(expected.r, expected.g, expected.b), V(actual.r, actual.g, actual.b));
            Assert.Equal(expected.a, actual.a, 3);
        }
    }
}
