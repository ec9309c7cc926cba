/*
 * Turns CSV text into a column-by-row string grid: SplitCsvGrid splits the text into lines, runs
 * each through the SplitCsvLine regex twice (once to find the widest row, once to fill the grid),
 * and returns an array indexed [column, row]. DebugOutputGrid logs such a grid with "|" between
 * cells.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Linq;

public class CSVReader
{
    public static void DebugOutputGrid(string[,] grid)
    {
        string textOutput = "";
        // The grid is allocated one larger than the data in each dimension, so GetUpperBound
        // returns exactly the column and line counts, and these loops cover only the filled area.
        for (int y = 0; y < grid.GetUpperBound(1); y++)
        {
            for (int x = 0; x < grid.GetUpperBound(0); x++)
            {

                textOutput += grid[x, y];
                textOutput += "|";
            }
            textOutput += "\n";
        }

        Debug.Log(textOutput);

    }

    public static string[,] SplitCsvGrid(string csvText)
    {
        // Splits only on '\n'; a trailing '\r' is excluded from unquoted fields by the regex.
        string[] lines = csvText.Split("\n"[0]);
        int lines_width = 0;
        for (int i = 0; i < lines.Length; i++)
        {
            string[] row_values = SplitCsvLine(lines[i]);
            lines_width = Mathf.Max(lines_width, row_values.Length);
        }

        // Cells past the end of a shorter row stay null.
        string[,] outputGrid = new string[lines_width + 1, lines.Length + 1];

        for (int j = 0; j < lines.Length; j++)
        {
            string[] row_values = SplitCsvLine(lines[j]);
            for (int i = 0; i < row_values.Length; i++)
            {
                outputGrid[i, j] = row_values[i];

                // Replaces "" with " in the output.
                outputGrid[i, j] = outputGrid[i, j].Replace("\"\"", "\"");
            }
        }

        return outputGrid;
    }

    // splits a CSV row 
    public static string[] SplitCsvLine(string line)
    {
        // Each match is an empty field (a position directly before a comma or line break), a
        // quoted field (captured without its outer quotes), or an unquoted run, followed by an
        // optional comma; for example a,,"x,y" yields "a", "" and "x,y".
        return (from Match m in Regex.Matches(line,
        @"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)",
        RegexOptions.ExplicitCapture)
                select m.Groups[1].Value).ToArray();
    }


}
