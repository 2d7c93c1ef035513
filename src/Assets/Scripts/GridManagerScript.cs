/*
 * Builds the play grid as either a square of cells or a hexagon of 61 cells, and tracks occupancy
 * in clearanceGrid, where -1 marks a slot with no cell, 0 an empty cell and any other value a
 * filled one. After a shape lands, IsGridClearable starts a coroutine that first finds every full
 * line, then clears all of them in parallel coroutines that share a countdown. Once that countdown
 * returns to -1, it awards score, spawns a digit and asks ShapeManagerScript for the next step.
 * Lines are rows and columns on the square grid, and rows plus the diagonal lists in
 * hexRowColumnGrid on the hexagon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GridManagerScript : MonoBehaviour {
	private static GridManagerScript gridInstance;

	public static GridManagerScript Instance{
		get{
			return gridInstance;
		}
	}

    public GameObject cellPrefabe, hexCellPrefabe;
    public Vector3 gridPosition;
    /// <summary>
    /// Both arrays use the same [row, column] indices: grid holds the cell objects, and fittingGrid
    /// holds the objects at those indices that clearing sends DestroyEffect to.
    /// </summary>
    public GameObject[,] grid,fittingGrid;
    public List<List<int>> clearanceGrid; 
    /// <summary>
    /// For each hex row, the row-col names of the cells that exist there, in column order.
    /// </summary>
    public List<List<string>> hexaClearanceGrid;
    public Color heighLightColor;

    private Vector3 celSize=Vector3.zero;
    private float cellsSpacing=0.01f;
    /// <summary>
    /// Placement cursor for the next cell; resetX and resetY hold the row start the cursor returns
    /// to.
    /// </summary>
    private float startX,startY;
    private float resetX, resetY, tempResetX;
    private int gridWidth,gridHeight;

    private bool isHexGrid;
    private bool isLight;

    public int GridHeight
    {
        get
        {
            return gridHeight;
        }
    }
    public int GridWidth
    {
        get
        {
            return gridWidth;
        }
    }
    public bool IsHexGrid
    {
        get { return isHexGrid; }
        set { isHexGrid = value; }
    }
    public bool IsLight
    {
        get { return isLight; }
        set { isLight = value; }
    }

    /// <summary>
    /// Set only by ResetGrid, so the row sweeps it starts stay silent and add no score; each clear
    /// check and each grid load sets it back to false.
    /// </summary>
    private bool isResetGrid;

    /// <summary>
    /// Score for the current placement: seeded with the NoOfChilds count, grown by each cell
    /// cleared, then doubled.
    /// </summary>
    private int toolTipScoreCounter;

    // Use this for initialization
    void Awake()
    {
        gridInstance = this;
    }

    void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.Space))
            PrintHexaGrid();

	}

    void ResetClearanceGrid()
    {
        for (int rowIndex = 0; rowIndex < gridHeight; rowIndex++)
            for (int colIndex = 0; colIndex < gridWidth; colIndex++)
                clearanceGrid[rowIndex][colIndex] = -1;
    }

    void CreateGrid(int row,int column)
    {
        gridPosition.x = 0;
        gridPosition.y = 1.8f;
        cellsSpacing = 0.04f;
        celSize = cellPrefabe.GetComponent<SpriteRenderer>().bounds.size;
        // The offsets of 4.5 cells and gaps centre the ten columns on gridPosition.x, and rows
        // grow upward from startY.
        startX = gridPosition.x - (celSize.x * 4.5f) - ((cellsSpacing * 4.5f));
        startY = gridPosition.y - (celSize.y * 4.5f) - ((cellsSpacing * 4f));
        resetX = startX;
        resetY = startY;
        gridWidth = row;
        gridHeight = column;
        // For the square grid both sizes are 10. The first index is the row, placed bottom to top,
        // and the second is the column, placed left to right; every slot holds a cell, so
        // clearanceGrid starts as all 0.
        grid = new GameObject[row, column];
        fittingGrid = new GameObject[row, column];
        clearanceGrid = new List<List<int>>();
        clearanceGrid.Clear();
        for (int rowIndex = 0; rowIndex < row; rowIndex++)
        {
            List<int> list = new List<int>();
            for (int cellIndex = 0; cellIndex < column; cellIndex++)
            {
                GameObject cellObject = Instantiate(cellPrefabe, new Vector3(startX, startY, 0), Quaternion.identity);
                cellObject.transform.SetParent(this.gameObject.transform);
                cellObject.name = rowIndex + "-" + cellIndex;
                startX += (celSize.x + cellsSpacing);
                grid[rowIndex, cellIndex] = cellObject;
                list.Add(0);
            }
            clearanceGrid.Add(list);
            startX = resetX;
            startY += celSize.y + cellsSpacing;
        }
        SceneManagerScript.Instance.ChangeTheme(SceneManagerScript.Instance.CurrentSquareThemeIndex);
    }

    void CreateHexGrid(int row, int column)
    {
        gridPosition.x = -2.76f;
        gridPosition.y = 3.5f;
        celSize = hexCellPrefabe.GetComponent<SpriteRenderer>().bounds.size;
        startX = gridPosition.x - (celSize.x * 5f);
        startY = gridPosition.y - (celSize.y * 5f);
        resetX = startX;
        tempResetX = resetX;
        resetY = startY;
        cellsSpacing = 0.07f;
        // Called with (10, 10), this gives 9 rows of 10 slots. Because length is decremented
        // before use, the first length slots of each row stay empty, giving rows of 5, 6, 7, 8, 9,
        // 8, 7, 6 and 5 cells, 61 in all.
        gridWidth = column;
        gridHeight = row - 1;
        grid = new GameObject[gridHeight, gridWidth];
        fittingGrid = new GameObject[gridHeight, gridWidth];
        clearanceGrid = new List<List<int>>();
        clearanceGrid.Clear();
        hexaClearanceGrid = new List<List<string>>();

        bool breakNow = false;
        int length = 6;

        // Horizental Counter
        int gridIndex = 0;

        // Vertical Counter
        int gridIndexY = 0;

        for (int rowIndex = 0; rowIndex < gridHeight; rowIndex++)
        {

            if (!breakNow)
                length--;
            else
                length++;

            // At the widest row, where length reaches 1, the shrinking flips to growing and the
            // row start is rebased for the lower half.
            if (!breakNow && length == 1)
            {
                breakNow = true;
                resetX = tempResetX + (celSize.x * 2) + (cellsSpacing) + 0.01f;
            }

            List<int> list = new List<int>();
            List<string> hexaList = new List<string>();
            for (int colIndex = 0; colIndex < gridWidth; colIndex++)
            {
                // Empty leading slots get -1 and no object, but they still advance startX so that
                // cells keep their column positions.
                if (colIndex >= length)
                {
                    GameObject cellObject = Instantiate(hexCellPrefabe, new Vector3(startX, startY, 0), Quaternion.identity);
                    cellObject.transform.SetParent(this.gameObject.transform);

                    cellObject.name = rowIndex + "-" + colIndex;
                    grid[rowIndex, colIndex] = cellObject;
                    list.Add(0);
                    hexaList.Add(rowIndex + "-" + colIndex);
                    // Stores the row-col name on the cell through its SetHexaIndex receiver.
                    cellObject.SendMessage("SetHexaIndex", rowIndex + "-" + colIndex);
                    gridIndexY++;
                }
                else
                    list.Add(-1);
                startX += (celSize.x + cellsSpacing);
            }
            clearanceGrid.Add(list);
            hexaClearanceGrid.Add(hexaList);
            // Rows start half a cell further right above the middle and further left below it,
            // which staggers them; the y step is also less than a full cell height.
            if (breakNow)
                resetX -= celSize.x / 2 + 0.02f;
            else
                resetX += celSize.x / 2 + 0.02f;

            startX = resetX;
            startY += (celSize.y - (cellsSpacing * 3.7f));

            gridIndexY = 0;
            gridIndex++;
        }

        PrepareHexaClaranceArray();

        SceneManagerScript.Instance.ChangeTheme(SceneManagerScript.Instance.CurrentHexThemeIndex);
    }

    /// <summary>
    /// Returns the first row not already in rowClearList whose existing cells are all nonzero, or
    /// -1 if there is none. Slots of -1 are skipped, and a row with no cells at all never counts.
    /// Because the caller adds each result to rowClearList before asking again, repeated calls
    /// yield every full row once.
    /// </summary>
    int GetClearedRow()
    {
        int index = 0;
        int rowIndex = -1;
        int emptyCellCount = 0;
        for (int i = 0; i < gridHeight; i++)
        {
            if (rowClearList.Contains(i))
                continue;

             index = 0;
            bool isRowFree = true;
             emptyCellCount = 0;
            for (int colIndex = 0; colIndex < gridWidth; colIndex++,index++)
            {
                if (clearanceGrid[i][colIndex] == -1)
                {
                    emptyCellCount++;
                    if (emptyCellCount == gridWidth)
                        isRowFree = false;
                    continue;
                }
                if (clearanceGrid[i][colIndex] == 0)
                {

                    isRowFree = false;
                    break;
                }
               
            }
            if (isRowFree)
            {
                rowIndex = i;
                break;
            }
        }

        return rowIndex;
    }
    /// <summary>
    /// Column counterpart of GetClearedRow, used only on the square grid.
    /// </summary>
    int GetClearedColumn()
    {
        int index = 0;
        int colIndex = -1;
        int emptyCellCount = 0;
        for (int i = 0; i < gridWidth; i++)
        {
            if (columnClearList.Contains(i))
                continue;

            index = 0;
            bool isColumnFree = true;
             emptyCellCount = 0;
            for (int rowIndex = 0; rowIndex < gridHeight; rowIndex++, index++)
            {
                if (clearanceGrid[rowIndex][i] == -1)
                {
                    emptyCellCount++;
                    if (emptyCellCount == gridHeight)
                        isColumnFree = false;
                    continue;
                }
                if (clearanceGrid[rowIndex][i] == 0)
                {

                    isColumnFree = false;
                    break;
                }
            }
            if (isColumnFree)
            {
                colIndex = i;
                break;
            }
        }

        return colIndex;
    }

    /// <summary>
    /// Returns the index of the first hexRowColumnGrid line not yet in columnClearList that has no
    /// cell at 0, or -1 if there is none. In hex mode, columnClearList therefore holds line
    /// indices, not grid columns.
    /// </summary>
    int GetHexaClearedColumn()
    {
        int colIndex = -1;
        int tempI=0, tempJ=0;
        string hexIndex = string.Empty;
        for (int i = 0; i < hexRowColumnGrid.Count; i++)
        {
            if (columnClearList.Contains(i))
                continue;

            bool isColumnFree = true;
            for (int rowIndex = 0; rowIndex < hexRowColumnGrid[i].Count; rowIndex++)
            {
                hexIndex = hexRowColumnGrid[i][rowIndex];
                string[] cell = hexIndex.Split(new char[] { '-' });
                tempI = int.Parse(cell[0]);
                tempJ = int.Parse(cell[1]);
                if (clearanceGrid[tempI][tempJ] == 0)
                {

                    isColumnFree = false;
                    break;
                }
            }
            if (isColumnFree)
            {
                colIndex = i;
                break;
            }
        }

        return colIndex;
    }

    void PrepareHexaClaranceArray()
    {
        hexRowColumnGrid.Clear();
        for (int i = 5; i < gridWidth; i++)
        {
            List<string> list = new List<string>();
            int yValue = i;
            for (int j = 0; j < i; j++)
            {
                 list.Add( j + "-"  + yValue);
                 if(j<4)
                yValue -= 1;
            }
            hexRowColumnGrid.Add(list);
        }

        int tempValue = 6;

        for (int k = 1; k <= gridHeight/2; k++)
        {
            List<string> list = new List<string>();
            int xValue = k;
            int yValue = 9;
            for (int i = 9; i > k; i--)
            {
                list.Add(xValue + "-" + yValue);
                if (i > tempValue)
                    yValue = yValue - 1;
                xValue++;
            }
            hexRowColumnGrid.Add(list);
            tempValue += 1;
        }
        int jCounter = 5;
        for (int i = 9; i >= 5; i--)
        {
            List<string> list = new List<string>();
            int yValue = i;
            for (int j = 0; j < jCounter; j++)
            {
                list.Add(j + "-" + yValue);
                if (j >= 4)
                    yValue++;
            }
             hexRowColumnGrid.Add(list);
            jCounter += 1;
        }
         int rowIndex = 0;
         int colIndex = 0;
        for (int k = 8; k > gridHeight / 2; k--)
        {
            rowIndex = 8;
            colIndex = k;
            List<string> list = new List<string>();
           
            for (int i = 0; i < k; i++)
            {

                list.Add(rowIndex + "-" + colIndex);
                if(i<4)
                colIndex--;
                rowIndex--;
            }
            list.Reverse();
            hexRowColumnGrid.Add(list);
        }

    }

    public void LoadSquareGrid()
    {
        isHexGrid = false; 
        isResetGrid = false;
        // DestroyGrid must run before CreateGrid, because it walks the old sizes and arrays that
        // CreateGrid replaces.
        DestroyGrid();
        CreateGrid(10, 10);
        ScoreManagerScript.Instance.ResetScoreStatistics();
    }

    public void LoadHexGrid()
    {
        isHexGrid = true;
        isResetGrid = false;
        DestroyGrid();
        CreateHexGrid(10, 10);
        ScoreManagerScript.Instance.ResetScoreStatistics();

    } 

    public List<List<string>> hexRowColumnGrid = new List<List<string>>();
    List<int> rowClearList = new List<int>();
    List<int> columnClearList = new List<int>();

    /// <summary>
    /// Counts live line-clear coroutines offset by one: it starts at -1, rises once per line found
    /// and falls once per finished coroutine, so it is back at -1 when all are done.
    /// </summary>
    int noOfRowCleareCoroutine = -1;
    public void IsGridClearable(int NoOfChilds,Vector3 shapePlacedPosition)
    {
        StartCoroutine(IsGridClearableCoroutine( NoOfChilds, shapePlacedPosition));
    }

    void PrintHexaGrid()
    {
        print(hexRowColumnGrid.Count);
        for (int i = 0; i < hexRowColumnGrid.Count; i++)
        {
            for (int j = 0; j < hexRowColumnGrid[i].Count; j++)
            {
                string hexIndex = Instance.hexRowColumnGrid[i][j];
                string[] cell = hexIndex.Split(new char[] { '-' });
                int xIndex = int.Parse(cell[0]);
                int yIndex = int.Parse(cell[1]);
                print("Index"+i+","+j+" "+"Grid:" + hexRowColumnGrid[i][j] + ":" + clearanceGrid[xIndex][yIndex]);

            }
        }
    
    }

    IEnumerator IsGridClearableCoroutine(int NoOfChilds,Vector3 digitSpawnPosition)
    {
        // Emptying both lists restarts the once-per-line bookkeeping of the Get methods.
        rowClearList.Clear();
        columnClearList.Clear();

        noOfRowCleareCoroutine=-1;
        isResetGrid = false;
        toolTipScoreCounter = NoOfChilds;

        int index = -1;
        // Both scans finish before anything is cleared, so a cell on both a full row and a full
        // column counts for each; one frame is yielded per line found.
        index = GetClearedRow();
        while (index != -1)
        {
            noOfRowCleareCoroutine++;
            rowClearList.Add(index);
            yield return 0;
            index = GetClearedRow();
        }
        if (!isHexGrid)
        {
            index = GetClearedColumn();
             while (index != -1)
            {
                noOfRowCleareCoroutine++;
                columnClearList.Add(index);
           
                yield return 0;
                index = GetClearedColumn();
            }
        }
        else
        {
            index=GetHexaClearedColumn();
            while (index != -1)
            {
                noOfRowCleareCoroutine++;
                columnClearList.Add(index);

                yield return 0;
                index=GetHexaClearedColumn();
            }
        
        }
        ClearGrid(rowClearList, columnClearList);

       
        // With no full lines the counter is already -1, and this wait ends at once.
        while (noOfRowCleareCoroutine != -1)
        {
            yield return 0;
        }

        // For example, NoOfChilds of 4 plus one full 10-cell square row gives (4 + 10) * 2 = 28.
        if (isHexGrid)
            toolTipScoreCounter *= 2;
        else
            toolTipScoreCounter *= 2;

        DigitSpawnerScript.Instance.SpawnNumber(toolTipScoreCounter, digitSpawnPosition);
        ScoreManagerScript.Instance.Score += toolTipScoreCounter;
        if (isHexGrid)
            ShapeManagerScript.Instance.GetNewShape();
        else if (ShapeManagerScript.Instance.GetFreeShapeLength() == 3)
            ShapeManagerScript.Instance.GetNewShape();
        else
            ShapeManagerScript.Instance.HasMove();
        
    }

    void ClearGrid(List<int> rowClearList, List<int> columnClearList)
    {

        // effectIndex 1, chosen when more than one line clears, selects the multi-line sound and
        // is passed on to DestroyEffect.
        int effectIndex = 0;
        if (rowClearList.Count + columnClearList.Count > 1)
            effectIndex = 1;

        for (int i = 0; i < rowClearList.Count; i++)
        {
            StartCoroutine(ClearRowCoroutine( rowClearList[i],effectIndex));
        }

        for (int i = 0; i < columnClearList.Count; i++)
        {
            if (isHexGrid)
                StartCoroutine(ClearHexaColumnCoroutine( columnClearList[i], effectIndex));
            else
            StartCoroutine(ClearColumnCoroutine(columnClearList[i],effectIndex));
        
        }
    }
    

    /// <summary>
    /// Sweeps one row, zeroing each existing cell and signalling its fittingGrid object 0.03
    /// seconds apart, so a 10-cell row takes about 0.3 seconds. In reset mode it plays no sound and
    /// adds no score, but it always decrements the shared counter.
    /// </summary>
    IEnumerator ClearRowCoroutine(int rowIndex,int effectIndex=0)
    {
        if(!isResetGrid)
        {
            if(effectIndex==0)
                AudioManager.Instance.PlayAudioClip(ConstanceAndTags.AUDIO_LINE_CLEARE,1);
            else
                AudioManager.Instance.PlayAudioClip(ConstanceAndTags.AUDIO_MULTIPLE_ROW_CLEAR, 1);
        }
        int score = 0;
        for (int i = 0; i < gridWidth; i++)
        {
            if (clearanceGrid[rowIndex][i] == -1)
                continue;
            score++;
                clearanceGrid[rowIndex][i] = 0;
                if (fittingGrid[rowIndex,i] != null)
                fittingGrid[rowIndex,i].gameObject.SendMessage("DestroyEffect",effectIndex);
                yield return new WaitForSeconds(0.03f);
        }
        
           
                 if(!isResetGrid)
                 toolTipScoreCounter += score;
                noOfRowCleareCoroutine--;
    }
    /// <summary>
    /// Column version of ClearRowCoroutine; unlike the row version, its sound and score do not
    /// depend on isResetGrid.
    /// </summary>
    IEnumerator ClearColumnCoroutine(int colIndex,int effectIndex=0)
    {
        if (effectIndex == 0)
            AudioManager.Instance.PlayAudioClip(ConstanceAndTags.AUDIO_LINE_CLEARE, 1);
        else
            AudioManager.Instance.PlayAudioClip(ConstanceAndTags.AUDIO_MULTIPLE_ROW_CLEAR, 1);
        int score = 0;
        for (int i = 0; i < gridHeight; i++)
        {
            if (clearanceGrid[i][colIndex] == -1)
                continue;
            score++;
            clearanceGrid[i][colIndex] = 0;
            if (fittingGrid[i, colIndex] != null)
            fittingGrid[i,colIndex].gameObject.SendMessage("DestroyEffect",effectIndex);
            yield return new WaitForSeconds(0.03f);
        }
        
            
                toolTipScoreCounter += score;
                noOfRowCleareCoroutine--;
            
    }

    IEnumerator ClearHexaColumnCoroutine( int columnIndex,int effectIndex=0)
    {
        if (effectIndex == 0)
            AudioManager.Instance.PlayAudioClip(ConstanceAndTags.AUDIO_LINE_CLEARE, 1);
        else
            AudioManager.Instance.PlayAudioClip(ConstanceAndTags.AUDIO_MULTIPLE_ROW_CLEAR, 1);

        int newRow,newCol;
        string hexIndex =string.Empty;
        int score = 0;
        // Every listed name is a real cell, so each one counts one point without a -1 check.
        for (int i = 0; i < hexRowColumnGrid[columnIndex].Count; i++)
        {
            score++;
             hexIndex = hexRowColumnGrid[columnIndex][i];
            string[] cell = hexIndex.Split(new char[] { '-' });
            newRow = int.Parse(cell[0]);
            newCol = int.Parse(cell[1]);
            clearanceGrid[newRow][newCol] = 0;
            if (fittingGrid[newRow, newCol] != null)
                fittingGrid[newRow, newCol].gameObject.SendMessage("DestroyEffect", effectIndex);
            yield return new WaitForSeconds(0.03f);
        }


        toolTipScoreCounter += score;
        noOfRowCleareCoroutine--;

    }

    /// <summary>
    /// Resets the shape manager, then destroys the current cell and fittingGrid objects; before any
    /// grid exists both sizes are 0, so the loops do nothing.
    /// </summary>
    public void DestroyGrid()
    {
        ShapeManagerScript.Instance.ResetShapeManager();

      for(int i=0;i<GridManagerScript.Instance.GridHeight;i++)
        for (int j = 0; j < Instance.GridWidth; j++)
        {
            if (Instance.grid[i, j] != null)
                Destroy(Instance.grid[i, j]);
              
        }

      for (int i = 0; i < GridManagerScript.Instance.GridHeight; i++)
          for (int j = 0; j < Instance.GridWidth; j++)
          {
              if (Instance.fittingGrid[i, j] != null)
                  Destroy(Instance.fittingGrid[i, j]);

          }
    }

    /// <summary>
    /// Sweeps every row in reset mode, setting every real cell to 0 and signalling fittingGrid
    /// objects without sound or score; -1 slots stay as they are.
    /// </summary>
    public void ResetGrid(bool isResetScore=true)
    {
        isResetGrid = true;
        for (int rowIndex = 0; rowIndex < gridHeight; rowIndex++)
        {

            StartCoroutine(ClearRowCoroutine(rowIndex));
        
        }

        if (isResetScore)
            ScoreManagerScript.Instance.ResetScoreStatistics();
    }
}
