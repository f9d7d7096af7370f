/*
 * Maps a Rarity to its display colour, built from 0–255 RGB components divided by 255, with alpha
 * 1.
 */
using System;
using UnityEngine;

public class CaseMergeUtils
{
    public static Color ColorByRarity(Rarity r)
    {
        switch (r)
        {
            case Rarity.ConsumerGrade:
                return new Color(177 / 255f, 195 / 255f, 216 / 255f);
            case Rarity.IndustrialGrade:
                return new Color(97 / 255f, 154 / 255f, 215 / 255f);
            case Rarity.MilSpec:
                return new Color(73 / 255f, 112 / 255f, 251 / 255f);
            case Rarity.Restricted:
                return new Color(132 / 255f, 84 / 255f, 251 / 255f);
            case Rarity.Classified:
                return new Color(206 / 255f, 64 / 255f, 227 / 255f);
            case Rarity.Covert:
                return new Color(231 / 255f, 78 / 255f, 79 / 255f);
            case Rarity.Contraband:
                return new Color(252 / 255f, 173 / 255f, 71 / 255f);
		}

		// Any Rarity value without a case above throws.
		throw new ArgumentOutOfRangeException();
    }
}
