/*
 * Returns the tiles held in its public nodes array as its node list.
 */
using System;
using UnityEngine;

[Serializable]
public class FixedNodeList : MonoBehaviour, BaseNodeList
{
  public Tile[] nodes ;

  public FixedNodeList ()
  {
  }

  public virtual  Tile[] getNodeList ()
  {
    return this.nodes ;
  }

}
