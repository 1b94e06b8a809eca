/*
 * Builds the game field scene and the prefabs it needs, wiring components and their private fields
 * through Build. RegisterGame hands the scene builder and the enemy and background factories to
 * EngineHost under string names. Game makes the cameras, the post-effect screen, the field
 * managers, the background, ship, options and bomb, and then the HUD and pause menus. The prefab
 * factories create loose objects that are passed into controllers' original and origin fields. The
 * Parts helpers give each character its collider, rigidbody, sprite, shooting setup and animator.
 * Layers in use are 12 for the ship, 13 for enemies and boss cores, 14 for ship shots, 15 for
 * enemy shots and 16 for the bomb.
 */
using System.Collections.Generic;
using Jalraren.Game;
using Jalraren.Game.Common;
using Jalraren.Game.Field.Character;
using Jalraren.Game.Field.Character.Bullet;
using Jalraren.Game.Field.Character.Enemy;
using Jalraren.Game.Field.Character.Player;
using Jalraren.Game.Field.Character.Player.State;
using Jalraren.Game.Field.Effect;
using Jalraren.Game.Field.Sequence;
using Jalraren.Game.Manager;
using Jalraren.Game.Scene;
using Jalraren.Game.UI;
using Jalraren.Game.UI.HUD;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Parameter = Jalraren.Game.Common.ShaderPropertyFloatAnimationController.Parameter;
using PostEffectParameter = Jalraren.Game.Field.Effect.PostEffectAnimator.PostEffectParameter;

namespace Focus2.Example
{
    /// <summary>
    /// The game field scene and its prefabs (enemies, shots, particles, background sprites), as the Unity editor would have saved them.
    /// </summary>
    public static partial class Scenes
    {
        public static void RegisterGame()
        {
            EngineHost.RegisterScene("game", Game);
            for (int i = 1; i <= 7; i++)
            {
                // This copy is needed because a for loop shares one i across all iterations.
                // Lambdas capturing i directly would all see its final value when run later: 8
                // here and 4 in the loop below.
                int n = i;
                EngineHost.RegisterResource("Prefab/Enemy/Enemy0" + n, () => Enemy(n));
            }
            for (int i = 1; i <= 3; i++)
            {
                int n = i;
                // Makes textures bg1 to bg3, each 640x1136 like the field.
                EngineHost.RegisterResource("Texture/bg" + n, () => Sprite.Create("bg" + n, 640, 1136));
            }
        }

        #region Scene

        static void Game()
        {
            // cameras: the field is 640x1136 world units centred on 0
            var camera = Build.Obj("Main Camera", null, "MainCamera");
            camera.transform.position = new Vector3(0, 0, -10);
            // An orthographic size of 568 is half the 1136 height, so the camera sees y from -568
            // to 568.
            var mainCamera = Build.Add<Camera>(camera, ("orthographicSize", 568f));
            var cameras = Build.Obj("Cameras", null, "Cameras");
            // The two render cameras use the same size, so they cover the same area as the main
            // camera.
            Build.Add<Camera>(Build.Obj("NormalMapRenderCamera", cameras.transform), ("orthographicSize", 568f));
            Build.Add<Camera>(Build.Obj("BloomRenderCamera", cameras.transform), ("orthographicSize", 568f));
            MainScreen();

            var core = Build.Obj("GameCore");
            var scene = Build.Add<FieldScene>(Build.Obj("FieldScene"));
            // GameCore is given the FieldScene, which lives on its own object.
            Build.Add<GameCore>(core, ("_scene", scene));
            var field = Build.Obj("FieldRoot").transform;
            Build.Add<FieldSequenceExecutor>(field.gameObject);
            Build.Add<CharacterObjectControlManager>(field.gameObject, ("_defaultParent", field));
            Build.Add<ParticleManager>(field.gameObject, ("_defaultParent", field));

            // the field
            var bg = Background(field);
            // One ship-shot prefab, fired upwards at 1200 with radius 12 and no break particle, is
            // shared by the ship and both options.
            var playerShot = EngineHost.Asset(() => Shot("PlayerShot", 14, 1200f, Vector3.up, 12f, null));
            var player = Player(field, playerShot);
            // The background is built before the ship, so its _player link can only be filled in
            // here, once the ship exists.
            Build.Set(bg.GetComponent<BackGroundController>(), "_player", player.transform);
            Option("OptionLeft", field, playerShot, -80f);
            Option("OptionRight", field, playerShot, 80f);
            var bomb = Bomb(field);
            Build.Obj("Enemies", field);
            Build.Obj("Bullets", field);
            Build.Obj("NormalMaps", field);
            Build.Add<EventSystem>(Build.Obj("EventSystem"));
            var touch = Ui("TouchArea", field);
            Build.Add<Image>(touch);
            // The touch area gets the main camera and a native width of 640, the field's width.
            Build.Add<UGScreenTouch>(touch, ("_destCamera", mainCamera), ("nativeWidth", 640f));

            // the HUD
            var gui = UiCanvas("GUIRoot");
            var score = Ui("HUDScore", gui);
            Build.Add<HUDScoreController>(score);
            Digits("ScoreDigits", score.transform);
            TimeLimit(gui);
            BombButtons(gui, bomb);
            Build.Add<HUDPlayerIdController>(Build.Text("HUDPlayerId", gui).gameObject);
            // the pause controller comes after its menus, so that they start (and set their highlights) before it hides them
            PauseMenuController pause = null;
            // These lambdas capture the variable pause, not its current null value, so clicks
            // reach the controller assigned further down. A click before that assignment would
            // find null.
            Build.Button("Pause", gui, () => pause.OnPauseButtonClick());
            var menu = Ui("PauseMenu", gui).transform;
            Build.Button("Resume", menu, () => pause.OnClickResume());
            Build.Button("Title", menu, () => pause.OpenDialog());
            OptionMenu(menu);
            var dialog = Ui("Dialog", gui).transform;
            Build.Text("DialogMessage", dialog, "タイトルへ戻りますか？");
            Build.Button("Yes", dialog, () => pause.BackToTitle());
            Build.Button("No", dialog, () => pause.CloseDialog());
            pause = Build.Add<PauseMenuController>(Ui("PauseController", gui));
            Build.Text("StageClear", gui, "STAGE CLEAR");
            Build.Text("HUDDebug", gui);
            var timeUp = Build.Text("TimeUp", gui, "TIME UP").gameObject;
            // The scene's time-limit animator runs on the TIME UP label with a single non-looping
            // TimeUp state of length 1.
            Build.Set(scene, "_timelimitAnimator", Anim(timeUp, Controller(("TimeUp", 1f, false))));
        }

        /// <summary>The post-effect screen: its material's properties are animated by name for each effect.</summary>
        static void MainScreen()
        {
            var screen = Ui("MainScreen", null);
            screen.tag = "MainScreen";
            var image = Build.Add<Image>(screen, ("material", Mat("Screen")));
            // These are the starting values for each shader property. _TexcelW and _TexcelH are
            // 1/640 and 1/1136, one unit of the field's width and height.
            var defaults = new[] { ("_Brightness", 0f), ("_Contrast", 1f), ("_Saturate", 1f), ("_NegaFactor", 0f), ("_TexcelW", 1f / 640), ("_TexcelH", 1f / 1136) };
            foreach (var (property, value) in defaults)
            {
                // AddComponent is called directly instead of Build.Add. Build.Add would return the
                // controller already on the object and reconfigure it, leaving one controller
                // instead of six.
                var controller = screen.AddComponent<ShaderPropertyFloatAnimationController>();
                Build.Set(controller, "_propertyName", property);
                Build.Set(controller, "_defaultValue", value);
                Build.Set(controller, "_from", value);
                Build.Set(controller, "_to", value);
                Build.Set(controller, "_duration", 0.1f);
                Build.Set(controller, "_autoDeactive", false);
            }
            // Each effect lists the properties it animates, with a from value, a to value and a
            // duration. For example, PlayerDead moves _saturate from 1 to 0 and _texW from 1/640
            // to 4/640, both over 1.
            Build.Add<PostEffectAnimator>(screen, ("_parameters", new List<PostEffectParameter>
            {
                Effect("PlayerDeadPreEffect", ("_brightness", 0f, 0.8f, 0.1f), ("_nega", 0f, 1f, 0.1f)),
                Effect("PlayerDead", ("_saturate", 1f, 0f, 1f), ("_texW", 1f / 640, 4f / 640, 1f)),
                Effect("GameOver", ("_saturate", 1f, 0f, 2f), ("_brightness", 0f, -0.5f, 2f)),
                Effect("BossExplosion1", ("_brightness", 0f, 1f, 0.3f), ("_texH", 1f / 1136, 4f / 1136, 0.3f)),
                Effect("BossExplosion2", ("_contrast", 1f, 2f, 0.5f), ("_nega", 0f, 1f, 0.5f)),
            }));
            // The three post-effect materials are handed to ScreenController in the order Low,
            // Medium, High.
            var materials = new List<Material> { Mat("PostEffectLow"), Mat("PostEffectMedium"), Mat("PostEffectHigh") };
            Build.Add<ScreenController>(screen, ("_screenImage", image), ("_postEffectMaterialList", materials));
        }

        /// <summary>An effect of the table: each (field, from, to, duration) turns that property's animation on.</summary>
        static PostEffectParameter Effect(string name, params (string field, float from, float to, float duration)[] properties)
        {
            var effect = new PostEffectParameter { _name = name };
            foreach (var (field, from, to, duration) in properties)
            {
                // A new Parameter is made each time, so no two effects share one.
                Build.Set(effect, field, new Parameter { _from = from, _to = to, _duration = duration });
                // Builds the matching flag name by upper-casing the letter after the underscore:
                // _texW gives _useTexW and _nega gives _useNega. Each field name must start with
                // an underscore and have at least two characters, and Set throws if the flag does
                // not exist.
                Build.Set(effect, "_use" + char.ToUpper(field[1]) + field.Substring(2), true);
            }
            return effect;
        }

        /// <summary>The scrolling background: an Animator whose speed follows the difficulty, and sprites front and back.</summary>
        public static GameObject Background(Transform parent)
        {
            var bg = Build.Obj("BG", parent);
            var back = Build.Obj("Back", bg.transform);
            // Back sits at z 20 and Front at z 10, both further from the camera at z -10 than the
            // field at z 0.
            back.transform.localPosition = new Vector3(0, 0, 20);
            var front = Build.Obj("Front", bg.transform);
            front.transform.localPosition = new Vector3(0, 0, 10);
            Build.Add<SpriteRenderer>(back);
            Build.Add<SpriteRenderer>(front);
            // A single looping Scroll state of length 10.
            Anim(bg, Controller(("Scroll", 10f, true)));
            Build.Add<BackGroundController>(bg, ("_front", new List<Transform> { front.transform }), ("_back", new List<Transform> { back.transform }));
            return bg;
        }

        /// <summary>The ship: hit → Return (dead, then restart) → Invincible until the bool IsInvincible drops → Idle.</summary>
        static GameObject Player(Transform field, BulletController shot)
        {
            var go = Build.Obj("Player", field, "Player", 12);
            // Collider radius 16 on a 48-unit sprite.
            Body(go, 16f, 48f);
            // Activator.CreateInstance with true also accepts a non-public constructor for the two
            // state machine behaviours.
            Anim(go, new RuntimeAnimatorController()
                .AddState("Idle", 1f, true)
                .AddState("Return", 0.5f, false, (StateMachineBehaviour)System.Activator.CreateInstance(typeof(ReturnStateMachine), true))
                .AddState("Invincible", 0.5f, true, (StateMachineBehaviour)System.Activator.CreateInstance(typeof(InvincibleStateMachine), true))
                .AddTransition("Any", "Return", trigger: "IsDead")
                .AddTransition("Return", "Invincible", exitTime: true)
                .AddTransition("Invincible", "Idle", boolName: "IsInvincible", boolValue: false));
            var player = Build.Add<PlayerController>(go,
                ("_burstParticleOrigin", EngineHost.Asset(() => Particle("PlayerBurst", false))),
                ("_maxToutchSensitivity", 30f));
            // Fires every 0.034 from two muzzles, 12 units either side of centre and 30 above it.
            Shooter(player, shot, 0.034f, new Vector2(-12, 30), new Vector2(12, 30));
            return go;
        }

        /// <summary>A ship option: it stays where it is placed and fires upwards with the ship's shot.</summary>
        static void Option(string name, Transform field, BulletController shot, float x)
        {
            var go = Build.Obj(name, field);
            // y -420 lies inside the field, whose lower edge is at -568.
            go.transform.localPosition = new Vector3(x, -420, 0);
            Body(go, 8f, 24f);
            // Waits 0.2 between shots, against 0.034 for the ship, and fires from one muzzle 20
            // above.
            Shooter(Build.Add<PlayerOptionController>(go), shot, 0.2f, new Vector2(0, 20));
        }

        /// <summary>The bomb: a growing distortion ring whose size is the collider's radius.</summary>
        static BombController Bomb(Transform field)
        {
            var go = Build.Obj("Bomb", field, null, 16);
            // Radius 100 and size 0, so Body adds no sprite; the visible part is the ring below.
            Body(go, 100f, 0f);
            var ring = Build.Obj("BombRing", go.transform);
            // The ring starts at zero scale, matching _startScale 0; _endScale is 6 with a
            // _scaleDuration of 0.8.
            ring.transform.localScale = Vector3.zero;
            var sprite = Build.Add<SpriteRenderer>(ring, ("sprite", Sprite.Create("bomb", 256, 256)));
            Build.Add<DistortionAnimator>(ring, ("_startScale", 0f), ("_endScale", 6f), ("_scaleDuration", 0.8f),
                ("_middlePower", 1f), ("_powerDuration", 0.8f), ("_autoDeactive", false));
            var bomb = Build.Add<BombController>(go, ("_sprite", sprite));
            bomb.Status.SetLife(1);
            // Attack 10 is written straight into Status's _atk field by name.
            Build.Set(bomb.Status, "_atk", 10);
            return bomb;
        }

        static void TimeLimit(Transform gui)
        {
            var go = Ui("HUDTimeLimit", gui);
            // Normal loops with length 1 and Alert with length 0.5; the bool IsAlert moves the
            // animator between them.
            Anim(go, Controller(("Normal", 1f, true), ("Alert", 0.5f, true))
                .AddTransition("Normal", "Alert", boolName: "IsAlert")
                .AddTransition("Alert", "Normal", boolName: "IsAlert", boolValue: false));
            Build.Add<Image>(Ui("TimeFrame", go.transform));
            Build.Add<HUDTimeLimitController>(go,
                ("_minute", Digits("Minute", go.transform)),
                ("_second", Digits("Second", go.transform)),
                ("_oneOneHundredth", Build.Add<UIDigitsController>(Digits("Hundredths", go.transform).gameObject, ("_digitCount", 2))),
                ("_colorGroup", Build.Add<UGImageColorGroup>(go)));
        }

        /// <summary>The bomb buttons (one shown, per the option) and the bombs left.</summary>
        static void BombButtons(Transform gui, BombController bomb)
        {
            var go = Ui("HUDBomb", gui);
            // Both button animators share this one controller object.
            var visible = Controller(("BomAnim_Idle", 1f, true), ("BomAnim_Visible", 0.5f, false));
            // Both buttons call the same bomb's Bomb method.
            var left = Build.Button("BombLeft", go.transform, bomb.Bomb).gameObject;
            var right = Build.Button("BombRight", go.transform, bomb.Bomb).gameObject;
            Build.Add<HUDBombController>(go, ("_left", left), ("_right", right),
                ("_digitsContrller", Digits("BombsLeft", go.transform)),
                ("_animators", new List<Animator> { Anim(left, visible), Anim(right, visible) }));
        }

        #endregion

        #region Prefabs

        /// <summary>
        /// Life per enemy number, indexed by n - 1: Enemy01 has 2, Enemy06 has 200 and Enemy07 has
        /// 1.
        /// </summary>
        static readonly int[] EnemyLife = { 2, 10, 12, 15, 15, 200, 1 };

        /// <summary>
        /// Enemy01 small fry (also the flock's member), 02-05 middle ones, 06 the boss with three cores, 07 the flock leader
        /// (kept far above the field: only its members fly).
        /// </summary>
        static GameObject Enemy(int n)
        {
            var go = Build.Obj("Enemy0" + n, null, null, 13);
            var boss = n == 6;
            // Collider radius is 70 for 6, 24 for 1 and 36 otherwise; the sprite is 160 for 6 and
            // 64 otherwise.
            Body(go, boss ? 70f : n == 1 ? 24f : 36f, boss ? 160f : 64f);
            var enemy = n == 7 ? Build.Add<EnemyGroupController>(go, ("_isMoveAnimation", false)) : Build.Add<EnemyController>(go);
            // Seconds between shots: 1.2 for 6 and 1.5 otherwise.
            EnemyParts(enemy, n, boss ? 1.2f : 1.5f);
            enemy.Status.SetLife(EnemyLife[n - 1]);
            // Sound index by number: 6 gives 4, 1 and 7 give 1, 2 and 3 give 2, and 4 and 5 give
            // 3. The n < 4 test only runs after 1 and 7 have been taken.
            Build.Set(enemy, "_burstSE", boss ? 4 : n == 1 || n == 7 ? 1 : n < 4 ? 2 : 3);
            Build.Set(enemy, "_isBoss", boss);
            // Only 4 and 6 resist the bomb.
            Build.Set(enemy, "_isResistBomb", n == 4 || boss);
            // The hue rises by 50 per number: Enemy03 gets 150 and Enemy07 gets 350.
            enemy.hue = n * 50;
            // Enemies 2, 4 and 6 each get their own loose distortion object, a 128-unit sprite
            // passed as _distortionOrigin.
            if (n == 2 || n == 4 || boss)
            {
                var distortion = Build.Obj("Distortion0" + n);
                Build.Add<DistortionAnimator>(distortion, ("_startScale", 0.5f), ("_endScale", 2f));
                Build.Set(enemy, "_distortionOrigin", Build.Add<SpriteRenderer>(distortion, ("sprite", Sprite.Create("distortion", 128, 128))));
                Build.Set(enemy, "_isDistortionAnimation", true);
            }
            if (n == 1) enemy.IsShot = false;   // the flock's members do not shoot; the waves switch it on
            // y 2272 is twice the field height, well above the field's top edge at 568.
            go.transform.position = new Vector3(0, n == 7 ? 5000 : 2272, 0);   // off the field until they start
            if (boss)
            {
                // Offsets of the three cores, all below the boss's centre.
                var cores = new[] { new Vector2(-100, -60), new Vector2(100, -60), new Vector2(0, -110) };
                for (int i = 0; i < cores.Length; i++)
                {
                    var core = Build.Obj("Core" + (i + 1), go.transform, null, 13);
                    core.transform.localPosition = cores[i];
                    Body(core, 30f, 48f);
                    // Each core points back to the boss object through _core and _parent.
                    var part = Build.Add<EnemyPartController>(core, ("_core", go), ("_parent", go.transform), ("_isMoveAnimation", false));
                    // Passing 3 gives every core a PivotRotator at speed 120 and one muzzle 30
                    // below, firing every 1.
                    EnemyParts(part, 3, 1f);
                    // Each core has 40 life and hue 0, against the body's 200 life and hue 300.
                    part.Status.SetLife(40);
                    part.hue = 0;
                }
            }
            return go;
        }

        /// <summary>Particles, shot and emitters of an enemy (the flock leader has no shot positions: it never shoots).</summary>
        static void EnemyParts(EnemyController enemy, int n, float interval)
        {
            // Every call builds new particle and shot objects, so no enemy or core shares them
            // with another.
            Build.Set(enemy, "_burstParticleOrigin", Particle("Burst", true));
            Build.Set(enemy, "_hitParticleOrigin", Particle("Hit", false));
            Build.Set(enemy, "_hitBombParticleOrigin", Particle("HitBomb", false));
            var emitter = Build.Obj("Emitter", enemy.transform);
            // Only enemies 3, 5 and 6 get a rotator on the emitter, at 90 for the boss and 120
            // otherwise. The emitter itself is always made and set as _rotateObject.
            if (n == 3 || n == 5 || n == 6) Build.Add<PivotRotator>(emitter, ("_speed", n == 6 ? 90f : 120f));
            Build.Set(enemy, "_rotateObject", emitter);
            // Enemy shots fly down at 300 with radius 10 on layer 15 and carry a ShotBreak
            // particle.
            var shot = Shot("EnemyShot", 15, 300f, Vector3.down, 10f, Particle("ShotBreak", false));
            // Muzzles: none for 7, three for 6, two for 4, and one 30 below centre for the rest.
            var positions = n == 7 ? new Vector2[0]
                : n == 6 ? new[] { new Vector2(-40, -40), new Vector2(0, -60), new Vector2(40, -40) }
                : n == 4 ? new[] { new Vector2(-20, -30), new Vector2(20, -30) }
                : new[] { new Vector2(0, -30) };
            Shooter(enemy, shot, interval, positions);
        }

        /// <summary>A shot prefab: layer 14 the ship's, 15 the enemies'.</summary>
        static BulletController Shot(string name, int layer, float speed, Vector3 direction, float radius, ParticleSystem breakParticle)
        {
            var go = Build.Obj(name, null, null, layer);
            // The radius sets the collider; the sprite is always 16 units.
            Body(go, radius, 16f);
            var bullet = Build.Add<BulletController>(go, ("_speed", speed), ("_moveDirection", direction), ("_bulletBreakParticleOrigin", breakParticle));
            bullet.Status.SetLife(1);
            return bullet;
        }

        static ParticleSystem Particle(string name, bool managed)
        {
            var go = Build.Obj(name);
            var particle = Build.Add<ParticleSystem>(go);
            // A child Sparks system is added, but only the parent system is returned.
            Build.Add<ParticleSystem>(Build.Obj(name + "Sparks", go.transform));
            // Only managed particles get a ParticleController: Burst is managed, while Hit,
            // HitBomb, ShotBreak and PlayerBurst are not.
            if (managed) Build.Add<ParticleController>(go);
            return particle;
        }

        #endregion

        #region Parts

        /// <summary>What every character needs: a trigger circle, a rigidbody and a sprite.</summary>
        static void Body(GameObject go, float radius, float size)
        {
            Build.Add<CircleCollider2D>(go, ("radius", radius));
            Build.Add<Rigidbody2D>(go);
            // The sprite is a square named after the object; a size of 0 or less adds none.
            if (size > 0) Build.Add<SpriteRenderer>(go, ("sprite", Sprite.Create(go.name, size, size)));
        }

        static void Shooter(ShooterController shooter, BulletController shot, float interval, params Vector2[] positions)
        {
            Build.Set(shooter, "_bulletOriginal", shot);
            Build.Set(shooter, "_shotIntervalTime", interval);
            // The positions array is copied into a new list.
            Build.Set(shooter, "_shotPositions", new List<Vector2>(positions));
        }

        static RuntimeAnimatorController Controller(params (string name, float length, bool loop)[] states)
        {
            var controller = new RuntimeAnimatorController();
            // Each tuple adds one state, in the order given: its name, its length and whether it
            // loops.
            foreach (var (name, length, loop) in states) controller.AddState(name, length, loop);
            return controller;
        }

        static Animator Anim(GameObject go, RuntimeAnimatorController controller)
        {
            // Build.Add reuses an Animator already on the object, so a second call only replaces
            // its controller.
            return Build.Add<Animator>(go, ("runtimeAnimatorController", controller));
        }

        #endregion
    }
}
