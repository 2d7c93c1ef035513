/*
 * Lets the player drag a shape of boxes from its slot onto the board, lighting the cells it would
 * cover while it moves. On release, when every box lands on a free cell, the boxes move onto those
 * cells, join the grid and are marked in clearanceGrid and fittingGrid. The shape is then
 * destroyed and the grid checks for cleared lines. Otherwise the shape goes back to where the
 * press found it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShapeScript : MonoBehaviour {
    private Vector3 slotPosition;
    private Vector3 pointerOffset;
    private List<GameObject> highLightedCells = new List<GameObject>();

    void OnMouseDown()
    {
        slotPosition = transform.position;
        // The offset between shape and pointer is kept for the whole drag, so the shape moves with
        // the pointer instead of jumping to put its origin under it.
        pointerOffset = transform.position - PointerPosition();
    }

    void OnMouseDrag()
    {
        transform.position = PointerPosition() + pointerOffset;
        HighLightCells(GetFittingCells(GetComponentsInChildren<BoxScript>()[0].transform.position));
    }

    void OnMouseUp()
    {
        HighLightCells(null);
        BoxScript[] boxes = GetComponentsInChildren<BoxScript>();
        int[][] cells = GetFittingCells(boxes[0].transform.position);
        if (cells == null)
        {
            transform.position = slotPosition;
            return;
        }
        GridManagerScript gridManager = GridManagerScript.Instance;
        // cells[i] belongs to boxes[i], because both arrays come from GetComponentsInChildren on
        // the same unchanged children in the same order.
        for (int i = 0; i < boxes.Length; i++)
        {
            boxes[i].transform.position = gridManager.grid[cells[i][0], cells[i][1]].transform.position;
            boxes[i].transform.SetParent(gridManager.transform);
            gridManager.clearanceGrid[cells[i][0]][cells[i][1]] = 1;
            gridManager.fittingGrid[cells[i][0], cells[i][1]] = boxes[i].gameObject;
        }
        AudioManager.Instance.PlayAudioClip(ConstanceAndTags.AUDIO_OBJECT_PLACE, 1);
        Destroy(gameObject);
        // This is called last, after clearanceGrid holds the new boxes, so just-filled rows count;
        // it gets the number of boxes placed.
        gridManager.IsGridClearable(boxes.Length, transform.position);
    }

    Vector3 PointerPosition()
    {
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    void HighLightCells(int[][] cells)
    {
        foreach (GameObject cell in highLightedCells)
            cell.SendMessage("SetHighLight", false);
        highLightedCells.Clear();
        for (int i = 0; cells != null && i < cells.Length; i++)
        {
            highLightedCells.Add(GridManagerScript.Instance.grid[cells[i][0], cells[i][1]]);
            highLightedCells[i].SendMessage("SetHighLight", true);
        }
    }

    // the cell (row, column) under each box when the first box stands at firstBoxPosition, or null when the shape does not fit there
    public int[][] GetFittingCells(Vector3 firstBoxPosition)
    {
        BoxScript[] boxes = GetComponentsInChildren<BoxScript>();
        int[][] cells = new int[boxes.Length][];
        for (int i = 0; i < boxes.Length; i++)
        {
            // Each box keeps its offset from the first box: a box 0.64 to the right of the first
            // is looked up 0.64 to the right of firstBoxPosition.
            cells[i] = GetFreeCell(firstBoxPosition + boxes[i].transform.position - boxes[0].transform.position);
            if (cells[i] == null)
                return null;
        }
        return cells;
    }

    // the cell nearest to position within half a cell of its centre, when it is free (clearanceGrid 0)
    int[] GetFreeCell(Vector3 position)
    {
        GridManagerScript gridManager = GridManagerScript.Instance;
        int[] nearestCell = null;
        float nearestDistance = float.MaxValue;
        for (int row = 0; row < gridManager.GridHeight; row++)
            for (int column = 0; column < gridManager.GridWidth; column++)
            {
                GameObject cell = gridManager.grid[row, column];
                if (cell == null)
                    continue;
                Vector3 size = cell.GetComponent<SpriteRenderer>().bounds.size;
                Vector3 distance = position - cell.transform.position;
                float squaredDistance = distance.x * distance.x + distance.y * distance.y;
                // A point counts only inside the cell's box, half the sprite size each way. For a
                // cell 0.6 wide, 0.25 off centre in x is inside and 0.35 is not. Where bounds
                // overlap, the nearest centre wins.
                if (Mathf.Abs(distance.x) < size.x / 2 && Mathf.Abs(distance.y) < size.y / 2 && squaredDistance < nearestDistance)
                {
                    nearestDistance = squaredDistance;
                    // A nearer filled cell replaces an earlier free match with null, so the result
                    // is null when the nearest covering cell is filled.
                    nearestCell = gridManager.clearanceGrid[row][column] == 0 ? new int[] { row, column } : null;
                }
            }
        return nearestCell;
    }
}
