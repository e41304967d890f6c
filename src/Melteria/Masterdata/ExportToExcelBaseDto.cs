/*
 * Two plain Id-and-Name holders, one keyed by a Guid and one by an int.
 */
using System;

namespace Melteria.Masterdata;

public class ExportToExcelBaseDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}

public class ExportEnumToExcelBaseDto
{
    public int Id { get; set; }
    public string Name { get; set; }
}
