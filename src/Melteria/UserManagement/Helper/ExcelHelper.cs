/*
 * Static NPOI helpers that write objects to an .xlsx file and read an .xlsx stream back into rows.
 * Export takes each public property of T, minus ignored names, as one column, in reflection order.
 * It writes a localized header row and then the data, split across sheets of at most 50,000 rows.
 * Parsing reads only the first sheet and uses row 0 as the keys of one dictionary per later row.
 * The methods keep no shared state; the smaller internal helpers write fixed Name/Id sheets and
 * add error highlighting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Melteria.Masterdata;
using Melteria.UserManagement.Helper.Dto;
using Microsoft.Extensions.Localization;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace Melteria.UserManagement.Helper;
public static class ExcelHelper
{
    /// <summary>
    /// Ignored columns are matched by exact property name. FileMode.Create overwrites any existing
    /// file at filePath.
    /// </summary>
    public static void ExportListToExcel<T>(this IReadOnlyList<T> data, IStringLocalizer localizer, string filePath, IEnumerable<string> ignoredColumns = null)
    {
        ignoredColumns = ignoredColumns ?? Enumerable.Empty<string>();

        var properties = typeof(T).GetProperties().Where(p => !ignoredColumns.Contains(p.Name)).ToArray();

        int chunkSize = 50000;
        // Ceiling division gives the sheet count; for example, 120,000 items give 2 + 1 = 3 sheets
        // holding 50,000, 50,000 and 20,000 rows, and an empty list gives 0.
        int totalSheets = (data.Count / chunkSize) + (data.Count % chunkSize > 0 ? 1 : 0);

        using (var fileStream = new FileStream(filePath, FileMode.Create))
        {
            using var workbook = new XSSFWorkbook();

            // With no data, one sheet is still created with only the header row, so the file
            // always holds at least one sheet.
            if (totalSheets == 0)
            {
                ISheet sheet = workbook.CreateSheet("Sheet 1");
                CreateHeaderRow(properties, localizer, sheet);
            }

            for (int sheetIndex = 0; sheetIndex < totalSheets; sheetIndex++)
            {
                ISheet sheet = workbook.CreateSheet($"Sheet {sheetIndex + 1}");
                CreateHeaderRow(properties, localizer, sheet);

                // For sheetIndex 2 with 120,000 items, dataStart is 100,000 and dataEnd is
                // Math.Min(150,000, 120,000) = 120,000.
                int dataStart = sheetIndex * chunkSize;
                int dataEnd = Math.Min(dataStart + chunkSize, data.Count);

                CreateDataRows(data, properties, dataStart, dataEnd, sheet, chunkSize);
            }

            // The workbook is written into the file stream before the using block disposes the
            // stream.
            workbook.Write(fileStream, false);
        }
    }

    internal static void WriteSheetHeaders(ISheet sheet, IStringLocalizer localizer)
    {
        // Writes a fixed two-column header whose order matches the Name-then-Id cells written by
        // WriteDataRow.
        IRow headerRow = sheet.CreateRow(0);
        headerRow.CreateCell(0).SetCellValue(localizer["Name"]);
        headerRow.CreateCell(1).SetCellValue(localizer["Id"]);
    }

    /// <summary>
    /// Adds one rule to the single cell at (rowIndex, colBIndex): when the cell in column colDIndex
    /// of the same row evaluates to an error, that cell gets a pink fill and thin red borders.
    /// </summary>
    internal static void ApplyErrorConditionalFormattingToColumn(ISheet sheet, int rowIndex, int colBIndex, int colDIndex,
        ICellStyle errorStyle)
    {
        ISheetConditionalFormatting sheetConditionalFormatting = sheet.SheetConditionalFormatting;

        // The reference is relative A1 style; for example, rowIndex 4 and colDIndex 3 give
        // ISERROR(D5).
        string formula = $"ISERROR({GetCellReference(rowIndex, colDIndex)})";
        IConditionalFormattingRule rule = sheetConditionalFormatting.CreateConditionalFormattingRule(formula);
        IPatternFormatting patternFormatting = rule.CreatePatternFormatting();
        patternFormatting.FillBackgroundColorColor = new XSSFColor(new byte[] { 255, 189, 192 });
        patternFormatting.FillPattern = FillPattern.SolidForeground;

        IBorderFormatting borderFormatting = rule.CreateBorderFormatting();
        borderFormatting.BorderBottom = BorderStyle.Thin;
        borderFormatting.BorderLeft = BorderStyle.Thin;
        borderFormatting.BorderRight = BorderStyle.Thin;
        borderFormatting.BorderTop = BorderStyle.Thin;
        borderFormatting.BottomBorderColor = IndexedColors.Red.Index;
        borderFormatting.LeftBorderColor = IndexedColors.Red.Index;
        borderFormatting.RightBorderColor = IndexedColors.Red.Index;
        borderFormatting.TopBorderColor = IndexedColors.Red.Index;

        CellRangeAddress[] regions = { new CellRangeAddress(rowIndex, rowIndex, colBIndex, colBIndex) };
        sheetConditionalFormatting.AddConditionalFormatting(regions, rule);
    }

    internal static void WriteDataRow(ISheet sheet, int rowIndex, ExportToExcelBaseDto item)
    {
        IRow row = sheet.CreateRow(rowIndex);
        row.CreateCell(0).SetCellValue(item.Name);
        // Id is written through ToString, so it is stored as a text cell and not a number.
        row.CreateCell(1).SetCellValue(item.Id.ToString());
    }

    internal static void WriteDataRow(ISheet sheet, int rowIndex, ExportEnumToExcelBaseDto item)
    {
        IRow row = sheet.CreateRow(rowIndex);
        row.CreateCell(0).SetCellValue(item.Name);
        row.CreateCell(1).SetCellValue(item.Id.ToString());
    }

    /// <summary>
    /// Column index equals property index, which lines each cell up with the header written by
    /// CreateHeaderRow. Every value is written as text, and null becomes an empty string.
    /// </summary>
    internal static void CreateDataCells<T>(IReadOnlyList<T> data, PropertyInfo[] properties,
        int dataIndex, IRow row)
    {
        for (int colIndex = 0; colIndex < properties.Length; colIndex++)
        {
            var cell = row.CreateCell(colIndex);
            var value = properties[colIndex].GetValue(data[dataIndex]);
            // Collections of reference types are joined with ", ". A string is not
            // IEnumerable<object>, nor is a collection of value types, so both take the ToString
            // branch.
            string cellValue = value is IEnumerable<object> enumerable
                ? string.Join(", ", enumerable)
                : value?.ToString() ?? "";
            cell.SetCellValue(cellValue);
        }
    }

    private static void CreateHeaderRow(PropertyInfo[] properties, IStringLocalizer localizer, ISheet sheet)
    {
        IRow headerRow = sheet.CreateRow(0);
        for (int colIndex = 0; colIndex < properties.Length; colIndex++)
        {
            var headerCell = headerRow.CreateCell(colIndex);
            headerCell.SetCellValue(localizer[properties[colIndex].Name]);
        }
    }

    private static void CreateDataRows<T>(IReadOnlyList<T> data, PropertyInfo[] properties, int start, int end, ISheet sheet, int chunkSize)
    {
        for (int dataIndex = start; dataIndex < end; dataIndex++)
        {
            // The row number restarts on each sheet below the header; for example, dataIndex
            // 50,000 lands on row 1 of sheet 2.
            var row = sheet.CreateRow((dataIndex % chunkSize) + 1);
            CreateDataCells(data, properties, dataIndex, row);
        }
    }

    private static string GetCellReference(int rowIndex, int colIndex)
    {
        return new CellReference(rowIndex, colIndex).FormatAsString();
    }

    /// <summary>
    /// Rows whose row object is null are skipped. Every other row yields a dictionary with one key
    /// per header column, and missing cells map to "".
    /// </summary>
    public static List<Dictionary<string, object>> ParseXlsxFile(this Stream fileStream)
    {
        XSSFWorkbook workbook = new XSSFWorkbook(fileStream);
        ISheet worksheet = workbook.GetSheetAt(0);

        int headerRowIndex = 0;

        int dataStartRow = headerRowIndex + 1;
        IRow headerRow = worksheet.GetRow(headerRowIndex);
        // LastCellNum is one past the last header cell, so the loop below stops before it.
        int colEnd = headerRow.LastCellNum;

        // LastRowNum is the zero-based index of the last row, so the loop uses <= to include it.
        int rowEnd = worksheet.LastRowNum;
        List<Dictionary<string, object>> parsedData = new List<Dictionary<string, object>>();

        for (int rowIndex = dataStartRow; rowIndex <= rowEnd; rowIndex++)
        {
            IRow row = worksheet.GetRow(rowIndex);

            if (row == null)
            {
                continue;
            }

            Dictionary<string, object> parsedRow = new Dictionary<string, object>();

            for (int colIndex = 0; colIndex < colEnd; colIndex++)
            {
                // Unhiding changes only the in-memory workbook, because this method never writes
                // the workbook back.
                if (worksheet.IsColumnHidden(colIndex))
                    worksheet.SetColumnHidden(colIndex, false);

                ICell cell = row.GetCell(colIndex);

                var value = GetCellValue(cell, workbook) ?? "";

                var header = GetHeaderCellValue(headerRow.GetCell(colIndex)) ?? "";

                // A header cell that is missing or blank gives the key "". When two headers share
                // the same text, the later column overwrites the earlier one in that row.
                parsedRow[header] = value;
            }

            parsedData.Add(parsedRow);
        }

        return parsedData;
    }

    /// <summary>
    /// Formula headers return the formula text and not its result. Numeric headers use
    /// double.ToString, so their text follows the current culture.
    /// </summary>
    internal static string GetHeaderCellValue(ICell cell)
    {
        if (cell == null)
            return null;

        return cell.CellType switch
        {
            CellType.String => cell.StringCellValue,
            CellType.Numeric => cell.NumericCellValue.ToString(),
            CellType.Boolean => cell.BooleanCellValue.ToString(),
            CellType.Formula => cell.CellFormula,
            _ => null
        };
    }

    /// <summary>
    /// Returns a typed value: a string, a DateTime for date-formatted numbers, a double, or a bool.
    /// Formulas use their cached result, so nothing is recalculated, and blank cells give null.
    /// </summary>
    internal static object GetCellValue(ICell cell, IWorkbook workbook)
    {
        if (cell == null)
            return null;

        switch (cell.CellType)
        {
            case CellType.String:
                return cell.StringCellValue;

            case CellType.Numeric:
                if (DateUtil.IsCellDateFormatted(cell))
                {
                    return cell.DateCellValue;
                }

                return cell.NumericCellValue;

            case CellType.Boolean:
                return cell.BooleanCellValue;

            case CellType.Formula:
                return GetCellValue(cell, cell.CachedFormulaResultType, workbook);
        }

        return null;
    }

    internal static object GetCellValue(ICell cell, CellType resultType, IWorkbook workbook)
    {
        switch (resultType)
        {
            case CellType.String:
                return cell.StringCellValue;

            case CellType.Numeric:
                if (DateUtil.IsCellDateFormatted(cell))
                {
                    return cell.DateCellValue;
                }

                return cell.NumericCellValue;

            case CellType.Boolean:
                return cell.BooleanCellValue;

            // An error result is returned as its display text, such as "#DIV/0!".
            case CellType.Error:
                return FormulaError.ForInt(cell.ErrorCellValue).String;

            default:
                return null;
        }
    }
}
