/*
 * A spike strip whose 14-frame animation rises, holds, then lowers, and which hurts only while
 * frames 6 to 9 are showing, all of them on the fully raised cell. On controls whether it runs:
 * Update copies On into Active and Loop unless DisableTemp's timer is running. When that timer
 * expires, looping and Active are switched back on, and the next update copies On into them again.
 */
using System;
using Kapow;
using Kapow.Kapow2D;
using Microsoft.Xna.Framework;

namespace Soldier.Traps
{
    public class Spikes
    {
        public Animation TheAnim;
        /// <summary>
        /// Active follows On on every update unless a temporary disable is running, so setting
        /// Active directly or through Toggle lasts only until the next Update.
        /// </summary>
        public bool Active = true;
        public bool On = true;
        public Rectangle DamageArea;
        public bool CanHurt;
        Timer _tempDisable;
        public String Name;
        public Vector2 Position;

        public Spikes(String name, Vector2 position)
        {
            Name = name;
            AssetManager.Instance.AddTexture("Content/Art/Objects/traps", "traps");
            TheAnim = new Animation();
            TheAnim.TheTexture = AssetManager.Instance.GetTexture("traps");
            // Frames 0 to 4 rise through the sheet rows, frames 4 to 9 hold the raised cell, and
            // frames 10 to 13 lower again.
            TheAnim.addFrame(new Rectangle(0, 234, 204, 30));
            TheAnim.addFrame(new Rectangle(0, 204, 204, 30));
            TheAnim.addFrame(new Rectangle(0, 174, 204, 30));
            TheAnim.addFrame(new Rectangle(0, 144, 204, 30));
            TheAnim.addFrame(new Rectangle(0, 114, 204, 30));
            TheAnim.addFrame(new Rectangle(0, 114, 204, 30));
            TheAnim.addFrame(new Rectangle(0, 114, 204, 30));
            TheAnim.addFrame(new Rectangle(0, 114, 204, 30));
            TheAnim.addFrame(new Rectangle(0, 114, 204, 30));
            TheAnim.addFrame(new Rectangle(0, 114, 204, 30));
            TheAnim.addFrame(new Rectangle(0, 144, 204, 30));
            TheAnim.addFrame(new Rectangle(0, 174, 204, 30));
            TheAnim.addFrame(new Rectangle(0, 204, 204, 30));
            TheAnim.addFrame(new Rectangle(0, 234, 204, 30));
            TheAnim.Loop = true;
            TheAnim.Speed = 600;
            TheAnim.Position = position;
            TheAnim.Center();
            // Damage zone 204 wide, matching the frame width, centred on X and 30 tall above
            // position Y.
            DamageArea = new Rectangle((int)position.X - 102, (int)position.Y - 30, 204, 30);
            _tempDisable = new Timer("", 2500, false);
            Position = position;
        }

        /// <summary>
        /// Flips Active and looping together, but outside a temporary disable, Update overwrites
        /// both with On.
        /// </summary>
        public void Toggle()
        {
            if (Active == true)
            {
                TheAnim.Loop = false;
                Active = false;
            }
            else
            {
                TheAnim.Loop = true;
                Active = true;
            }
        }

        public void Update(float gameTime)
        {
            // On is applied only when no temporary disable is running.
            if(_tempDisable.Running == false)
            {
                Active = On;
                TheAnim.Loop = On;
            }
            TheAnim.Update(gameTime);
            // Frames 6 to 9 are the harmful window; frames 4 and 5 also show the raised cell but
            // do not hurt.
            if (TheAnim.CurrentFrame < 10 && TheAnim.CurrentFrame > 5)
            {
                CanHurt = true;
            }
            else
            {
                CanHurt = false;
            }
            // This timer is created directly rather than through a timer manager, so Update
            // advances it itself.
            _tempDisable.Update(gameTime);
            // On expiry, looping turns back on even if On is false, until the next update copies
            // On into Loop and Active again.
            if(_tempDisable.Expired == true)
            {
                _tempDisable.Reset();
                TheAnim.Loop = true;
                Active = true;
            }
        }

        /// <summary>
        /// Stops looping and deactivates the spikes for the timer's 2500 run time.
        /// </summary>
        public void DisableTemp()
        {
            _tempDisable.Start();
            TheAnim.Loop = false;
            Active = false;
        }

    }
}
