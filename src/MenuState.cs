/*
 * Names eight menu states, START through CHARSELECT, in the Soldier namespace.
 */
namespace Soldier
{
    enum MenuState
    {
        START,
        MAIN,
        SELECTLEVEL,
        OPTIONS,
        SPLASH,
        HOWTO, 
        CREDIT,
        CHARSELECT
    }
}
