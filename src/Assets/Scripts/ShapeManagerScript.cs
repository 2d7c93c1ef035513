/*
 * Keeps the three shapes on offer, one per entry of shapeSlots, and decides whether play can go
 * on. GetNewShape fills each empty slot with a random prefab from the square or hex set, whichever
 * matches the grid's IsHexGrid, and then calls HasMove. HasMove asks IsFitable of each shape still
 * on offer; if none fits, a coroutine shows the no-more-moves panel for 1.5 seconds and then the
 * game-over panel. GetFitableShape and ReAnimateShapes both clear the slots first: the first puts
 * one fitting shape in the middle slot, and the second deals three once the board is empty.
 */
using UnityEngine;
using System.Collections;

public class ShapeManagerScript : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so Instance is null until this component has woken, and a later Awake replaces
    /// it.
    /// </summary>
    private static ShapeManagerScript shapeManagerInstance;

    public static ShapeManagerScript Instance
    {
        get { return shapeManagerInstance; }
    }

    public Transform[] shapeSlots;
    public GameObject[] squareShapes, hexShapes;
    // the shapes on offer, one a slot; a placed shape is destroyed and its slot is free again
    public GameObject[] shapes = new GameObject[3];

    /// <summary>
    /// Read on every use, so switching between the hex and square grid changes which set the next
    /// deal draws from.
    /// </summary>
    private GameObject[] ShapePrefabs
    {
        get { return GridManagerScript.Instance.IsHexGrid ? hexShapes : squareShapes; }
    }

    void Awake()
    {
        shapeManagerInstance = this;
    }

    public void GetNewShape()
    {
        for (int i = 0; i < shapes.Length; i++)
        {
            if (shapes[i] == null)
                shapes[i] = Instantiate(ShapePrefabs[Random.Range(0, ShapePrefabs.Length)], shapeSlots[i].position, Quaternion.identity);
        }
        HasMove();
    }

    public int GetFreeShapeLength()
    {
        int freeShapeLength = 0;
        foreach (GameObject shape in shapes)
        {
            if (shape == null)
                freeShapeLength++;
        }
        return freeShapeLength;
    }

    public void HasMove()
    {
        foreach (GameObject shape in shapes)
        {
            // One fitting shape is enough to return early; the game ends only when every shape on
            // offer fails.
            if (shape != null && IsFitable(shape))
                return;
        }
        StartCoroutine(NoMoreMovesCoroutine());
    }

    IEnumerator NoMoreMovesCoroutine()
    {
        AudioManager.Instance.PlayAudioClip(ConstanceAndTags.AUDIO_NO_MORE_MOVES, 1);
        UIManagerScript.Instance.IsEnableNoMoreMovesPanel = true;
        yield return new WaitForSeconds(1.5f);
        UIManagerScript.Instance.IsEnableNoMoreMovesPanel = false;
        AudioManager.Instance.PlayAudioClip(ConstanceAndTags.AUDIO_GAME_OVER, 1);
        UIManagerScript.Instance.IsEnableGameOverPanel = true;
    }

    public void GetFitableShape()
    {
        ResetShapeManager();
        // The search wraps around the prefabs from a random start. With 5 prefabs and start 3 it
        // tries 3, 4, 0, 1 and 2, and if none of them fits, slot 1 stays empty.
        int start = Random.Range(0, ShapePrefabs.Length);
        for (int i = 0; i < ShapePrefabs.Length; i++)
        {
            GameObject shapePrefab = ShapePrefabs[(start + i) % ShapePrefabs.Length];
            if (IsFitable(shapePrefab))
            {
                shapes[1] = Instantiate(shapePrefab, shapeSlots[1].position, Quaternion.identity);
                return;
            }
        }
    }

    public void ReAnimateShapes()
    {
        ResetShapeManager();
        StartCoroutine(ReAnimateShapesCoroutine());
    }

    IEnumerator ReAnimateShapesCoroutine()
    {
        // ResetGrid empties the board cell by cell: the new shapes come once it is empty
        while (GridManagerScript.Instance.clearanceGrid.Exists(row => row.Contains(1)))
            yield return 0;
        GetNewShape();
    }

    public void ResetShapeManager()
    {
        // Also cancels a pending game-over or deal coroutine, so it cannot fire after the reset.
        StopAllCoroutines();
        for (int i = 0; i < shapes.Length; i++)
        {
            if (shapes[i] != null)
                Destroy(shapes[i]);
        }
    }

    bool IsFitable(GameObject shape)
    {
        ShapeScript shapeScript = shape.GetComponent<ShapeScript>();
        foreach (GameObject cell in GridManagerScript.Instance.grid)
        {
            // A non-null result from GetFittingCells means the shape can go with its anchor on
            // that cell. Cells that are null are skipped.
            if (cell != null && shapeScript.GetFittingCells(cell.transform.position) != null)
                return true;
        }
        return false;
    }
}
