using System;using Boo.Lang.Runtime;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Search node for the tile pathfinder: G counts steps from the start, H is the estimated distance
/// to the finish tile, and F = G + H orders the open list.
/// </summary>
[System.Serializable]
public class Node
{
  public int F ;
  public int G ;
  public int H ;
  public  Node Parent ;
  public Tile SelectedTile ;

  /// <summary>
  /// Re-parents the node and sets G one step past the new parent; F is not recomputed here.
  /// </summary>
  public virtual  void updateParent ( Node newParent )
  {
    this.Parent = newParent ;
    this.G = (int) (newParent .G + 1) ;
  }

  /// <summary>
  /// Copies every field, tile included, so the receiving node takes over the other node's place in
  /// the path tree.
  /// </summary>
  public virtual  void copyParameters ( Node fromNode )
  {
    this.F = (int) fromNode .F ;
    this.G = (int) fromNode .G ;
    this.H = (int) fromNode .H ;
    this.Parent = (Node) fromNode .Parent ;
    this.SelectedTile = (Tile) fromNode .SelectedTile ;
  }
}
/// <summary>
/// A*-style search over the tile grid with unit step cost. Lists are reused between searches, so
/// every search clears them first.
/// </summary>
[Serializable]
public class SearchPathComponent : MonoBehaviour
{
  public SearchPathComponent ()
  {
    this.mCloseList = (List<Node>) new List<Node>() ;
    this.mOpenList = (List<Node>) new List<Node>() ;
    this.mPathList = (List<Node>) new List<Node>() ;
    return;
  }

  /// <summary>
  /// Empty body: the callback is never invoked.
  /// </summary>
  public virtual  void StartSearchAsync ( Tile from ,  Tile to ,  bool force ,  Action<Node> callback )
  {
  }

  /// <summary>
  /// Force mode skips the accessibility and totem-lock checks; impassable tiles are still refused.
  /// </summary>
  public virtual  List<Node> StartForceSearch ( Tile startTile ,  Tile finishTile )
  {
    this.mIsForce = (bool) true ;
    return (List<Node>) this .StartSearch ( (Tile) startTile , (Tile) finishTile , (bool) true ) ;
  }

  public virtual  List<Node> StartSearch ( Tile startTile ,  Tile finishTile )
  {
    return (List<Node>) this .StartSearch ( (Tile) startTile , (Tile) finishTile , (bool) false ) ;
  }

  /// <summary>
  /// Returns the internal path list itself, so the next search clears the list a caller is still
  /// holding. The list runs from the finish back toward the start and leaves out the start tile; it
  /// is empty when no path exists.
  /// </summary>
  public virtual  List<Node> StartSearch ( Tile startTile ,  Tile finishTile ,  bool isForce )
  {
    SearchPathComponent searchPathComponent = this;
    this.mIsForce = (bool) isForce ;
    // Clearing must come before the tiles are assigned, because cleanVariables nulls the start and
    // finish tiles.
    searchPathComponent .cleanVariables () ;
    this.mStartTile = (Tile) startTile ;
    this.mFinishTile = (Tile) finishTile ;
    this.mLastSearchTile = (Tile) this .mFinishTile ;
    this.mPathFinded = (bool) false ;
    searchPathComponent .doSearching () ;
    return (List<Node>) this .mPathList ;
  }

  /// <summary>
  /// Runs until the finish node is expanded or the open list empties; an empty open list means the
  /// finish is unreachable.
  /// </summary>
  private  bool doSearching ()
  {
    SearchPathComponent searchPathComponent = this;
    this.mCurrentNode = (Node) searchPathComponent .createNodeForTile ( null , this .mStartTile ) ;
    this.mOpenList .Add ( (Node) this .mCurrentNode ) ;
    while ( !(bool) this .mPathFinded )
    {
      if ( this .mOpenList .Count == 0 )
        break ;
      searchPathComponent .sortOpenList () ;
      this.mCurrentNode = (Node) this .mOpenList [ 0 ] ;
      // The node moves to the closed list before its successors are checked, so it cannot be
      // re-added as its own neighbour.
      searchPathComponent .swapNode ( (Node) this .mCurrentNode ) ;
      searchPathComponent .appendSuccessors ( (Node) this .mCurrentNode ) ;
      // The finish test runs after expansion, so the finish tile's neighbours are added to the
      // open list as well.
      if ( !searchPathComponent .checkForFinish ( (Node) this .mCurrentNode ) )
        continue ;
      searchPathComponent .formPath ( (Node) this .mCurrentNode ) ;
      this.mPathFinded = (bool) true ;
    }
    return (bool) this .mPathFinded ;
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

  /// <summary>
  /// Walks parent links from the current node, which is the finish node at this point. The root
  /// node has no parent, so it is not added. Example: start→A→B gives [B, A].
  /// </summary>
  private  void formPath ( Node selectedNode )
  {
    Node curNode = this.mCurrentNode ;
    while ( curNode != null )
    {
      if ( curNode .Parent != null )
        this.mPathList .Add ( (Node) curNode ) ;
      curNode = (Node) curNode .Parent ;
    }
  }

  /// <summary>
  /// Ascending by F, with ties in no guaranteed order because List.Sort is unstable.
  /// </summary>
  private  void sortOpenList ()
  {
    this.mOpenList .Sort ( (first, second) => {
      int t = (int) first .F ;
      int u = (int) second .F ;
      if ( t >= u )
      {
        return (int) (t > u ? 1 : 0) ;
      }
      return -1 ;
    }
      ) ;
  }

  /// <summary>
  /// Checks the four orthogonal neighbours. The upper bound of 99 keeps coordinates within 0..99,
  /// and the &gt; 0 checks stop uint underflow at the lower edge.
  /// </summary>
  private  void appendSuccessors ( Node selectedNode )
  {
    SearchPathComponent searchPathComponent = this;
    Tile tile = (Tile) selectedNode .SelectedTile ;
    uint locationX = (uint) tile .locationX ;
    uint locationY = (uint) tile .locationY ;
    if ( locationX > 0 )
    {
      Tile selectedTile = (Tile) TileMap .getSingleton () .getTileAt ( (uint) (locationX - 1 ) , (uint) locationY ) ;
      searchPathComponent .checkTile ( (Tile) selectedTile , (Node) selectedNode ) ;
    }
    if ( locationY > 0 )
    {
      Tile selectedTile = (Tile) TileMap .getSingleton () .getTileAt ( (uint) locationX , (uint) (locationY - 1 ) ) ;
      searchPathComponent .checkTile ( (Tile) selectedTile , (Node) selectedNode ) ;
    }
    if ( locationX < 99L )
    {
      Tile selectedTile = (Tile) TileMap .getSingleton () .getTileAt ( (uint) (locationX + 1 ) , (uint) locationY ) ;
      searchPathComponent .checkTile ( (Tile) selectedTile , (Node) selectedNode ) ;
    }
    if ( locationY < 99L )
    {
      Tile selectedTile = (Tile) TileMap .getSingleton () .getTileAt ( (uint) locationX , (uint) (locationY + 1 ) ) ;
      searchPathComponent .checkTile ( (Tile) selectedTile , (Node) selectedNode ) ;
    }
  }

  /// <summary>
  /// Normal mode refuses missing, impassable or totem-locked tiles, tiles not reachable from the
  /// parent tile, and closed tiles.
  /// </summary>
  private  void checkTile ( Tile selectedTile ,  Node parentNode )
  {
    SearchPathComponent searchPathComponent = this;
    if ( !this .mIsForce )
    {
      if ( !((UnityEngine.Object) selectedTile) || (bool) selectedTile .impassable || (bool) selectedTile .totemLocked )
        return ;
      if ( !((Tile) parentNode .SelectedTile) .isAccessibleTile ( (Tile) selectedTile ) )
      {
        return ;
      }
      if ( (bool) searchPathComponent .checkNodeForTile ( (Tile) selectedTile ) )
        return ;
      searchPathComponent .updateOpenList ( (Node) searchPathComponent .createNodeForTile ( (Node) parentNode , (Tile) selectedTile ) ) ;
      return ;
    }
    if ( !((UnityEngine.Object) selectedTile) || (bool) selectedTile .impassable || (bool) searchPathComponent .checkNodeForTile ( (Tile) selectedTile ) )
      return ;
    searchPathComponent .updateOpenList ( (Node) searchPathComponent .createNodeForTile ( (Node) parentNode , (Tile) selectedTile ) ) ;
  }

  /// <summary>
  /// If the tile is already open and the new route is shorter (lower G), the open node takes the
  /// new node's values. On an equal or longer route the open node is kept.
  /// </summary>
  private  void updateOpenList ( Node node )
  {
    Node openTile = (Node) this .mOpenList .Find ( (match) => {
      if ( (UnityEngine.Object) match .SelectedTile == (UnityEngine.Object) ((Node) node) .SelectedTile )
      {
        return (bool) true ;
      }
      return (bool) false ;
    }
      ) ;
    if ( openTile == null )
    {
      this.mOpenList .Add ( (Node) node ) ;
      return ;
    }
    if ( openTile .G <= node .G )
      return ;
    openTile .copyParameters ( (Node) node ) ;
  }

  /// <summary>
  /// Linear scan of the closed list, so each check is O(closed count).
  /// </summary>
  private  bool checkNodeForTile ( Tile selectedTile )
  {
    bool checkFlag = (bool) false ;
    for ( int i = 0 ;
    i < this .mCloseList .Count ; ++ i ) {
      Node workNode = (Node) (this .mCloseList [ i ] as Node) ;
      if ( (UnityEngine.Object) workNode .SelectedTile == (UnityEngine.Object) selectedTile )
      {
        checkFlag = (bool) true ;
        break ;
      }
    }
    return (bool) checkFlag ;
  }

  private  void swapNode ( Node selectedNode )
  {
    this.mOpenList .Remove ( (Node) selectedNode ) ;
    this.mCloseList .Add ( (Node) selectedNode ) ;
  }

  private  bool checkForFinish ( Node selectedNode )
  {
    Tile tile = (Tile) selectedNode .SelectedTile ;
    return (bool) (tile .locationX == ((Tile) this .mFinishTile) .locationX && tile .locationY == ((Tile) this .mFinishTile) .locationY) ;
  }

  /// <summary>
  /// The root node starts at G = 1, so G equals the node's depth plus one. Example: the start's
  /// neighbour has G = 2, and H = 3 gives F = 5.
  /// </summary>
  private  Node createNodeForTile ( Node parentNode ,  Tile selectedTile )
  {
    Node createdNode = new Node() ;
    createdNode .SelectedTile = (Tile) selectedTile ;
    createdNode .Parent = (Node) parentNode ;
    if ( parentNode != null )
    {
      createdNode .G = (int) (parentNode .G + 1) ;
    }
    else
    {
      createdNode .G = (int) 1 ;
    }
    createdNode .H = (int) (int) TileUtil .distanceBetween ( (Tile) selectedTile , (Tile) this .mFinishTile ) ;
    createdNode .F = (int) (createdNode .G + createdNode .H) ;
    return (Node) createdNode ;
  }

  private  void cleanVariables ()
  {
    this.mStartTile = (Tile) null ;
    this.mFinishTile = (Tile) null ;
    this.mCloseList .Clear () ;
    this.mOpenList .Clear () ;
    this.mPathList .Clear () ;
  }

  public virtual  void Main ()
  {
  }

}
