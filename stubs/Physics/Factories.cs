// Stand-in for Farseer Physics 2.x (not served by any registry): a small working replacement
// written from the game's own calls.
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;

namespace FarseerGames.FarseerPhysics.Factories
{
    /// <summary>Makes bodies and adds them to the simulator.</summary>
    public class BodyFactory
    {
        private static readonly BodyFactory _instance = new BodyFactory();

        private BodyFactory()
        {
        }

        public static BodyFactory Instance
        {
            get { return _instance; }
        }

        public Body CreateRectangleBody(PhysicsSimulator physicsSimulator, float width, float height, float mass)
        {
            Body body = new Body();
            body.Mass = mass;
            body.MomentOfInertia = mass * (width * width + height * height) / 12f;
            physicsSimulator.Add(body);
            return body;
        }

        public Body CreateCircleBody(PhysicsSimulator physicsSimulator, float radius, float mass)
        {
            Body body = new Body();
            body.Mass = mass;
            body.MomentOfInertia = mass * radius * radius / 2f;
            physicsSimulator.Add(body);
            return body;
        }
    }

    /// <summary>
    /// Makes geoms centred on their body and adds them to the simulator. The collision grid size
    /// and number of edges tuned the original narrow phase; this one tests exact boxes and circles.
    /// </summary>
    public class GeomFactory
    {
        private static readonly GeomFactory _instance = new GeomFactory();

        private GeomFactory()
        {
        }

        public static GeomFactory Instance
        {
            get { return _instance; }
        }

        public Geom CreateRectangleGeom(PhysicsSimulator physicsSimulator, Body body, float width, float height)
        {
            Geom geom = new Geom(body, width, height, 0f);
            physicsSimulator.Add(geom);
            return geom;
        }

        public Geom CreateRectangleGeom(PhysicsSimulator physicsSimulator, Body body, float width, float height, float collisionGridSize)
        {
            return CreateRectangleGeom(physicsSimulator, body, width, height);
        }

        public Geom CreateCircleGeom(PhysicsSimulator physicsSimulator, Body body, float radius, int numberOfEdges, float collisionGridSize)
        {
            Geom geom = new Geom(body, radius * 2f, radius * 2f, radius);
            physicsSimulator.Add(geom);
            return geom;
        }
    }
}
