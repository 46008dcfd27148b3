#region Using Statements

using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Kapow;
using Kapow.Kapow2D;
using Soldier.Level_Objects;

#endregion
namespace Soldier.Levels
{
    /// <summary>
    /// This class defines the Prison Rescue Level for Soldier.
    /// </summary>
    class PrisonRescue : GameLevel
    {

        List<Cage> _cages;
        SavedPrisoner _savedPrisoner;
        /// <summary>
        /// _prisonersRemaining starts at 5 here but Reload resets it to the number of cages loaded,
        /// so the two agree only when the level has five cages.
        /// </summary>
        int _prisonersRemaining = 5, _enemiesRemaining;

        Sprite _smashPrompt;

        /// <summary>
        /// Constructor.
        /// Initialize your GameLevel-specific variables.
        /// </summary>
        public PrisonRescue()
        {
            // Variables init
            _cages = new List<Cage>();

            // Preload HUD assets
            AssetManager.Instance.AddFont("Content/Art/Fonts/HUDFont", "HUDFont");

            // Music
            _levelMusic = AudioManager.Instance.PlaySound("Music Bank", "song3");
            _levelMusic.Pause();

            medalLocked = true;

        }

        // Load base level data
        public override void Load(Kapow.Editor.EditorLevelData tempData)
        {
            base.Load(tempData);

            _savedPrisoner = new SavedPrisoner(_physicsManager);
            // Layers.Count - 2 is the layer that cages, the prompt and the prisoner all share, so
            // they draw at the same depth.
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_savedPrisoner);
            _savedPrisoner.Escape();
            // Parks the prisoner far off-screen until a cage is broken, so Escape can run without
            // the prisoner being seen.
            _savedPrisoner.Position = Vector2.One * 1000000f;
            _enemiesRemaining = _enemyManager.EnemyCount;
        }

        // Load the objects specific to this level.
        protected override void LoadEntities()
        {
            base.LoadEntities();
            foreach (Kapow.Editor.EditorEntity e in entities)
            {
                switch (e.Name)
                {

                    case "Prisoner Cage":
                        _cages.Add(new Cage(e.Position));
                        gameCam.Layers[gameCam.Layers.Count - 2].Add(_cages[_cages.Count - 1]);
                        break;

                    default:
                        break;
                }
            }

            AssetManager.Instance.AddTexture("Content/Art/HUD/pickup_prompt", "pickup_prompt");
            _smashPrompt = new Sprite("pickup_prompt", new Rectangle(32, 0, 28, 42));
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_smashPrompt);
        }

        /// <summary>
        /// Level update.
        /// Do level specific updates here.
        /// </summary>
        /// <param name="gameTime">Time since last frame.</param>
        /// 
        public override void Update(GameTime gameTime)
        {
            // The medal unlocks once no enemies are left, unless the level has already been won.
            // _enemiesRemaining is read from the previous frame, because it is refreshed at the
            // end of Update, and by Load and Reload before the first frame.
            if(_enemiesRemaining <= 0 && !_levelWin)
            {
                medalLocked = false;
            }

            // Hidden by default each frame. The cage loop below shows it again only while the
            // player stands next to a cage.
            _smashPrompt.Tint = new Color(0, 0, 0, 0);
            base.Update(gameTime);

            if (!_paused && !_gameOver && !_showingMedal)
            {
                _objectiveLoc = Vector2.Zero;
                _savedPrisoner.Update(gameTime.ElapsedGameTime.Milliseconds, _projectileManager);
                foreach (Cage c in _cages)
                {
                    // _objectiveLoc is cleared each frame and then takes the position of the first
                    // cage still whole (Broken reads true while a cage is whole). A cage sitting at
                    // X = 0 is treated as unset.
                    if (c.Broken && _objectiveLoc.X == 0f)
                    {
                        _objectiveLoc = c.Position;
                    }

                    c.Update(gameTime.ElapsedGameTime.Milliseconds);
                    if (c.PlayerNear(PlayerOne.Position))
                    {
                        _smashPrompt.Tint = Color.White;
                        _smashPrompt.Position = new Vector2(c.Position.X, c.Position.Y - 100);
                        if (PlayerOne.DamageObject())
                        {
                            // Damage returns true only on the hit that breaks the cage. The
                            // prisoner count drops only then, while every hit ends the attack and
                            // plays the hit sound.
                            if (c.Damage())
                            {
                                // A single SavedPrisoner is reused, so it jumps to the most
                                // recently broken cage.
                                _savedPrisoner.Position = new Vector2(c.Position.X, c.Position.Y + 20);
                                _savedPrisoner.RunRight = false;
                                _savedPrisoner.Escape();
                                _prisonersRemaining--;
                                AudioManager.Instance.PlaySound("WeaponSounds", "break_cage", new Vector3(_savedPrisoner.Position.X, _savedPrisoner.Position.Y, 0f));
                            }
                            PlayerOne.StopAttack();
                            AudioManager.Instance.PlaySound("PeopleSounds", "hit1", new Vector3(c.Position.X, c.Position.Y, 0f));
                        }
                    }
                }
                
            }

            _enemiesRemaining = _enemyManager.EnemyCount;
            // The level is won once every prisoner is freed, even if enemies remain.
            if(_prisonersRemaining <= 0)
            {
                _levelWin = true;
            }

        }

        // Draw method in case you want to draw anything special.
        public override void Draw(SpriteBatch _sb)
        {
            base.Draw(_sb);
            _sb.Begin();
            _sb.DrawString(AssetManager.Instance.GetFont("HUDFont"), "Prisoners: " + _prisonersRemaining.ToString(), new Vector2(950, 50), Color.White);
            _sb.End();
        }

        public override void Reload()
        {
            base.Reload();

            // The prisoner is first sent to infinity and then to 1,000,000 a few lines down, so
            // the finite position is the one that holds after Reload.
            _savedPrisoner.Position = Vector2.One * float.PositiveInfinity;
            // The count is taken from the cages actually loaded, not from the constructor's 5.
            _prisonersRemaining = _cages.Count;
            foreach (Cage c in _cages)
            {
                c.Broken = false;
            }
            medalLocked = true;
            _savedPrisoner.Position = Vector2.One * 1000000f;
            _enemiesRemaining = _enemyManager.EnemyCount;
        }


    }
}
