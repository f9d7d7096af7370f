/*
 * A serializable case entry holding its id, sprite, name, weapon integers and the seconds between
 * box drops that BoxButton.BoxTime scales.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CaseData
{
    public int ID;
    public Sprite Image;
    public string Name;
    public List<int> Weapons;
    public int Seconds; //время между открытиями кейса

	public CaseData()
	{}

	public CaseData(int id)
	{
		ID = id;
	}
}
