using UnityEngine;

/// <summary>
/// Character choices numbered from zero; CharacterType_Limit (3) marks the end.
/// </summary>
public enum CharacterType
{
	CharacterType_None = 0x0,
	CharacterType_Lars,
	CharacterType_Lara,
	CharacterType_Limit
}
