// Stand-in for XNA's GamerServicesComponent, which pumps the Xbox LIVE services; the PC has none.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A plain component: there are no gamer services to pump here.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
