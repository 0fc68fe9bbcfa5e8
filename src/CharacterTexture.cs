/*
 * Holds one public sprite reference and has no behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterTexture : MonoBehaviour
{
  public  UnityEngine.Sprite sprite ;

  public CharacterTexture ()
  {
  }

}
