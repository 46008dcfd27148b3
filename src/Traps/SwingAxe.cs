/*
 * A swinging axe trap driven by a 14-frame looping animation. Each Update advances the animation
 * and, on frames 2 to 5 and 9 to 12, moves an 80×80 damage rectangle to the spot stored for that
 * frame and sets CanHurt and Flip; other frames clear CanHurt. DamageThing shows that rectangle as
 * a green square while it can hurt and transparent otherwise. Toggle switches looping on and off.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Kapow;
using Kapow.Kapow2D;
using Soldier;

namespace Soldier.Traps
{
    public class SwingAxe
    {
        public Animation TheAnim;
        public Rectangle DamageArea;
        public bool CanHurt = false;
        public String Name;
        public bool Active = true;
        private Vector2[] _bodyPos;
        public bool On = true;
        public bool Flip;
        public DrawableSquare DamageThing;

        public SwingAxe(String name, Vector2 position)
        {
            Name = name;
            Kapow.AssetManager.Instance.AddTexture("Content/Art/Objects/swingaxe", "swingaxe");
            TheAnim = new Animation();
            TheAnim.TheTexture = Kapow.AssetManager.Instance.GetTexture("swingaxe");
            // Frames 0 to 8 swing out along the top row and through the second row, and frames 9
            // to 13 step back through the top row in reverse for the return.
            TheAnim.addFrame(new Rectangle(0, 0, 225, 187));
            TheAnim.addFrame(new Rectangle(450, 0, 225, 187));
            TheAnim.addFrame(new Rectangle(675, 0, 225, 187));
            TheAnim.addFrame(new Rectangle(900, 0, 225, 187));
            TheAnim.addFrame(new Rectangle(1125, 0, 225, 187));
            TheAnim.addFrame(new Rectangle(0, 203, 225, 187));
            TheAnim.addFrame(new Rectangle(225, 203, 225, 187));
            TheAnim.addFrame(new Rectangle(450, 203, 225, 187));
            TheAnim.addFrame(new Rectangle(0, 203, 225, 187));
            TheAnim.addFrame(new Rectangle(1125, 0, 225, 187));
            TheAnim.addFrame(new Rectangle(900, 0, 225, 187));
            TheAnim.addFrame(new Rectangle(675, 0, 225, 187));
            TheAnim.addFrame(new Rectangle(450, 0, 225, 187));
            TheAnim.addFrame(new Rectangle(225, 0, 225, 187));
            TheAnim.Loop = true;
            TheAnim.Speed = 1700;
            TheAnim.Position = position;

            TheAnim.Center();
            // Until the first hurting frame the area is 60×50, 30 pixels below position; once
            // moved it is always 80×80.
            this.DamageArea = new Rectangle((int)position.X - 30, (int)position.Y + 30, 60, 50);
            this.DamageThing = new DrawableSquare(new Vector2(this.DamageArea.X, this.DamageArea.Y), new Vector2(80, 80));
            this.DamageThing.Tint = Color.Green;
            // One top-left corner per animation frame, relative to position; frames 1 to 6 go left
            // to right and 8 to 13 right to left.
            this._bodyPos = new Vector2[14];
            
            
            this._bodyPos[0] = new Vector2((int)position.X - 30, (int)position.Y + 30);
            this._bodyPos[1] = new Vector2((int)position.X - 60, (int)position.Y);
            this._bodyPos[2] = new Vector2((int)position.X - 45, (int)position.Y + 10);
            this._bodyPos[3] = new Vector2((int)position.X, (int)position.Y + 30);
            this._bodyPos[4] = new Vector2((int)position.X + 45, (int)position.Y + 10);
            this._bodyPos[5] = new Vector2((int)position.X + 60, (int)position.Y);
            this._bodyPos[6] = new Vector2((int)position.X + 60, (int)position.Y + 30);
            this._bodyPos[7] = new Vector2((int)position.X - 30, (int)position.Y + 30);
            this._bodyPos[8] = new Vector2((int)position.X + 60, (int)position.Y);
            this._bodyPos[9] = new Vector2((int)position.X + 45, (int)position.Y + 10);
            this._bodyPos[10] = new Vector2((int)position.X, (int)position.Y + 30);
            this._bodyPos[11] = new Vector2((int)position.X - 45, (int)position.Y + 10);
            this._bodyPos[12] = new Vector2((int)position.X - 60, (int)position.Y);
            this._bodyPos[13] = new Vector2((int)position.X - 60, (int)position.Y + 30);
        }

        /// <summary>
        /// Turning off clears Loop rather than halting the animation directly; Active records which
        /// state was chosen.
        /// </summary>
        public void Toggle()
        {
            if (this.Active)
            {
                this.TheAnim.Loop = false;
                this.Active = false;
            }
            else
            {
                this.TheAnim.Loop = true;
                this.Active = true;
            }
        }

        public void Update(float gameTime)
        {
            this.TheAnim.Update(gameTime);

            // Frames 2 to 5 are the outward swing (Flip false) and 9 to 12 the return (Flip true).
            // For example, with position (500, 300) frame 4 places the area at (545, 310, 80, 80).
            if (TheAnim.CurrentFrame > 1 && TheAnim.CurrentFrame < 6)
            {
                this.DamageThing.Tint = Color.Green;
                this.DamageArea = new Rectangle((int)this._bodyPos[(int)TheAnim.CurrentFrame].X, (int)this._bodyPos[(int)TheAnim.CurrentFrame].Y, 80, 80);
                this.CanHurt = true;
                this.Flip = false;
            }
            else if (TheAnim.CurrentFrame > 8 && TheAnim.CurrentFrame < 13)
            {
                this.DamageThing.Tint = Color.Green;
                this.DamageArea = new Rectangle((int)this._bodyPos[(int)TheAnim.CurrentFrame].X, (int)this._bodyPos[(int)TheAnim.CurrentFrame].Y, 80, 80);
                this.CanHurt = true;
                this.Flip = true;
            }
            else
            {
                // The area keeps its last rectangle here; only CanHurt and the transparent square
                // mark it harmless.
                this.CanHurt = false;
                this.DamageThing.Tint = new Color(0, 0, 0, 0);
            }
            // The square follows the area every frame, whether visible or not.
            this.DamageThing.Position = new Vector2(this.DamageArea.X, this.DamageArea.Y);
        }
    }
}
