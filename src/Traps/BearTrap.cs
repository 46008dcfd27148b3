/*
 * A one-shot trap whose animation stays on its first frame until SetOff, then plays its four
 * non-looping frames; Reset rearms it by clearing the flag and rewinding to the first frame.
 */
using Kapow;
using Kapow.Kapow2D;
using Microsoft.Xna.Framework;

namespace Soldier.Traps
{
    public class BearTrap
    {
        public Animation TheAnim;
        public Rectangle DamageArea;
        public bool Snapped;

        public BearTrap(Vector2 position)
        {
            AssetManager.Instance.AddTexture("Content/Art/Objects/traps", "traps");
            TheAnim = new Animation();
            TheAnim.TheTexture = AssetManager.Instance.GetTexture("traps");
            TheAnim.addFrame(new Rectangle(0, 66, 87, 47));
            TheAnim.addFrame(new Rectangle(87, 66, 87, 47));
            TheAnim.addFrame(new Rectangle(174, 66, 87, 47));
            TheAnim.addFrame(new Rectangle(261, 66, 87, 47));
            TheAnim.Loop = false;
            TheAnim.Speed = 100;
            TheAnim.Position = position;
            TheAnim.Center();
            TheAnim.Update(1);
            // Damage zone 40 wide and 30 tall, centred on X and ending at position Y; for example,
            // position (100, 200) covers X 80..120 and Y 170..200.
            DamageArea = new Rectangle((int)position.X - 20, (int)position.Y - 30, 40, 30);
        }

        public void SetOff()
        {
            Snapped = true;
        }

        /// <summary>
        /// The animation advances only after SetOff has been called.
        /// </summary>
        public void Update(float gameTime)
        {
            if(Snapped == true)
            {
                TheAnim.Update(gameTime);
            }
        }

        public void Reset()
        {
            Snapped = false;
            TheAnim.CurrentFrame = 0;
        }
    }
}
