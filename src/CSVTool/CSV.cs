/*
 * Builds a queryable table from CSV text. Parse wraps every [column, row] slot of the CSVReader
 * grid in a Cell and indexes it three ways: by coordinate in Grid, by column index in Rows and by
 * row index in Lines. Queries find cells by value, walk downward ("rows") or rightward ("lines")
 * from a cell, and cross a header cell's column with another cell's row to find their
 * intersection. Cells are addressed either by Vector2(column, row) or by spreadsheet addresses
 * such as "B3". Parse must run before any query, since the dictionaries are only created there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

namespace CSVTool
{
    public class CSV : MonoBehaviour
    {
        /// <summary>
        /// One grid slot: its text, its zero-based (column, row) coordinate and typed views of the
        /// text.
        /// </summary>
        [Serializable]
        public class Cell
        {
            public string Value;
            public Vector2 coordinate = Vector2.zero;
            public string Adress = "A1";

            public Cell()
            {
                coordinate = Vector2.zero;
                Value = string.Empty;
            }

            /// <summary>
            /// Converts the column to letters in base 26 with no zero digit and appends the
            /// one-based row; for coordinate (27, 0): 27 % 26 = 1 gives 'B', then 27 / 26 - 1 = 0
            /// gives 'A', so "AB1". The result is also stored in Adress.
            /// </summary>
            public string adress
            {
                get
                {
                    string a = string.Empty;
                    for (int col = (int)coordinate.x; col >= 0; col = col / 26 - 1)
                        a = Convert.ToChar(65 + col % 26) + a;
                    string n = (coordinate.y + 1).ToString();
                    Adress = a + n;
                    return (a + n);
                }
            }

            /// <summary>
            /// Returns 0 when Value is not an integer, because TryParse sets the out value to 0 on
            /// failure; the float and double views below behave the same way.
            /// </summary>
            public int AsInt
            {
                get
                {
                    int res = 0;
                    if (int.TryParse(Value, out res))
                        return res;
                    else
                        return res;
                }
                set
                {
                    Value = value.ToString();
                }
            }

            public float AsFloat
            {
                get
                {
                    float res = 0;
                    if (float.TryParse(Value, out res))
                        return res;
                    else
                        return res;
                }
                set
                {
                    Value = value.ToString();
                }
            }

            public double AsDouble
            {
                get
                {
                    double res = 0;
                    if (double.TryParse(Value, out res))
                        return res;
                    else
                        return res;
                }
                set
                {
                    Value = value.ToString();
                }
            }

            /// <summary>
            /// True only for text that bool.TryParse reads as true or for the integer 1; "0", "2",
            /// "-1" and non-numeric text all give false.
            /// </summary>
            public bool AsBool
            {
                get
                {
                    bool res = false;
                    int index = -1;

                    if (bool.TryParse(Value, out res))
                        return res;
                    else if (int.TryParse(Value, out index) && index >= 0)
                        res = index == 1;

                    return res;
                }
                set
                {
                    Value = value.ToString();
                }
            }

            /// <summary>
            /// Enum.Parse matches names case-sensitively and throws when Value names no member of
            /// T.
            /// </summary>
            public T GetAsEnum<T>()
            {
                T res = (T)Enum.Parse(typeof(T), Value);
                return res;
            }

            public override string ToString()
            {
                return string.Format("[{0}]={1} {2}", coordinate, this.adress, string.IsNullOrEmpty(Value) ? "Null" : Value);
            }
        }

        public TextAsset csv;
        /// <summary>
        /// Filled by Parse; Rows is keyed by column index and Lines by row index.
        /// </summary>
        public Dictionary<Vector2, Cell> Grid;
        public Dictionary<int, List<Cell>> Rows;
        public Dictionary<int, List<Cell>> Lines;

        string[,] grid;

        [ContextMenu("Start")]

        public Cell FindFirst(string Value)
        {
            Cell result = null;

            // Returns the first match in the dictionary's enumeration order, or null when no cell
            // has that value.
            foreach (Cell cell in Grid.Values)
            {
                if (cell.Value == Value)
                {
                    result = cell;
                    break;
                }
            }
            return result;
        }

        public List<Cell> FindAll(string Value)
        {
            List<Cell> result = new List<Cell>();

            foreach (Cell cell in Grid.Values)
            {
                if (cell.Value == Value)
                {
                    result.Add(cell);
                }
            }
            // Callers test for null, not for an empty list.
            if (result.Count == 0)
                return null;
            return result;
        }
        #region Rows

        /// <summary>
        /// For each cell whose value equals NameOfRow, collects the cells below it in its column;
        /// null when no cell matches.
        /// </summary>
        public List<List<Cell>> GetRowsByName(string NameOfRow, bool FindToEnd = true)
        {
            List<List<Cell>> result = new List<List<Cell>>();
            List<Cell> t = FindAll(NameOfRow);
            if (t == null)
                return null;
            foreach (Cell cell in t)
            {
                result.Add(GetRowByCell(cell, FindToEnd));
            }
            return result;
        }

        /// <summary>
        /// The start cell itself is not included. With FindToEnd false the walk stops before the
        /// first null or empty value; otherwise it runs until the next coordinate has no cell,
        /// which is the bottom of the grid.
        /// </summary>
        public List<Cell> GetRowByCell(Cell StartCell, bool FindToEnd = true)
        {
            List<Cell> result = new List<Cell>();
            Cell temp = GetDownCell(StartCell);
            while (temp != null)
            {
                if (!FindToEnd && string.IsNullOrEmpty(temp.Value))
                {
                    break;
                }
                else
                {
                    result.Add(temp);
                    temp = GetDownCell(temp);
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the coordinate indexer, which scans every cell, so a full walk costs one grid scan
        /// per step.
        /// </summary>
        private Cell GetDownCell(Cell cell)
        {
            Cell res = null;
            Vector2 coord = cell.coordinate;
            coord.y++;
            res = this[coord];

            return res;
        }

        #endregion

        #region Lines

        /// <summary>
        /// Same as GetRowsByName, but each result is the cells to the right of a match in its row.
        /// </summary>
        public List<List<Cell>> GetLinesByName(string NameOfLine, bool FindToEnd = true)
        {
            List<List<Cell>> result = new List<List<Cell>>();
            List<Cell> t = FindAll(NameOfLine);
            if (t == null)
                return null;
            foreach (Cell cell in t)
            {
                result.Add(GetLineByCell(cell, FindToEnd));
            }
            return result;
        }

        /// <summary>
        /// Same stopping rules as GetRowByCell, walking right along the row.
        /// </summary>
        public List<Cell> GetLineByCell(Cell StartCell, bool FindToEnd = true)
        {
            List<Cell> result = new List<Cell>();
            Cell temp = GetCellRight(StartCell);
            while (temp != null)
            {
                if (!FindToEnd && string.IsNullOrEmpty(temp.Value))
                {
                    break;
                }
                else
                {
                    result.Add(temp);
                    temp = GetCellRight(temp);
                }
            }
            return result;
        }

        public Cell GetCellRight(Cell cell)
        {
            Cell res = null;
            Vector2 coord = cell.coordinate;
            coord.x++;
            res = this[coord];

            return res;
        }

        #endregion

        /// <summary>
        /// Converts a spreadsheet address such as "B3" to (1, 2) and looks it up.
        /// </summary>
        public Cell this[string Adress]
        {
            get
            {
                return this[AdressToCordinate(Adress)];
            }
        }

        public Cell this[Vector2 coorinate]
        {
            get
            {
                Cell res = null;
                // Linear search by coordinate; returns null for coordinates outside the parsed
                // grid.
                foreach (Cell cell in Grid.Values)
                {
                    if (cell.coordinate.Equals(coorinate))
                    {
                        res = cell;
                        break;
                    }
                }
                return res;
            }
            set
            {

            }
        }

        /// <summary>
        /// Finds the first cell holding each text and returns the cell in the first cell's column
        /// on the second cell's row; for example headers at (2, 0) and (0, 4) give the cell at (2,
        /// 4). Null when either text is missing.
        /// </summary>
        public Cell Intersection(string CellRowName, string CelLLineName)
        {
            Cell result = null;

            Cell A = FindFirst(CellRowName);
            Cell B = FindFirst(CelLLineName);

            if (A != null && B != null)
            {
                result = Intersection(A, B);
            }

            return result;
        }

        public Cell Intersection(Cell CellInRow, Cell CellInLine)
        {
            Cell result = null;

            List<Cell> A = GetRowByCell(CellInRow, true);

            if (A == null)
                return null;

            foreach (Cell cell in A)
            {
                // Only cells below CellInRow are searched, so when CellInLine is on the same row
                // or above, the result is null.
                if (cell.coordinate.y == CellInLine.coordinate.y)
                {
                    result = cell;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Logs the cells below CellInRow, then returns the first of them whose column equals
        /// CellInLine's column.
        /// </summary>
        public Cell IntersectionWhithRow(Cell CellInRow, Cell CellInLine)
        {
            Cell result = null;

            List<Cell> A = GetRowByCell(CellInRow, true);
            Debug.Log(A);
            foreach (Cell cell in A)
            {
                Debug.Log(cell.Value);
            }

            if (A == null)
                return null;

            foreach (Cell cell in A)
            {
                if (cell.coordinate.x == CellInLine.coordinate.x)
                {
                    result = cell;
                    break;
                }
            }

            return result;
        }

        public List<Cell> Intersections(string CellRowName, string CelLLineName)
        {
            List<Cell> result = null;

            List<Cell> A = FindAll(CellRowName);
            List<Cell> B = FindAll(CelLLineName);

            // A unique row text is crossed with every cell holding the line text, or a unique line
            // text with every cell holding the row text; when both texts occur more than once an
            // error is logged. The result is null in that case and whenever either text is
            // missing.
            if (A != null && A.Count == 1 && B != null)
            {
                result = Intersection(A[0], B);
            }
            else if (B != null && B.Count == 1 && A != null)
            {
                result = Intersection(A, B[0]);
            }
            else if (A != null && B != null)
                Debug.LogError("Dublication Data, Please ...");

            return result;
        }

        public List<Cell> Intersection(List<Cell> Row, Cell CellInLine)
        {
            List<Cell> result = new List<Cell>();

            foreach (Cell cell in Row)
            {
                // Column headers on the line cell's row or below it are skipped, because nothing
                // below them can lie on that row.
                if (cell.coordinate.y < CellInLine.coordinate.y)
                {
                    result.Add(Intersection(cell, CellInLine));
                }
            }

            return result;
        }

        public List<Cell> Intersection(Cell CellInRow, List<Cell> Line)
        {
            List<Cell> result = new List<Cell>();

            foreach (Cell cell in Line)
            {
                // Only line cells below CellInRow can meet its column.
                if (cell.coordinate.y > CellInRow.coordinate.y)
                {
                    result.Add(Intersection(CellInRow, cell));
                }
            }

            return result;
        }

        /// <summary>
        /// Creates the column list on first use; Contains compares Cell references, so the same
        /// cell is never added twice.
        /// </summary>
        void AddCellToRow(int x, Cell cell)
        {
            if (!Rows.ContainsKey(x))
            {
                Rows.Add(x, new List<Cell>());
            }
            if (!Rows[x].Contains(cell))
            {
                Rows[x].Add(cell);
            }

        }

        void AddCellToLine(int y, Cell cell)
        {
            if (!Lines.ContainsKey(y))
            {
                Lines.Add(y, new List<Cell>());
            }
            if (!Lines[y].Contains(cell))
            {
                Lines[y].Add(cell);
            }
        }

        /// <summary>
        /// Replaces all three dictionaries on each call, so earlier Cell objects are dropped from
        /// the table.
        /// </summary>
        public void Parse(string text)
        {
            grid = CSVReader.SplitCsvGrid(text);
            // Because of the grid's one-slot padding, these bounds equal the column count and line
            // count.
            int size_x = grid.GetUpperBound(0);
            int size_y = grid.GetUpperBound(1);
            Grid = new Dictionary<Vector2, Cell>();
            Rows = new Dictionary<int, List<Cell>>();
            Lines = new Dictionary<int, List<Cell>>();

            for (int x = 0; x < size_x; x++)
            {
                for (int y = 0; y < size_y; y++)
                {
                    Cell temp = new Cell();
                    // Slots beyond a short row get a null Value, but they still get a Cell, so
                    // every coordinate inside the bounds can be found.
                    temp.Value = grid[x, y];
                    temp.coordinate = new Vector2(x, y);
                    Grid.Add(temp.coordinate, temp);
                    AddCellToRow(x, temp);
                    AddCellToLine(y, temp);
                }
            }
        }

        private Vector2 AdressToCordinate(string Adress)
        {
            Vector2 result = new Vector2();

            // Only uppercase letters count; with no letters the column comes out as -1.
            string char_str = Regex.Match(Adress, "[A-Z]+").Value;

            int char_num = 0;
            for (int i = 0; i < char_str.Length; i++)
            {
                // Reads the letters as base-26 digits A=1..Z=26, so "AB" is 1 * 26 + 2 = 28, which
                // becomes column 27 after the decrement below.
                char_num = char_num * 26 + Convert.ToInt32(char_str[i]) - 64;
            }
            char_num--;

            string num_str = Regex.Match(Adress, "[0-9]+").Value;
            // Row numbers are one-based in addresses; int.Parse throws a FormatException when the
            // address has no digits.
            int num_num = int.Parse(num_str) - 1;

            result = new Vector2(char_num, num_num);
            return result;
        }

        public CSV GetSubTable(string startAdress, string endAdress)
        {
            Vector2 start = AdressToCordinate(startAdress);
            Vector2 end = AdressToCordinate(endAdress);

            return GetSubTable(start, end);
        }

        /// <summary>
        /// Both corners are inclusive. The new component lives on a new GameObject and shares the
        /// same Cell objects, which keep their original coordinates, so "B2" to "C3" yields four
        /// cells at (1, 1) to (2, 2), not at A1.
        /// </summary>
        public CSV GetSubTable(Vector2 start, Vector2 end)
        {
            CSV res = new GameObject("CSV").AddComponent<CSV>();
            res.Rows = new Dictionary<int, List<Cell>>();
            res.Lines = new Dictionary<int, List<Cell>>();
            Debug.LogFormat("{0}:{1}", start, end);

            Dictionary<Vector2, Cell> SubGrid = new Dictionary<Vector2, Cell>();

            foreach (Cell cell in this.Grid.Values)
            {
                if (start.x <= cell.coordinate.x && cell.coordinate.x <= end.x &&
                    start.y <= cell.coordinate.y && cell.coordinate.y <= end.y)
                {
                    SubGrid.Add(cell.coordinate, cell);
                    res.AddCellToRow((int)cell.coordinate.x, cell);
                    res.AddCellToLine((int)cell.coordinate.y, cell);
                }
            }

            res.Grid = SubGrid;

            return res;
        }

    }
}
