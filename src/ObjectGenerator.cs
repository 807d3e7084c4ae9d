/*
 * Builds the level ahead of the snake in chunks of 12 grid rows by 5 columns, taking every piece
 * from ObjectPools. While the snake is alive, Update checks whether this generator has fallen
 * below the snake's final-position marker plus the snake's height. When it has, Update pulls a new
 * StyleBoxFull 12 rows higher, clears arrPoint and runs GeneratorAll. GeneratorAll places boxes,
 * then jambs, then food, then other items, and each later pass skips cells the earlier ones marked
 * in arrPoint. The generator then moves onto the new chunk. BackMapDefault and
 * GeneratorMapBlackHole move the snake and the generator for a special layout, or back to the
 * normal one.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectGenerator : Singleton<ObjectGenerator>
{
    /// <summary>
    /// Offset from the style box to this generator, measured once in Start. transform.position -
    /// deltaY is used everywhere as the origin of the current chunk.
    /// </summary>
    private Vector3 deltaY;
    /// <summary>
    /// Height of one grid row, copied from styleBoxFull. All vertical placement is in multiples of
    /// it.
    /// </summary>
    [HideInInspector] public float y_OffsetBox;

    /// <summary>
    /// Width of one column. Column c (0..4) sits at (c - 2) * x_OffsetBox, so column 2 is centred
    /// on the chunk origin.
    /// </summary>
    private float x_OffsetBox;

    [SerializeField] private StyleBoxFull styleBoxFull;
    private StyleBoxFull theStyleBoxFull;

    [SerializeField] private Transform styleFullTranform;

    [HideInInspector] public int numberTailSnakeCurrent;
    /// <summary>
    /// Occupancy of the current chunk's 12x5 cells: -1 free, 0 closed to later passes, -2 food or
    /// item, and a positive value is a box's number. It is reset to -1 before each normal chunk and
    /// before the black-hole layout.
    /// </summary>
    public int[,] arrPoint = new int[12, 5];
    /// <summary>
    /// Set in Start to 4, 5 or 6, because Random.Range's int upper bound is exclusive.
    /// </summary>
    [HideInInspector] public int indextGeneratorBackHole;
    [HideInInspector] public int indextBackHole;
    /// <summary>
    /// While true, Update builds no new chunks.
    /// </summary>
    [HideInInspector] public bool checkBlackHole;

    [SerializeField] private GameObject[] backGrounds;
    /// <summary>
    /// Grows by 10 rows in BackMapDefault and by 37 rows in GeneratorMapBlackHole, matching how far
    /// each one moves the generator.
    /// </summary>
    [HideInInspector] public float numberSnakeBlackHoleDistance;

    [SerializeField] private GameObject itemBlock;
    /// <summary>
    /// Grid row (2, 4, ... 10) that holds the moving box in the current chunk, or -1. The jamb,
    /// food and item passes skip this row.
    /// </summary>
    private int indexRowBlockItem = -1;
    /// <summary>
    /// Set when some box row got three boxes. It keeps GeneratorItemJamb out of grid row 11.
    /// </summary>
    private bool isCheckJampMax;

    private void Start()
    {
        // Measured before anything moves, so the scene offset between the generator and the style
        // box becomes the fixed chunk offset.
        deltaY = transform.position - styleBoxFull.transform.position;
        x_OffsetBox = styleBoxFull.x_OffsetBox;
        y_OffsetBox = styleBoxFull.y_OffsetBox;
        for (int i = 0; i < 12; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                arrPoint[i, j] = -1;
            }
        }
        indextGeneratorBackHole = Random.Range(4, 7);
    }

    private void Update()
    {
        // Generation pauses whenever the snake is in any other state.
        if (Snake.Instance.stateSnake != StateSnake.Alive) return;
        if (transform.position.y < Snake.Instance.positionFinal.transform.position.y + Snake.Instance.sizeY && !checkBlackHole)
        {
            // Reset for each chunk; GeneratorItemBox may set it again.
            isCheckJampMax = false;
            numberTailSnakeCurrent = Snake.Instance.listGameObject.Count;

            // Pool 5 is the StyleBoxFull. It is placed 12 rows above the current origin, directly
            // on top of the previous chunk.
            theStyleBoxFull = ObjectPools.Instance.GetPooledObject(5, transform.position - deltaY + new Vector3(0, y_OffsetBox * 12,0),
                Quaternion.identity).GetComponent<StyleBoxFull>();
            theStyleBoxFull.Reset();
            // Cleared before GeneratorAll so that marks from the previous chunk do not block cells
            // in this one.
            for (int i = 0; i < 12; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    arrPoint[i, j] = -1;
                }
            }
            theStyleBoxFull.GeneratorBox_Style();
            theStyleBoxFull.transform.parent = null;

            // Offset 12 lifts every piece by 12 rows, because the generator has not moved yet and
            // still marks the old chunk's origin.
            GeneratorAll(12);
            // Re-anchors the generator on the new chunk, so the next Update test measures from
            // here.
            transform.position = theStyleBoxFull.transform.position + deltaY;
        }
    }

    /// <summary>
    /// Order matters. Boxes mark arrPoint first, jambs and food then use only cells that are still
    /// -1, and PutItemBoomb_Magnet collects whatever cells remain.
    /// </summary>
    private void GeneratorAll(int numberY_OffsetBox)
    {
        GeneratorItemBox(numberY_OffsetBox);
        GeneratorItemJamb(numberY_OffsetBox);
        PutItemFood(numberY_OffsetBox);
        PutItemBoomb_Magnet(numberY_OffsetBox);
    }

    /// <summary>
    /// Fills the even grid rows 2, 4, 6, 8 and 10 (row 2 * i for i = 1..5) and leaves the odd rows
    /// open. Each of these rows holds either the single moving box or 0 to 3 static boxes.
    /// </summary>
    private void GeneratorItemBox(int numberY_OffsetBox)
    {
        int rowBox = -1;
        int randomBox = Random.Range(0, 100);
        // 49 of the 100 outcomes give the chunk a moving row. For example, rowBox 3 puts it in
        // grid row 6.
        if (randomBox > 50)
        {
            rowBox = Random.Range(1, 6);
            indexRowBlockItem = rowBox * 2;
        }
        else indexRowBlockItem = -1;
        
        for (int i = 1; i < 6; i++)
        {
            if (rowBox >= 0 && i == rowBox)
            {
                // Pool 6 is a box. The moving one starts at column 0 and may travel 4 column
                // widths, which spans the whole row.
                BoxController boxController = ObjectPools.Instance.GetPooledObject(6, transform.position - deltaY +
                new Vector3(-2 * x_OffsetBox, (2 * i + 0.5f + numberY_OffsetBox) * y_OffsetBox, 0)
                    , Quaternion.identity).GetComponent<BoxController>();
                // About 70% of boxes get 1..length-1. The rest get Count / 2 + 1 up to length+19;
                // Count / 2 is integer division, so RoundToInt has nothing to round. With 10
                // segments the ranges are 1..9 or 6..29.
                int random = Random.Range(0, 100);
                if (random > 30)
                {
                    boxController.indextDefault = Random.Range(1, Snake.Instance.listGameObject.Count);
                    boxController.indext = boxController.indextDefault;
                }
                else
                {
                    boxController.indextDefault = Random.Range(Mathf.RoundToInt(Snake.Instance.listGameObject.Count / 2) + 1, Snake.Instance.listGameObject.Count + 20);
                    boxController.indext = boxController.indextDefault;
                }
                boxController.GetTheSprite();
                boxController.isMoving = true;
                boxController.maxDistance = 4 * x_OffsetBox;
                boxController.speed = 4;
                // Records the box number and closes the neighbouring cell to jambs.
                arrPoint[2 * i, 0] = (int)boxController.indext;
                NotGetItemJamp(2 * i, 0);
            }
            else
            {
                // Draws 0 to 3 boxes; drawing 3 sets isCheckJampMax for the whole chunk.
                int randomBoxNumber = Random.Range(0, 4);
                if (randomBoxNumber == 3) isCheckJampMax = true;
                if (randomBoxNumber != 0)
                {
                    // Each column is removed once used, so no two boxes share a cell.
                    List<int> columnList = new List<int> { 0, 1, 2, 3, 4 };

                    for (int j = 0; j < randomBoxNumber; j++)
                    {
                        int random = Random.Range(0, columnList.Count);
                        GameObject go = ObjectPools.Instance.GetPooledObject(6, transform.position - deltaY +
                        new Vector3((columnList[random] - 2) * x_OffsetBox, (2 * i + 0.5f + numberY_OffsetBox) * y_OffsetBox, 0)
                            , Quaternion.identity);
                        int randomText = Random.Range(0, 100);
                        if (randomText > 30)
                        {
                            go.GetComponent<BoxController>().indextDefault = Random.Range(1, Snake.Instance.listGameObject.Count);
                            go.GetComponent<BoxController>().indext = go.GetComponent<BoxController>().indextDefault;
                        }
                        else
                        {
                            go.GetComponent<BoxController>().indextDefault = Random.Range(Mathf.RoundToInt(Snake.Instance.listGameObject.Count / 2) + 1, Snake.Instance.listGameObject.Count + 20);
                            go.GetComponent<BoxController>().indext = go.GetComponent<BoxController>().indextDefault;
                        }
                        go.GetComponent<BoxController>().GetTheSprite();
                        arrPoint[2 * i, columnList[random]] = (int)go.GetComponent<BoxController>().indext;
                        NotGetItemJamp(2 * i, columnList[random]);
                        columnList.Remove(columnList[random]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places 0 to 2 jambs in each grid row from 1 to n - 1. n is 12 (rows 1..11) only when no row
    /// had three boxes and a roll of 51..99 comes up; otherwise n is 11.
    /// </summary>
    private void GeneratorItemJamb(int numberY_OffsetBox)
    {
        int n;
        if (!isCheckJampMax && Random.Range(0, 100) > 50) n = 12;
        else n = 11;
        for (int i = 1; i < n; i++)
        {
            if (i == indexRowBlockItem) continue;
            int randomBox = Random.Range(0, 3);
            if (randomBox != 0)
            {
                // A jamb for column c sits at (c - 2.5) widths, on the boundary between columns
                // c-1 and c. Only the four inner boundaries are ever used.
                List<int> columnList = new List<int> { 1, 2, 3, 4};

                for (int j = 0; j < randomBox; j++)
                {
                    int random = Random.Range(0, columnList.Count);
                    // A jamb is placed only if cell c is still -1. An attempt that lands on a
                    // taken cell is used up and the column is not removed, so a row can get fewer
                    // jambs than it rolled.
                    if (arrPoint[i, columnList[random]] == -1)
                    {
                        ObjectPools.Instance.GetPooledObject(7, transform.position - deltaY +
                        new Vector3((columnList[random] - 2 - 0.5f) * x_OffsetBox, (i + 0.5f + numberY_OffsetBox) * y_OffsetBox, 0), Quaternion.identity);
                        columnList.Remove(columnList[random]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The shown callers pass the even rows 2..10, right after placing a box.
    /// </summary>
    private void NotGetItemJamp(int i, int j)
    {
        // A box in column j closes cell j+1, and with it the boundary on the box's right, by
        // writing 0 if that cell is free. The box's own filled cell already closes its left
        // boundary. A box in column 4 needs nothing more.
        if (arrPoint[i, j] != -1)
        {
            if (j == 4) return;
            if (arrPoint[i, j + 1] == -1) arrPoint[i, j + 1] = 0;
        }
        if (i == 1)
        {
            if (j == 1 || arrPoint[i, j - 1] != -1)
            {
                if (theStyleBoxFull.transform.GetChild(j - 1).GetComponent<BoxController>().indext + arrPoint[i + 1, j - 1] > Snake.Instance.listGameObject.Count)
                {
                    arrPoint[i, j] = 0;
                }
            }
            if (j == 4 || arrPoint[i, j] != -1)
            {
                if (theStyleBoxFull.transform.GetChild(j).GetComponent<BoxController>().indext + arrPoint[i + 1, j] > Snake.Instance.listGameObject.Count)
                {
                    arrPoint[i, j] = 0;
                }
            }
        }
        if (i == 1)
        {
            if (j == 1 || (j > 1 && arrPoint[i, j - 1] == 0) || (j < 4 && arrPoint[i, j + 1] == 0) || j == 4)
            {
                if (theStyleBoxFull.transform.GetChild(j - 1).GetComponent<BoxController>().indext + arrPoint[i + 1, j - 1] > Snake.Instance.listGameObject.Count)
                {
                    arrPoint[i, j] = 0;
                }
            }
        }
    }

    /// <summary>
    /// Puts at most one food in each row, since Random.Range(0, 2) gives only 0 or 1. About half of
    /// rows 1..10 get one, only if the chosen cell is -1, and the pass stops once five foods are
    /// placed.
    /// </summary>
    private void PutItemFood(int numberY_OffsetBox)
    {
        int putMoney = 0;
        for (int i = 1; i < 11; i++)
        {
            if (i == indexRowBlockItem) continue;
            int random = Random.Range(0, 2);
            if (random != 0)
            {
                List<int> list = new List<int> { 0, 1, 2, 3, 4 };

                for (int j = 0; j < random; j++)
                {
                    int random1 = Random.Range(0, list.Count);
                    if (arrPoint[i, list[random1]] == -1)
                    {
                        // Food value 1..4.
                        int r = Random.Range(1, 5);
                        Food food = ObjectPools.Instance.GetPooledObject(0, transform.position - deltaY +
                        new Vector3((list[random1] - 2) * x_OffsetBox, (i + 0.5f + numberY_OffsetBox) * y_OffsetBox, 0), Quaternion.identity).GetComponent<Food>();
                        food.index = r;
                        food.GetText();
                        // Marked -2 so PutItemBoomb_Magnet does not reuse the cell.
                        arrPoint[i, list[random1]] = -2;
                        list.Remove(list[random1]);
                        putMoney++;
                    }
                }
            }
            // Checked after each row, so the cap can end the pass partway through the chunk.
            if (putMoney >= 5) return;
        }
    }

    /// <summary>
    /// Collects every free cell in rows 1..11 outside the moving-box row, encoding each as row * 5
    /// + column. Row 3, column 2 becomes 17, which PutItem decodes as 17 / 5 = 3 and 17 % 5 = 2.
    /// </summary>
    private void PutItemBoomb_Magnet(int numberY_OffsetBox)
    {
        List<int> listOnPut = new List<int>();
        for (int i = 1; i <= 11; i++)
        {
            if (i == indexRowBlockItem) continue;
            for (int j = 0; j < 5; j++)
            {
                if (arrPoint[i, j] == -1)
                {
                    listOnPut.Add(i * 5 + j);
                }
            }
        }
        // Pool 10 always gets 2 to 6 pieces. Pools 11, 12, 19 and 20 each need a 15% roll and then
        // get 0 or 1, about 7.5% each per chunk. They all draw from one list, so no two pieces
        // share a cell.
        PutItem(10, 2, 6, ref listOnPut, numberY_OffsetBox);
        PutItem(11, 0, 1, ref listOnPut, numberY_OffsetBox);
        PutItem(12, 0, 1, ref listOnPut, numberY_OffsetBox);
        PutItem(19, 0, 1, ref listOnPut, numberY_OffsetBox);
        PutItem(20, 0, 1, ref listOnPut, numberY_OffsetBox);
        listOnPut.Clear();
    }

    private void PutItem(int index, int numberMin, int numberMax, ref List<int> listOnPut, int numberY_OffsetBox)
    {
        // Only pool 10 skips this roll; for the others, results 15..99 end the call.
        if (index != 10)
        {
            int r1 = Random.Range(0, 100);
            if (r1 >= 15) return;
        }
        // The upper bound is inclusive here because of the + 1.
        int randomNumber = Random.Range(numberMin, numberMax + 1);
        if (randomNumber == 0) return;
        int i = 0;
        // Stops early once no free cell is left.
        while (i < randomNumber && listOnPut.Count > 0)
        {
            int r = Random.Range(0, listOnPut.Count);
            int n = listOnPut[r];
            int row = n / 5;
            int column = n % 5;
            ObjectPools.Instance.GetPooledObject(index, transform.position - deltaY +
                    new Vector3((column - 2) * x_OffsetBox, (row + 0.5f + numberY_OffsetBox) * y_OffsetBox, 0), Quaternion.identity);
            i++;
            // Marking the grid as well keeps arrPoint in step with the shrinking list.
            arrPoint[row, column] = -2;
            listOnPut.RemoveAt(r);
        }
    }

    /// <summary>
    /// Shows the backgrounds and drops a pool 21 piece 10 rows above the chunk origin, with a
    /// trigger collider. It then puts the snake on that piece and the generator one snake height
    /// plus 10 rows above its old height, and builds one chunk at offset 0 from there.
    /// </summary>
    public void BackMapDefault()
    {
        foreach (GameObject go in backGrounds)
        {
            go.SetActive(true);
        }

        GameObject blackHoleFade = ObjectPools.Instance.GetPooledObject(21, transform.position - deltaY + new Vector3(0, y_OffsetBox * 10), Quaternion.identity);
        blackHoleFade.GetComponent<BoxCollider2D>().isTrigger = true;

        // The net move is 10 rows plus sizeY, because the - deltaY used for the piece and the +
        // deltaY.y here cancel out.
        transform.position = new Vector3(transform.position.x, blackHoleFade.transform.position.y + deltaY.y + Snake.Instance.sizeY, transform.position.z);
        Snake.Instance.transform.position = new Vector3(blackHoleFade.transform.position.x, blackHoleFade.transform.position.y, Snake.Instance.transform.position.z);
        Snake.Instance.Play("Hoden");

        GeneratorAll(0);
        // Counts the 10 rows of that move, leaving out sizeY.
        numberSnakeBlackHoleDistance += 10 * y_OffsetBox;
    }

    /// <summary>
    /// Hides the backgrounds and puts the snake on a pool 21 piece 15 rows above the chunk origin.
    /// Above that it lays a 21-row pattern of pool 10 pieces, then six rows of boxes worth 100
    /// each. One cell in the first box row holds another pool 21 piece instead of a box.
    /// </summary>
    public void GeneratorMapBlackHole()
    {
        for (int i = 0; i < 12; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                arrPoint[i, j] = -1;
            }
        }

        foreach (GameObject go in backGrounds)
        {
            go.SetActive(false);
        }

        GameObject blackHoleFade = ObjectPools.Instance.GetPooledObject(21, transform.position - deltaY + new Vector3(0, y_OffsetBox * 15), Quaternion.identity);
        blackHoleFade.GetComponent<BoxCollider2D>().isTrigger = true;

        Snake.Instance.transform.position = new Vector3(blackHoleFade.transform.position.x, blackHoleFade.transform.position.y, Snake.Instance.transform.position.z);
        Snake.Instance.Play("Hoden");

        // 22 rows above the piece, which leaves room for the 21-row pattern that
        // GetTypeArrangement lays below this point.
        transform.position = new Vector3(transform.position.x, blackHoleFade.transform.position.y + y_OffsetBox * (21 + 1) + deltaY.y, transform.position.z);

        int random = Random.Range(1, 4);
        GetTypeArrangement(random);

        numberTailSnakeCurrent = Snake.Instance.listGameObject.Count;

        // Box rows start at the new chunk origin. In row 0, column r gets the pool 21 piece in
        // place of a box.
        for (int i = 0; i < 6; i++)
        {
            int r = Random.Range(0, 5);
            for (int j = 0; j < 5; j++)
            {
                if (i == 0 && j == r)
                {
                    ObjectPools.Instance.GetPooledObject(21, transform.position - deltaY +
                        new Vector3((j - 2) * x_OffsetBox, 0.5f * y_OffsetBox), Quaternion.identity);
                }
                else
                {
                    BoxController boxController = ObjectPools.Instance.GetPooledObject(6, transform.position - deltaY +
                        new Vector3((j - 2) * x_OffsetBox, (i + 0.5f) * y_OffsetBox), Quaternion.identity).GetComponent<BoxController>();
                    boxController.indextDefault = 100;
                    boxController.indext = boxController.indextDefault;
                    boxController.GetTheSprite();
                }
            }
        }
        // 15 + 22 = 37 rows, exactly how far the generator moved, because deltaY cancels out.
        numberSnakeBlackHoleDistance += 37 * y_OffsetBox;
    }

    /// <summary>
    /// Places pool 10 pieces in 21 rows measured from the generator itself, without deltaY. Row i
    /// sits at (i + 0.5 - 21) rows, so row 21 is half a row above the generator.
    /// </summary>
    private void GetTypeArrangement(int n)
    {
        switch (n)
        {
            // Checkerboard of cells where row + column is even. Row 1 gets columns 1 and 3, row 2
            // gets columns 0, 2 and 4, 52 pieces in all.
            case 1:
                for (int i = 1; i <= 21; i++)
                {
                    for (int j = 0; j < 5; j++)
                    {
                        if ((i + j) % 2 == 0)
                        {
                            ObjectPools.Instance.GetPooledObject(10, transform.position +
                        new Vector3((j - 2) * x_OffsetBox, (i + 0.5f - 21) * y_OffsetBox, 0), Quaternion.identity);
                        }
                    }
                }
                break;
            // Only the middle three columns, skipping rows 3, 6, ... 21. That is 14 rows of 3, or
            // 42 pieces.
            case 2:
                for (int i = 1; i <= 21; i++)
                {
                    for (int j = 1; j < 4; j++)
                    {
                        if (i % 3 != 0)
                        {
                            ObjectPools.Instance.GetPooledObject(10, transform.position +
                        new Vector3((j - 2) * x_OffsetBox, (i + 0.5f - 21) * y_OffsetBox, 0), Quaternion.identity);
                        }
                    }
                }
                break;
            // One piece per row in a zigzag. Rows 1-5 step across columns 0 to 4. Rows 6-13 use
            // column |4 - (i - 5)|, so row 6 gives 3, row 9 gives 0 and row 13 gives 4. Rows 14-21
            // repeat the sweep, so row 17 gives 0 and row 21 gives 4.
            case 3:
                for (int i = 1; i <= 21; i++)
                {
                    if (i <= 5)
                        ObjectPools.Instance.GetPooledObject(10, transform.position +
                        new Vector3(((i - 1) - 2) * x_OffsetBox, (i + 0.5f - 21) * y_OffsetBox, 0), Quaternion.identity);
                    else if (i > 5 && i <= 13)
                        ObjectPools.Instance.GetPooledObject(10, transform.position +
                        new Vector3((Mathf.Abs(4 - (i - 5)) - 2) * x_OffsetBox, (i + 0.5f - 21) * y_OffsetBox, 0), Quaternion.identity);
                    else if (i > 13 && i <= 21)
                        ObjectPools.Instance.GetPooledObject(10, transform.position +
                        new Vector3((Mathf.Abs(4 - (i - 13)) - 2) * x_OffsetBox, (i + 0.5f - 21) * y_OffsetBox, 0), Quaternion.identity);
                }
                break;
        }
    }
}
