// Stand-in for Farseer Physics 2.x (not served by any registry): a small working replacement
// written from the game's own calls.
using System;
using FarseerGames.FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics.Collisions
{
    /// <summary>Called for each geom of a touching pair, every step; geometry1 is the geom it was added to.</summary>
    public delegate bool CollisionEventHandler(Geom geometry1, Geom geometry2, ContactList contactList);

    /// <summary>Called for each geom of a pair in the step it stops touching; geometry1 is the geom it was added to.</summary>
    public delegate void SeparationEventHandler(Geom geometry1, Geom geometry2);

    /// <summary>The contact points of a collision. The game only passes it on, so it holds none.</summary>
    public class ContactList
    {
    }

    /// <summary>An axis-aligned bounding box; <see cref="Position"/> is its centre.</summary>
    public class AABB
    {
        internal AABB(Vector2 position, float width, float height)
        {
            Position = position;
            Width = width;
            Height = height;
        }

        public Vector2 Position { get; private set; }

        public float Width { get; private set; }

        public float Height { get; private set; }
    }

    /// <summary>
    /// The collision shape of a body: an axis-aligned rectangle or a circle, centred on the body.
    /// Rotation is ignored: every rectangle the game makes stays upright except a tumbling gold bag.
    /// </summary>
    public class Geom
    {
        private readonly Vector2 _halfSize;
        private readonly float _radius;

        public CollisionEventHandler OnCollision;

        public SeparationEventHandler OnSeparation;

        /// <summary>A rectangle when radius is 0, otherwise a circle of that radius.</summary>
        internal Geom(Body body, float width, float height, float radius)
        {
            Body = body;
            _halfSize = new Vector2(width, height) / 2f;
            _radius = radius;
            CollisionCategories = CollisionCategory.All;
            CollidesWith = CollisionCategory.All;
            CollisionEnabled = true;
            CollisionResponseEnabled = true;
        }

        public Body Body { get; private set; }

        public Vector2 Position
        {
            get { return Body.Position; }
        }

        public AABB AABB
        {
            get { return new AABB(Body.Position, _halfSize.X * 2f, _halfSize.Y * 2f); }
        }

        public CollisionCategory CollisionCategories { get; set; }

        public CollisionCategory CollidesWith { get; set; }

        /// <summary>Off keeps new pairs from forming; a pair already touching goes on until it separates.</summary>
        public bool CollisionEnabled { get; set; }

        /// <summary>Contact response only happens when both geoms of a pair have this on.</summary>
        public bool CollisionResponseEnabled { get; set; }

        public object Tag { get; set; }

        /// <summary>Runs the OnCollision handlers; their answer (true without handlers) allows contact response.</summary>
        internal bool Collided(Geom other, ContactList contacts)
        {
            return OnCollision == null || OnCollision(this, other, contacts);
        }

        internal void Separated(Geom other)
        {
            if (OnSeparation != null)
            {
                OnSeparation(this, other);
            }
        }

        /// <summary>
        /// Whether this geom overlaps the other; normal (unit) and depth give the shortest move of
        /// this geom out of the other. Written so that infinite or huge positions give no overlap
        /// instead of NaN.
        /// </summary>
        internal bool Overlaps(Geom other, out Vector2 normal, out float depth)
        {
            if (_radius > 0f && other._radius == 0f)
            {
                return CircleOverlapsBox(this, other, out normal, out depth);
            }
            if (_radius == 0f && other._radius > 0f)
            {
                bool hit = CircleOverlapsBox(other, this, out normal, out depth);
                normal = -normal;
                return hit;
            }
            // Two rectangles (or two circles, which the game never pairs) compare their boxes.
            return BoxOverlapsBox(Position, _halfSize, other.Position, other._halfSize, out normal, out depth);
        }

        /// <summary>Separates along the axis of least penetration.</summary>
        private static bool BoxOverlapsBox(Vector2 a, Vector2 aHalf, Vector2 b, Vector2 bHalf, out Vector2 normal, out float depth)
        {
            Vector2 delta = a - b;
            float overlapX = aHalf.X + bHalf.X - Math.Abs(delta.X);
            float overlapY = aHalf.Y + bHalf.Y - Math.Abs(delta.Y);
            normal = Vector2.Zero;
            depth = 0f;
            // Comparisons with NaN are false, so bodies parked at infinity never overlap.
            if (!(overlapX > 0f && overlapY > 0f))
            {
                return false;
            }
            if (overlapX < overlapY)
            {
                normal = new Vector2(delta.X < 0f ? -1f : 1f, 0f);
                depth = overlapX;
            }
            else
            {
                normal = new Vector2(0f, delta.Y < 0f ? -1f : 1f);
                depth = overlapY;
            }
            return true;
        }

        /// <summary>
        /// Pushes the circle away from the nearest point of the box, so a foot rolls over corners;
        /// a centre inside the box falls back to the box test.
        /// </summary>
        private static bool CircleOverlapsBox(Geom circle, Geom box, out Vector2 normal, out float depth)
        {
            Vector2 centre = circle.Position;
            Vector2 nearest = Vector2.Clamp(centre, box.Position - box._halfSize, box.Position + box._halfSize);
            if (nearest == centre)
            {
                return BoxOverlapsBox(centre, circle._halfSize, box.Position, box._halfSize, out normal, out depth);
            }
            Vector2 away = centre - nearest;
            float distanceSquared = away.LengthSquared();
            normal = Vector2.Zero;
            depth = 0f;
            if (!(distanceSquared < circle._radius * circle._radius))
            {
                return false;
            }
            float distance = (float)Math.Sqrt(distanceSquared);
            normal = away / distance;
            depth = circle._radius - distance;
            return true;
        }
    }
}
