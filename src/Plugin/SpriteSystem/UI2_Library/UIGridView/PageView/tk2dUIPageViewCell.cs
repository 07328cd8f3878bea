/*
 * Declares a click callback that takes a grid view cell and returns a Vector2.
 */
using UnityEngine;

public delegate Vector2 tk2dUIPageViewCellClickDelegate( tk2dUIGridViewCell cell );
