/*
 * Exercises the spreadsheet export and parse helpers. Export gets the user-management localizer
 * from a fresh ABP application, writes the rows to this instance's temp file and reopens that file
 * as an NPOI workbook, so the tests can check headers, joined collections, ignored columns and
 * sheet splitting. The parse tests build workbooks in memory, save them to a stream and check the
 * keyed rows that ParseXlsxFile returns. xUnit creates a new instance for each test, so each test
 * gets its own temp file, and Dispose deletes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melteria.UserManagement.Helper;
using Melteria.UserManagement.Localization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Volo.Abp;
using Xunit;

namespace Melteria.UserManagement.Tests;

public class ExcelHelperTests : IDisposable
{
    public class Row
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public List<string> Tags { get; set; }
        public string Secret { get; set; }
    }

    /// <summary>
    /// Path.GetTempFileName creates the empty file at once, and the export then writes to that same
    /// path.
    /// </summary>
    private readonly string _filePath = Path.GetTempFileName();

    public void Dispose() => File.Delete(_filePath);

    private XSSFWorkbook Export(IReadOnlyList<Row> rows, IEnumerable<string> ignoredColumns = null)
    {
        using var application = AbpApplicationFactory.Create<UserManagementDomainSharedModule>();
        application.Initialize();
        // Headers are localized through this resource, which is why the Id column is headed "ID"
        // in the assertions below.
        var localizer = application.ServiceProvider.GetRequiredService<IStringLocalizer<UserManagementResource>>();
        rows.ExportListToExcel(localizer, _filePath, ignoredColumns);
        using var file = File.OpenRead(_filePath);
        return new XSSFWorkbook(file);
    }

    private static MemoryStream Saved(XSSFWorkbook workbook)
    {
        var stream = new MemoryStream();
        // Passing true leaves the MemoryStream open after writing, and rewinding it to 0 lets the
        // parser read from the start.
        workbook.Write(stream, true);
        stream.Position = 0;
        return stream;
    }

    /// <summary>
    /// row.Cells lists only cells that exist, and StringCellValue needs text cells, so this fits
    /// only rows exported entirely as text, such as the Guid string compared below.
    /// </summary>
    private static string[] CellTexts(IRow row) => row.Cells.Select(cell => cell.StringCellValue).ToArray();

    [Fact]
    public void Exports_localized_headers_and_joined_collections()
    {
        var id = Guid.NewGuid();
        var workbook = Export(new[] { new Row { Id = id, Name = "Ada", Tags = new() { "a", "b" }, Secret = "x" } },
            new[] { nameof(Row.Secret) });

        var sheet = workbook.GetSheetAt(0);
        Assert.Equal(1, workbook.NumberOfSheets);
        // The ignored Secret column is dropped entirely rather than left blank: the header has
        // just three cells.
        Assert.Equal(new[] { "ID", "Name", "Tags" }, CellTexts(sheet.GetRow(0)));
        // The Guid is written in its default string form, and the Tags list as its items joined by
        // ", ".
        Assert.Equal(new[] { id.ToString(), "Ada", "a, b" }, CellTexts(sheet.GetRow(1)));
    }

    [Fact]
    public void An_empty_list_gives_one_sheet_with_only_the_header()
    {
        // Nothing is ignored here, so the header also carries Secret.
        var workbook = Export(Array.Empty<Row>());

        Assert.Equal(1, workbook.NumberOfSheets);
        // LastRowNum is the zero-based index of the last row, so 0 means the header is the only
        // row on the sheet.
        Assert.Equal(0, workbook.GetSheetAt(0).LastRowNum);
        Assert.Equal(new[] { "ID", "Name", "Tags", "Secret" }, CellTexts(workbook.GetSheetAt(0).GetRow(0)));
    }

    [Fact]
    public void Splits_over_sheets_of_50000_rows()
    {
        // 50,001 rows are one more than a sheet's 50,000 data rows hold, so exactly one row spills
        // onto a second sheet. Only Name is kept, which makes every exported cell a single string.
        var rows = Enumerable.Range(0, 50001).Select(i => new Row { Name = $"n{i}" }).ToList();
        var workbook = Export(rows, new[] { nameof(Row.Id), nameof(Row.Tags), nameof(Row.Secret) });

        Assert.Equal(2, workbook.NumberOfSheets);
        // Header at index 0 plus 50,000 data rows gives LastRowNum 50000, and that last row holds
        // item n49999.
        Assert.Equal(50000, workbook.GetSheetAt(0).LastRowNum);
        Assert.Equal("n49999", workbook.GetSheetAt(0).GetRow(50000).GetCell(0).StringCellValue);
        var second = workbook.GetSheetAt(1);
        Assert.Equal(1, second.LastRowNum);
        // The second sheet repeats the header before its single data row, n50000.
        Assert.Equal("Name", second.GetRow(0).GetCell(0).StringCellValue);
        Assert.Equal("n50000", second.GetRow(1).GetCell(0).StringCellValue);
    }

    [Fact]
    public void Parses_the_first_sheet_by_its_header_row()
    {
        var workbook = new XSSFWorkbook();
        var sheet = workbook.CreateSheet("Data");
        var header = sheet.CreateRow(0);
        // One column for each kind of cell the parser must convert: text, number, date-formatted
        // number, boolean, formula result and formula error.
        var names = new[] { "Text", "Number", "Date", "Flag", "Formula", "Error" };
        for (int i = 0; i < names.Length; i++)
        {
            header.CreateCell(i).SetCellValue(names[i]);
        }

        var row = sheet.CreateRow(1);
        row.CreateCell(0).SetCellValue("abc");
        row.CreateCell(1).SetCellValue(2.5);
        var date = row.CreateCell(2);
        date.SetCellValue(new DateTime(2024, 1, 2));
        // A date is stored as a plain number, and only this yyyy-mm-dd style marks it as a date,
        // which the test expects back as a DateTime.
        date.CellStyle = workbook.CreateCellStyle();
        date.CellStyle.DataFormat = workbook.CreateDataFormat().GetFormat("yyyy-mm-dd");
        row.CreateCell(3).SetCellValue(true);
        row.CreateCell(4).SetCellFormula("1+2");
        row.CreateCell(5).SetCellFormula("1/0");
        // Row 2 is never created, leaving a gap, and the assertions expect this row as the second
        // parsed entry.
        sheet.CreateRow(3).CreateCell(0).SetCellValue("after a gap");
        // EvaluateAll stores the formula results, 3 and #DIV/0!, in the cells before saving, and
        // the assertions expect those results rather than formula text.
        workbook.GetCreationHelper().CreateFormulaEvaluator().EvaluateAll();

        var parsed = Saved(workbook).ParseXlsxFile();

        Assert.Equal(2, parsed.Count);
        // Keys follow the header cells in column order.
        Assert.Equal(names, parsed[0].Keys);
        Assert.Equal("abc", parsed[0]["Text"]);
        Assert.Equal(2.5, parsed[0]["Number"]);
        Assert.Equal(new DateTime(2024, 1, 2), parsed[0]["Date"]);
        Assert.Equal(true, parsed[0]["Flag"]);
        Assert.Equal(3.0, parsed[0]["Formula"]);
        // An error result comes back as its Excel error text, not as a number.
        Assert.Equal("#DIV/0!", parsed[0]["Error"]);
        Assert.Equal("after a gap", parsed[1]["Text"]);
        // A cell that is absent from a data row still gets its header key, with an empty string as
        // its value.
        Assert.Equal("", parsed[1]["Number"]);
    }

    [Fact]
    public void A_blank_header_column_keeps_its_value_under_an_empty_key()
    {
        var workbook = new XSSFWorkbook();
        var sheet = workbook.CreateSheet("Data");
        sheet.CreateRow(0).CreateCell(0).SetCellValue("Code");
        sheet.GetRow(0).CreateCell(2).SetCellValue("Name");
        var row = sheet.CreateRow(1);
        row.CreateCell(0).SetCellValue("C1");
        row.CreateCell(1).SetCellValue("kept");
        row.CreateCell(2).SetCellValue("N1");

        var parsed = Assert.Single(Saved(workbook).ParseXlsxFile());

        // Column 1 has a value but no header cell, and that value is kept under the empty-string
        // key, placed between Code and Name.
        Assert.Equal(new[] { "Code", "", "Name" }, parsed.Keys);
        Assert.Equal("kept", parsed[""]);
    }
}
