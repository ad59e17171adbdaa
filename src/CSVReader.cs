/*
 * Parses CSV text held in memory into rows, each a dictionary from column name to cell string.
 * LoadCSVFile must run first, because it stores the column names and count that every row parse
 * checks against. GetRowCount and GetRow then read the stored rows by index. A second load
 * replaces the column names but appends to the rows already stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class CSVReader
{
    private ArrayList mDataArr;
    private int mCloumn;
    private string[] mNameStr;

    public CSVReader()
    {
        this.mDataArr = new ArrayList();
        this.mCloumn = 0;
    }

    public bool LoadCSVFile(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }

        // Splitting on both characters turns each \r\n pair into an empty entry, and the loop
        // below drops those entries.
        var lines = text.Split(new char[] {'\r', '\n'});
        List<string> tempList = new List<string>();
        for (int i = 0; i < lines.Length; i++)
        {
            if (!string.IsNullOrEmpty(lines[i]))
            {
                tempList.Add(lines[i]);
            }
        }

        // Counting only non-empty lines, index 1 holds the column names and indexes 0 and 2 are
        // never read, so data rows start at index 3.
        this.ParseColumnName(tempList[1]);

        for (var i = 1 + 2; i < tempList.Count; i++)
        {
            this.ParseRowData(tempList[i]);
        }

        return true;
    }

    public int GetRowCount()
    {
        return this.mDataArr.Count;
    }

    public Dictionary<string, string> GetRow(int iIndex)
    {
        return (Dictionary<string, string>) this.mDataArr[iIndex];
    }

    private void ParseColumnName(string line)
    {
        var sArr = line.Split(new[] {','});

        this.mCloumn = sArr.Length;
        this.mNameStr = new string[this.mCloumn];
        for (var i = 0; i < this.mCloumn; i++)
        {
            this.mNameStr[i] = sArr[i].ToString();
        }
    }

    // Parse the data in detail
    private void ParseRowData(string line)
    {
        var strArr = line.Split(new[] {','});

        if (strArr.Length != this.mCloumn)
        {
            Console.WriteLine("load csv file error");
            return;
        }

        var row = new Dictionary<string, string>();
        for (var i = 0; i < this.mCloumn; i++)
        {
            // A column with an empty header name is left out of every row dictionary.
            if (!string.IsNullOrEmpty(this.mNameStr[i]))
            {
                row.Add(this.mNameStr[i], strArr[i]);
            }
        }

        this.mDataArr.Add(row);
    }
}
