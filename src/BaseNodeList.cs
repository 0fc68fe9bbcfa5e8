/*
 * Contract for any type that exposes its nodes as a Tile array.
 */
using UnityEngine;

public interface BaseNodeList
{
	Tile[] getNodeList();
}
