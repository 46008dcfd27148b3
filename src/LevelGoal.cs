/*
 * A drawable marker for the end of a level. It registers the level_end texture and cuts two
 * 142x108 sprites from it. Draw shows the lower cell when GoalMet is set and the upper cell
 * otherwise.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Kapow;
using Kapow.GameDebugTools;
using Kapow.Kapow2D;

namespace Soldier
{
    class LevelGoal : Drawable
    {
        /// <summary>
        /// Set to false in the constructor and changed only through the GoalMet setter, so outside
        /// code decides when the goal counts as met.
        /// </summary>
        bool _goalMet;

        Sprite _spriteOn;
        Sprite _spriteOff;

        public bool GoalMet
        {
            get { return _goalMet; }
            set { _goalMet = value; }
        }

        public LevelGoal(Vector2 pos)
        {
            _goalMet = false;

            AssetManager.Instance.AddTexture("Content/Art/Objects/level_end", "level_end");

            // The lit cell starts at y 109, one pixel below the bottom of the 108-high unlit cell
            // at y 0.
            _spriteOn = new Sprite("level_end", new Rectangle(0, 109, 142, 108));
            // (71, 54) is half of 142 by 108, so each sprite is drawn centred on the draw
            // position.
            _spriteOn.Origin = new Vector2(71, 54);
       
            _spriteOff = new Sprite("level_end", new Rectangle(0,0, 142, 108));
            _spriteOff.Origin = new Vector2(71, 54);
            Position = pos;
        }

        /// <summary>
        /// Draws at the drawPosition the caller passes in, not at Position.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            if(_goalMet == true)
            {
                _spriteOn.Draw(spriteBatch, drawPosition);
            }
            else
            {
                _spriteOff.Draw(spriteBatch, drawPosition);
            }
        }

        #region Drawable
        public bool IgnoreParallax
        {
            get;
            set;
        }

        public int Layer
        {
            get;
            set;
        }

        public Vector2 Position
        {
            get;
            set;
        }

        public Vector2 Scale
        {
            get;
            set;
        }

        /// <summary>
        /// Fixed at the sprite cell size, whatever Scale holds.
        /// </summary>
        public Vector2 Size
        {
            get
            {
                return new Vector2(142, 108);
            }
        }

        public Color Tint
        {
            get;
            set;
        }
        #endregion
    }
}
