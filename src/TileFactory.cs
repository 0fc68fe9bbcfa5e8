/*
 * Maps a factory type number to an ITileFactory: 1 gives a DoorFactory, and any other value throws
 * a UnityException.
 */
using UnityEngine;

[System.Serializable]
public class TileFactory
{
    public static ITileFactory createFactory(int type)
	{
        switch (type)
        {
            case 1:
                return new DoorFactory();
            default:
                throw new UnityException("Invalid factory type");
        }
	}
}
