/*
 * Singleton holding the weapon definitions; a second instance destroys its own GameObject and
 * keeps the first.
 */
using UnityEngine;
using System.Collections.Generic;

public class Weapons : MonoBehaviour
{
	public static Weapons Instance;
    public List<WeaponData> weapons;

    void Awake()
    {
		if (Weapons.Instance != null)
		{
			Destroy(gameObject);
			return;
		}

		Weapons.Instance = this;
    }
}
