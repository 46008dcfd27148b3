/*
 * Names two weapon types, STAR and KNIFE, in the Soldier namespace.
 */
namespace Soldier
{
    enum WeaponType
    {
        STAR,
        KNIFE
    }
}
