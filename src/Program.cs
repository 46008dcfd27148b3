namespace Soldier
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (Game game = new Game())
            {
                game.Components.Add(new Stubs.Pad.KeyboardPad(game));
                game.Run();
            }
        }
    }
#endif
}
