/*
 * Adds two fog emitters to a level, each on its own camera layer, and keeps both centred on the
 * camera every frame. FogEscape builds on this: it starts the level music paused, locks a medal
 * until the ghost counter reaches 10, ends the level when the player enters a fixed region, and
 * every 1500 timer units picks a new random objective location.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Kapow.Kapow2D;
using Kapow;
using Kapow.Editor;

namespace  Soldier.Levels
{
    class FogLevel : GameLevel
    {
        /// <summary>
        /// The front fog goes on a layer appended to the end of the camera's layer list, and the
        /// back fog on a layer inserted at index 2.
        /// </summary>
        Level_Fog _levelFog;
        Level_Fog _levelFogBack;

        public override void Load(EditorLevelData tempData)
        {
            base.Load(tempData);

            // Both emitters cover the camera bounds enlarged by 1280 by 720, starting from the
            // camera's current position.
            _levelFog = new Level_Fog(20, "fog", new Rectangle(gameCam.Bounds.X, gameCam.Bounds.Y, gameCam.Bounds.Width + 1280, gameCam.Bounds.Height + 720), gameCam.Position, 60, new Sprite(), new RangedFloat(30000, 60000), new RangedVector2(new Vector2(-15, 0), new Vector2(15, 0)), new RangedVector2(Vector2.Zero, Vector2.Zero), new RangedInt(0, 0)
                , new RangedInt(0, 0), new RangedFloat(1, 1), new RangedFloat(1, 1), new RangedFloat(0, 0), 0);

            _levelFogBack = new Level_Fog(20, "fog", new Rectangle(gameCam.Bounds.X, gameCam.Bounds.Y, gameCam.Bounds.Width + 1280, gameCam.Bounds.Height + 720), gameCam.Position, 60, new Sprite(), new RangedFloat(30000, 60000), new RangedVector2(new Vector2(-15, 0), new Vector2(15, 0)), new RangedVector2(Vector2.Zero, Vector2.Zero), new RangedInt(0, 0)
                , new RangedInt(0, 0), new RangedFloat(1, 1), new RangedFloat(1, 1), new RangedFloat(0, 0), 0);

            _levelFog.init();
            _levelFogBack.init();

            gameCam.Layers.Add(new CameraLayer("fogBackLayer", new Vector2(1.5f, 1.1f), false));
            gameCam.Layers[gameCam.Layers.Count - 1].Add(_levelFog);
            gameCam.Layers[gameCam.Layers.Count - 1].TheBlendState = BlendState.NonPremultiplied;
            
            // Inserting at index 2 shifts later layers up by one. The front fog layer stays the
            // last layer.
            gameCam.Layers.Insert(2, new CameraLayer("fogBackLayer", new Vector2(.9f, .9f), false));
            gameCam.Layers[2].TheBlendState = BlendState.NonPremultiplied;
            gameCam.Layers[2].Add(_levelFogBack);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            _levelFog.Position = gameCam.Position;
            // The elapsed seconds are divided by 500 before the update. Example: a 1/60 s frame
            // passes about 0.0000333.
            _levelFog.Update((float)gameTime.ElapsedGameTime.TotalSeconds / 500);

            _levelFogBack.Position = gameCam.Position;
            _levelFogBack.Update((float)gameTime.ElapsedGameTime.TotalSeconds / 500);
        }
    }

    class FogEscape : FogLevel
    {

        Timer _randomDirTimer;
        public FogEscape()
            : base()
        {

        }

        public override void Load(EditorLevelData tempData)
        {
            base.Load(tempData);
            // The music is obtained and paused at once, so the level loads without it playing.
            _levelMusic = AudioManager.Instance.PlaySound("Music Bank", "song4");
            _levelMusic.Pause();
            // The ghost counter starts at zero and the medal starts locked for each load.
            Game.ghostCount = 0;
            medalLocked = true;

            _randomDirTimer = new Timer("", 1500, false);
            _randomDirTimer.Start();

            
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Win region: X strictly between 6630 and 6825 and Y strictly between -1000 and -780.
            if(PlayerOne.Position.X > 6630 && PlayerOne.Position.X < 6825 && PlayerOne.Position.Y > -1000 && PlayerOne.Position.Y < -780)
                _levelWin = true;

            // The medal unlocks at 10 or more ghosts, but only while the level has not been won.
            if (Game.ghostCount >= 10 && !_levelWin)
                medalLocked = false;

            // This timer is advanced with whole elapsed milliseconds. On each expiry it restarts
            // and picks an objective with each axis in [-5000, 4999].
            _randomDirTimer.Update(gameTime.ElapsedGameTime.Milliseconds);

            if (_randomDirTimer.Expired)
            {
                _randomDirTimer.Start();
                _objectiveLoc = new Vector2(_ranGen.Next(-5000, 5000), _ranGen.Next(-5000, 5000));
            }
        }

        public override void Reload()
        {
            base.Reload();
            // A reload locks the medal again. The ghost counter is reset only in Load.
            medalLocked = true;
        }
    }
}
