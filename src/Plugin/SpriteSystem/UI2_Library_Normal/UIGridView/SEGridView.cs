/*
 * Declares the callback types used with tk2dUIGridView. Five of them are event notifications that
 * pass the grid view and the affected cell. The other two are queried with a grid view and a row
 * and column, and return either a Vector2 or the cell object for that position.
 */
using UnityEngine;

public delegate void tk2dUIGridViewCellClickdDelegate( tk2dUIGridView gridView, tk2dUIGridViewCell cell );
public delegate void tk2dUIGridViewCellLongPressDelegate( tk2dUIGridView gridView, tk2dUIGridViewCell cell );
public delegate void tk2dUIGridViewCellMovedDelegate( tk2dUIGridView gridView, tk2dUIGridViewCell cell );
public delegate void tk2dUIGridViewCellTouchBeginDelegate( tk2dUIGridView gridView, tk2dUIGridViewCell cell );
public delegate void tk2dUIGridViewCellTouchEndDelegate( tk2dUIGridView gridView, tk2dUIGridViewCell cell );
/// <summary>
/// Called with a row and a column; the returned Vector2 is the value for that position.
/// </summary>
public delegate Vector2 tk2dUIGridViewCellSizeDelegate( tk2dUIGridView gridView, int row, int col );
/// <summary>
/// Returns the cell object to use at the given row and column.
/// </summary>
public delegate tk2dUIGridViewCell tk2dUIGridViewCellDelegate( tk2dUIGridView gridView, int row, int col );
