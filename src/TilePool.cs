/*
 * Pool of Tile objects, adding nothing to AbstractPool.
 */
using UnityEngine;

public class TilePool : AbstractPool<Tile> {

}
