/*
 * Checks the 2D engine through its visible behaviour: camera following, layered drawing with
 * parallax, animation timing, and loading a level file into layers, tiles, entities and physics.
 * Engine2DGraphics is created once as an xUnit class fixture and handed to the test class, so
 * every test shares one game, graphics device, SpriteBatch and initialised AssetManager. TestLevel
 * exposes a level's camera, entities and physics manager, and Probe records the screen positions
 * it is drawn at. The expected numbers assume a 1280 by 720 view.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using Kapow;
using Kapow.Editor;
using Kapow.Kapow2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Soldier.Tests
{
    /// <summary>
    /// A bare MonoGame game that only provides a graphics device (and the AssetManager's content
    /// loading) for the engine tests that draw or load textures.
    /// </summary>
    public sealed class Engine2DGraphics : IDisposable
    {
        public Engine2DGraphics()
        {
            // RunOneFrame initialises the game, which creates the GraphicsDevice. The SpriteBatch
            // below needs that device, so this order must stay.
            Game = new Microsoft.Xna.Framework.Game();
            new GraphicsDeviceManager(Game);
            Game.RunOneFrame();
            Batch = new SpriteBatch(Game.GraphicsDevice);
            // The level-file test loads through this AssetManager, so it must be initialised
            // before any test runs.
            AssetManager.Instance.Initialize(Game);
        }

        public Microsoft.Xna.Framework.Game Game { get; private set; }

        public SpriteBatch Batch { get; private set; }

        public void Dispose()
        {
            Game.Dispose();
        }
    }

    /// <summary>
    /// Test classes in the same xUnit collection never run in parallel, so they never share
    /// MonoGame's global state at the same time.
    /// </summary>
    [Collection("MonoGame")]
    public class Engine2DTests : IClassFixture<Engine2DGraphics>
    {
        private readonly Engine2DGraphics _graphics;

        public Engine2DTests(Engine2DGraphics graphics)
        {
            _graphics = graphics;
        }

        /// <summary>
        /// Opens the protected members the game's levels use.
        /// </summary>
        private class TestLevel : Level
        {
            public TestLevel(PhysicsManager physics)
            {
                // A level built this way has this physics manager, which the last test checks with
                // Assert.Same.
                _physicsManager = physics;
            }

            public Camera2D Cam { get { return gameCam; } }
            public List<EditorEntity> Entities { get { return entities; } }
            public PhysicsManager Physics { get { return _physicsManager; } }
        }

        /// <summary>
        /// Records where the layer asked it to draw.
        /// </summary>
        private class Probe : Drawable
        {
            private readonly string _name;
            private readonly List<string> _log;

            public Probe(string name, Vector2 position, List<string> log)
            {
                _name = name;
                Position = position;
                _log = log;
            }

            public bool IgnoreParallax { get; set; }
            public int Layer { get; set; }
            public Vector2 Position { get; set; }
            public Vector2 Scale { get; set; }
            public Vector2 Size { get { return Vector2.Zero; } }
            public Color Tint { get; set; }

            public void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
            {
                // Records the name and the screen position in the order the layers draw, so a test
                // can assert both order and parallax.
                _log.Add(_name + "@" + drawPosition.X + "," + drawPosition.Y);
            }
        }

        [Fact]
        public void FollowCentresTheTargetWithinBoundsUnlessIgnoredAndOnlyBeyondTheScrollRegion()
        {
            Camera2D cam = new Camera2D();
            cam.Bounds = new Rectangle(-100, -50, 1000, 500);

            // The view is centred on the target: 1000 - 640 = 360 and 600 - 360 = 240. The result
            // lies inside the bounds, so it is not clamped.
            cam.Follow(new Vector2(1000, 600));
            Assert.Equal(new Vector2(360, 240), cam.Position);
            Assert.Equal(new Rectangle(360, 240, 1280, 720), cam.CurrentViewArea);
            cam.Follow(new Vector2(-5000, -5000));
            // The top-left is clamped to the bounds' Left and Top. The far side clamps to Right
            // 900 and Bottom 450, not to Right minus the view width.
            Assert.Equal(new Vector2(-100, -50), cam.Position);
            cam.Follow(new Vector2(9000, 9000));
            Assert.Equal(new Vector2(900, 450), cam.Position);

            cam.IgnoreBounds = true;
            cam.Follow(new Vector2(3800, 1300));
            Assert.Equal(new Vector2(3160, 940), cam.Position);

            // The view centre is now (3800, 1300). A target within 30 of it leaves the camera
            // still: the offset (20, -20) does not move it. An offset of 50 in x moves the camera
            // by 50 - 30 = 20, giving 3180.
            cam.ScrollRegion = new Vector2(30, 30);
            cam.Follow(new Vector2(3820, 1280));
            Assert.Equal(new Vector2(3160, 940), cam.Position);
            cam.Follow(new Vector2(3850, 1300));
            Assert.Equal(new Vector2(3180, 940), cam.Position);
        }

        [Fact]
        public void LevelDrawsVisibleLayersBackToFrontWithParallaxAndInsertedItemsFirst()
        {
            EditorLevelData data = new EditorLevelData();
            data.Layers.Add(new EditorLayerData { Name = "back", Parallax = new Vector2(0.5f, 0.5f) });
            data.Layers.Add(new EditorLayerData { Name = "front", Parallax = Vector2.One });
            data.Layers.Add(new EditorLayerData { Name = "hidden", Parallax = Vector2.One });
            TestLevel level = new TestLevel(new PhysicsManager());
            level.Load(data);

            List<string> log = new List<string>();
            level.Cam.Layers[1].Add(new Probe("player", new Vector2(300, 200), log));
            level.Cam.Layers[0].Add(new Probe("hill", new Vector2(300, 200), log));
            level.Cam.Layers[1].DrawList.Insert(0, new Probe("boss", new Vector2(0, 0), log));
            level.Cam.Layers[2].Add(new Probe("hiddenThing", Vector2.Zero, log));
            level.Cam.Layers[2].DrawLayer = false;
            level.Cam.IgnoreBounds = true;
            // With bounds ignored, the camera sits at (840 - 640, 460 - 360) = (200, 100).
            level.Cam.Follow(new Vector2(840, 460));

            level.Draw(_graphics.Batch);

            // Layer 0 with parallax 0.5 shifts by half the camera: 300 - 100 = 200 and 200 - 50 =
            // 150. Layer 1 shifts fully, and the boss inserted at index 0 is drawn before the
            // player. The layer with DrawLayer false draws nothing.
            Assert.Equal(new[] { "hill@200,150", "boss@-200,-100", "player@100,100" }, log);
        }

        [Fact]
        public void AnimationStepsThroughAllFramesInSpeedMillisecondsAndLoops()
        {
            Animation anim = new Animation();
            for (int i = 0; i < 4; i++)
            {
                anim.addFrame(new Rectangle(i * 10, 0, 10, 10));
            }
            anim.Speed = 400;

            // Speed is the time for all frames together. 250 / 400 × 4 frames = 2.5, so frame
            // index 2 is shown.
            anim.Update(250);
            Assert.Equal(2.5f, anim.CurrentFrame);
            Assert.Equal(new Rectangle(20, 0, 10, 10), anim.Source);
            // 450 ms gives 4.5 frames, which wraps to 0.5 and frame 0.
            anim.Update(200);
            Assert.Equal(0.5f, anim.CurrentFrame, 3);
            Assert.Equal(new Rectangle(0, 0, 10, 10), anim.Source);
        }

        [Fact]
        public void AnimationWithoutLoopStopsOnItsLastFrameUntilRewound()
        {
            Animation anim = new Animation();
            for (int i = 0; i < 5; i++)
            {
                anim.addFrame(new Rectangle(i * 10, 0, 10, 10));
            }
            anim.Speed = 600;
            anim.Loop = false;

            // Two seconds is far past 600 ms. Without Loop, CurrentFrame goes past the last index,
            // but Source stays on the fifth frame.
            anim.Update(1000);
            anim.Update(1000);
            Assert.True(anim.CurrentFrame > 4);
            Assert.Equal(new Rectangle(40, 0, 10, 10), anim.Source);

            // Setting CurrentFrame directly rewinds, and Source follows immediately.
            anim.CurrentFrame = 0;
            Assert.Equal(new Rectangle(0, 0, 10, 10), anim.Source);
        }

        [Fact]
        public void LoadedLevelFileGivesLayersCentredTilesAndEntitiesAndUpdateStepsItsPhysics()
        {
            // The level is loaded from the test output folder, so the file must be copied there.
            EditorLevelData data = AssetManager.Instance.LoadLevel(Path.Combine(AppContext.BaseDirectory, "Content/Levels/engine2d_test"));
            PhysicsManager physics = new PhysicsManager();
            TestLevel level = new TestLevel(physics);
            level.Load(data);

            Assert.Equal(3, data.SpriteData.Count);
            Assert.Equal("engine2d_tile", data.SpriteData[2].SpriteSource);
            Assert.Equal(new Vector2(300, 200), data.SpriteData[2].Position);

            Assert.Equal(2, level.Cam.Layers.Count);
            Assert.Equal(new Vector2(0.5f, 0.25f), level.Cam.Layers[0].Parallax);
            Assert.Equal(Vector2.One, level.Cam.Layers[1].Parallax);
            Assert.Single(level.Cam.Layers[0].DrawList);
            Sprite tile = Assert.IsType<Sprite>(level.Cam.Layers[1].DrawList[1]);
            Assert.Equal(new Vector2(300, 200), tile.Position);
            Assert.Equal(new Rectangle(0, 0, 8, 4), tile.Source);
            // The origin is half the 8 by 4 source, so the tile is drawn centred on its position.
            Assert.Equal(new Vector2(4, 2), tile.Origin);

            Assert.Equal(2, level.Entities.Count);
            Assert.Equal("Player Start", level.Entities[0].Name);
            Assert.Equal(Vector2.Zero, level.Entities[0].Size);
            Assert.Equal(new Vector2(900, 480), level.Entities[1].Position);
            Assert.Equal(new Vector2(40, 60), level.Entities[1].Size);
            Assert.Equal(new[] { "ninja1", "300" }, level.Entities[1].AttributeValues);

            Assert.Same(physics, level.Physics);
            physics.SetGravity(new Vector2(0, 2000));
            Body body = BodyFactory.Instance.CreateRectangleBody(physics.PhysicsSimulator, 10, 10, 1);
            level.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(1000.0 / 60.0)));
            // Level.Update steps the physics by the frame's elapsed time: 2000 × 1/60 s ≈ 33.3. A
            // precision of 0 decimals allows for float rounding.
            Assert.Equal(2000f / 60f, body.LinearVelocity.Y, 0);
        }
    }
}
