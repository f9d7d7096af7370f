/*
 * A Box-typed pool with no members of its own; its behaviour comes from AbstractPool<Box>.
 */
using UnityEngine;

public class BoxPool : AbstractPool<Box>
{
}
