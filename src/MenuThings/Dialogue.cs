/*
 * A plain data pair holding who speaks and what they say, with both strings public and unset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using EasyStorage;

using System.Xml.Serialization;
namespace Soldier.MenuThings
{
    class Dialogue
    {
        public string Character;
        public string Message;
    }
}
