/*
 * Finds a grid path between two tiles with an A*-style search, where each node carries its step
 * count G, its tile distance to the goal H and their sum F. StartSearch resets the shared open,
 * closed and result lists. It then keeps expanding the lowest-F open node into its four neighbours
 * until the goal node is taken or no open node remains. The result runs from the goal back toward
 * the start, leaving out the start node, and the next search reuses the same list. Force mode
 * ignores access rules and totem locks but still avoids impassable tiles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Node
{
  public int F ;
  public int G ;
  public int H ;
  public  Node Parent ;
  public Tile SelectedTile ;

  /// <summary>
  /// Reparenting makes the node one step further than its new parent; F is not recomputed here.
  /// </summary>
  public virtual  void updateParent ( Node newParent )
  {
    this.Parent = newParent ;
    this.G = newParent .G + 1 ;
  }

  public virtual  void copyParameters ( Node fromNode )
  {
    this.F = fromNode .F ;
    this.G = fromNode .G ;
    this.H = fromNode .H ;
    this.Parent = fromNode .Parent ;
    this.SelectedTile = fromNode .SelectedTile ;
  }
}
[Serializable]
public class SearchPathComponent : MonoBehaviour
{
  public SearchPathComponent ()
  {
    this.mCloseList = new List<Node>() ;
    this.mOpenList = new List<Node>() ;
    this.mPathList = new List<Node>() ;
  }

  public virtual  void StartSearchAsync ( Tile from ,  Tile to ,  bool force ,  Action<Node> callback )
  {
  }

  public virtual  List<Node> StartForceSearch ( Tile startTile ,  Tile finishTile )
  {
    this.mIsForce = true ;
    return this .StartSearch ( startTile , finishTile , true ) ;
  }

  public virtual  List<Node> StartSearch ( Tile startTile ,  Tile finishTile )
  {
    return this .StartSearch ( startTile , finishTile , false ) ;
  }

  public virtual  List<Node> StartSearch ( Tile startTile ,  Tile finishTile ,  bool isForce )
  {
    // The previous result list is cleared and refilled, so callers still holding it see it change.
    this.mIsForce = isForce ;
    this .cleanVariables () ;
    this.mStartTile = startTile ;
    this.mFinishTile = finishTile ;
    this.mLastSearchTile = this .mFinishTile ;
    this.mPathFinded = false ;
    this .doSearching () ;
    return this .mPathList ;
  }

  private  bool doSearching ()
  {
    // The start node gets G 1, so the goal of an n-step path ends with G n+1.
    this.mCurrentNode = this .createNodeForTile ( null , this .mStartTile ) ;
    this.mOpenList .Add ( this .mCurrentNode ) ;
    while ( !this .mPathFinded )
    {
      // An empty open list means the goal can't be reached, and the result stays empty.
      if ( this .mOpenList .Count == 0 )
        break ;
      this .sortOpenList () ;
      this.mCurrentNode = this .mOpenList [ 0 ] ;
      // Closing the node before expanding it stops its neighbours from adding its tile back.
      this .swapNode ( this .mCurrentNode ) ;
      this .appendSuccessors ( this .mCurrentNode ) ;
      // The goal is tested after expansion. If start equals finish, the result is empty because
      // the start node has no parent.
      if ( !this .checkForFinish ( this .mCurrentNode ) )
        continue ;
      this .formPath ( this .mCurrentNode ) ;
      this.mPathFinded = true ;
    }
    return this .mPathFinded ;
  }

  private  List<Node> mCloseList ;

  private  Node mCurrentNode ;

  private  List<Node> mOpenList ;

  private  List<Node> mPathList ;

  private  bool mPathFinded ;

  private  bool mIsForce ;

  private  Tile mStartTile ;

  private  Tile mFinishTile ;

  private  Tile mLastSearchTile ;

  private  void formPath ( Node selectedNode )
  {
    // Walks up the parent chain from the current node, which is the passed node here. The start
    // node, the only one without a parent, is left out.
    Node curNode = this.mCurrentNode ;
    while ( curNode != null )
    {
      if ( curNode .Parent != null )
        this.mPathList .Add ( curNode ) ;
      curNode = curNode .Parent ;
    }
  }

  private  void sortOpenList ()
  {
    // Sorts by ascending F; List.Sort is not stable, so equal-F nodes may come out in any order.
    this.mOpenList .Sort ( (first, second) => {
      int firstF = first .F ;
      int secondF = second .F ;
      if ( firstF >= secondF )
      {
        return firstF > secondF ? 1 : 0 ;
      }
      return -1 ;
    }
      ) ;
  }

  private  void appendSuccessors ( Node selectedNode )
  {
    Tile tile = selectedNode .SelectedTile ;
    uint locationX = tile .locationX ;
    uint locationY = tile .locationY ;
    // Neighbours are checked left, down, right, up. The checks prevent unsigned underflow at 0 and
    // keep coordinates at most 99.
    if ( locationX > 0 )
    {
      Tile selectedTile = TileMap .getSingleton () .getTileAt ( locationX - 1 , locationY ) ;
      this .checkTile ( selectedTile , selectedNode ) ;
    }
    if ( locationY > 0 )
    {
      Tile selectedTile = TileMap .getSingleton () .getTileAt ( locationX , locationY - 1 ) ;
      this .checkTile ( selectedTile , selectedNode ) ;
    }
    if ( locationX < 99L )
    {
      Tile selectedTile = TileMap .getSingleton () .getTileAt ( locationX + 1 , locationY ) ;
      this .checkTile ( selectedTile , selectedNode ) ;
    }
    if ( locationY < 99L )
    {
      Tile selectedTile = TileMap .getSingleton () .getTileAt ( locationX , locationY + 1 ) ;
      this .checkTile ( selectedTile , selectedNode ) ;
    }
  }

  private  void checkTile ( Tile selectedTile ,  Node parentNode )
  {
    if ( !this .mIsForce )
    {
      // Normal mode skips missing, impassable and totem-locked tiles, as well as tiles the parent
      // tile can't access.
      if ( !selectedTile || selectedTile .impassable || selectedTile .totemLocked )
        return ;
      if ( !parentNode .SelectedTile .isAccessibleTile ( selectedTile ) )
      {
        return ;
      }
      // Tiles already closed are never revisited.
      if ( this .checkNodeForTile ( selectedTile ) )
        return ;
      this .updateOpenList ( this .createNodeForTile ( parentNode , selectedTile ) ) ;
      return ;
    }
    if ( !selectedTile || selectedTile .impassable || this .checkNodeForTile ( selectedTile ) )
      return ;
    this .updateOpenList ( this .createNodeForTile ( parentNode , selectedTile ) ) ;
  }

  private  void updateOpenList ( Node node )
  {
    Node openTile = this .mOpenList .Find ( (match) => {
      if ( match .SelectedTile == node .SelectedTile )
      {
        return true ;
      }
      return false ;
    }
      ) ;
    if ( openTile == null )
    {
      this.mOpenList .Add ( node ) ;
      return ;
    }
    // An open node keeps its values unless the new route reaches it in fewer steps; e.g. an open G
    // of 5 against a new G of 3 copies the new parent, G and F.
    if ( openTile .G <= node .G )
      return ;
    openTile .copyParameters ( node ) ;
  }

  private  bool checkNodeForTile ( Tile selectedTile )
  {
    bool checkFlag = false ;
    for ( int i = 0 ;
    i < this .mCloseList .Count ; ++ i ) {
      Node workNode = this .mCloseList [ i ] ;
      if ( workNode .SelectedTile == selectedTile )
      {
        checkFlag = true ;
        break ;
      }
    }
    return checkFlag ;
  }

  private  void swapNode ( Node selectedNode )
  {
    this.mOpenList .Remove ( selectedNode ) ;
    this.mCloseList .Add ( selectedNode ) ;
  }

  private  bool checkForFinish ( Node selectedNode )
  {
    Tile tile = selectedNode .SelectedTile ;
    return tile .locationX == this .mFinishTile .locationX && tile .locationY == this .mFinishTile .locationY ;
  }

  private  Node createNodeForTile ( Node parentNode ,  Tile selectedTile )
  {
    Node createdNode = new Node() ;
    createdNode .SelectedTile = selectedTile ;
    createdNode .Parent = parentNode ;
    if ( parentNode != null )
    {
      createdNode .G = parentNode .G + 1 ;
    }
    else
    {
      createdNode .G = 1 ;
    }
    // H is TileUtil's distance to the goal cast to int, and F adds it to the step count G.
    createdNode .H = (int) TileUtil .distanceBetween ( selectedTile , this .mFinishTile ) ;
    createdNode .F = createdNode .G + createdNode .H ;
    return createdNode ;
  }

  private  void cleanVariables ()
  {
    this.mStartTile = null ;
    this.mFinishTile = null ;
    this.mCloseList .Clear () ;
    this.mOpenList .Clear () ;
    this.mPathList .Clear () ;
  }

  public virtual  void Main ()
  {
  }

}
