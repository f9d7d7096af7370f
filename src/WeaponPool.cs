/*
 * AbstractPool specialised for Weapon pieces, with no members of its own.
 */
using UnityEngine;

public class WeaponPool : AbstractPool<Weapon>
{
}
