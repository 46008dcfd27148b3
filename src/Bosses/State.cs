/*
 * Names four states, CHASE, ATTACK, LAUGH and STUN, in the Bosses namespace.
 */
namespace Soldier.Bosses
{
    enum State
    {
        CHASE,
        ATTACK,
        LAUGH,
        STUN
    }
}
