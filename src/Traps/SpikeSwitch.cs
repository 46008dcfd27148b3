/*
 * A lever that switches a linked Spikes object. Toggle plays a sound, starts a 300-unit timer and
 * inverts Spikes.On. Update plays the lever animation only while that timer runs and rewinds it
 * once it has passed its last frame and the timer has expired. Spikes must be assigned before
 * Toggle is called, because Toggle reads it without a null check; TargetName only stores the name
 * passed in.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Kapow;
using Kapow.Kapow2D;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;

namespace Soldier.Traps
{
	public class SpikeSwitch
	{
        public Kapow.Kapow2D.Animation TheAnim;                 //Animation for the switch
        public Rectangle DamageArea;                    //Hitbox for the spikes damage area
        Timer _moving;                          //Timer to check when the switch has finished animating
        public string TargetName;                       //The name of the spikes the switch targets
        public Spikes Spikes;
        public bool Active = true;

        #region Constructor
        public SpikeSwitch(string name, Vector2 position)
        {
            TargetName = name;

            AssetManager.Instance.AddTexture("Content/Art/Objects/traps", "traps");
            
            TheAnim = new Kapow.Kapow2D.Animation();
            TheAnim.TheTexture = AssetManager.Instance.GetTexture("traps");

            // Ten 71x66 frames run from x=0 to 284 and back, so one toggle shows the lever moving
            // and returning.
            TheAnim.addFrame(new Rectangle(0, 0, 71, 66));
            TheAnim.addFrame(new Rectangle(71, 0, 71, 66));
            TheAnim.addFrame(new Rectangle(142, 0, 71, 66));
            TheAnim.addFrame(new Rectangle(213, 0, 71, 66));
            TheAnim.addFrame(new Rectangle(284, 0, 71, 66));
            TheAnim.addFrame(new Rectangle(284, 0, 71, 66));
            TheAnim.addFrame(new Rectangle(213, 0, 71, 66));
            TheAnim.addFrame(new Rectangle(142, 0, 71, 66));
            TheAnim.addFrame(new Rectangle(71, 0, 71, 66));
            TheAnim.addFrame(new Rectangle(0, 0, 71, 66));
            TheAnim.Loop = false;
            TheAnim.Speed = 600;
            TheAnim.Position = position;
            TheAnim.Center();
            TheAnim.Update(1);
            // A 70x100 box around the position: (400,300) gives x from 365 to 435 and y from 250
            // to 350.
            DamageArea = new Rectangle((int)position.X - 35, (int)position.Y - 50, 70, 100);

            _moving = new Timer("", 300, false);
        }
        #endregion

        #region ToggleLeverSpikes
        public void Toggle()
        {
            if (!_moving.Running) //If it is already running, we let it finish
            {
                AudioManager.Instance.PlaySound("WeaponSounds", "level_switch", new Vector3(TheAnim.Position.X, TheAnim.Position.Y, 0f));
                // The timer starts before On is inverted, so any call made before it ends is
                // dropped and each toggle flips On once.
                _moving.Start();
                if (this.Spikes.On) //If the spikes are down
                    this.Spikes.On = false;
                else if (!this.Spikes.On) //Spikes are up
                    this.Spikes.On = true;
            }
        }
        #endregion

        public void Update(float gameTime)
        {
            // The timer and the animation receive gameTime unscaled, so it must be in the same
            // units as the 300 run time and the 600 animation speed.
            _moving.Update(gameTime);
            if (_moving.Running)
                TheAnim.Update(gameTime);

            // Rewinds to frame 0 once CurrentFrame passes 9, the last of the ten frames, and the
            // move timer has expired, ready for the next toggle.
            if (TheAnim.CurrentFrame > 9 && _moving.Expired)
                TheAnim.CurrentFrame = 0;
            }
	}
}
