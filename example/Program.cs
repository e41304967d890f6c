/*
 * Starts the user-management ABP module only to get its localizer, exports two sample patients to
 * the spreadsheet path given as the first argument, reads that file back and prints each parsed
 * row, then prints the patient, study, series and instance identifiers generated from one chain of
 * sample UIDs.
 */
using System;
using System.IO;
using Melteria.UserManagement;
using Melteria.UserManagement.Helper;
using Melteria.UserManagement.Localization;
using Melteria.UserManagement.Patient;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Volo.Abp;

using var application = AbpApplicationFactory.Create<UserManagementDomainSharedModule>();
application.Initialize();
var localizer = application.ServiceProvider.GetRequiredService<IStringLocalizer<UserManagementResource>>();

var patients = new[]
{
    new CreatePatientArgs { Id = Guid.NewGuid(), Code = "P-001", FirstName = "Ada", LastName = "Lovelace", Gender = Gender.Female, DateOfBirth = new DateTime(1815, 12, 10) },
    new CreatePatientArgs { Id = Guid.NewGuid(), Code = "P-002", FirstName = "Alan", LastName = "Turing", Gender = Gender.Male, DateOfBirth = new DateTime(1912, 6, 23) },
};
// The Password column is left out of the export, and with no command-line argument args[0] throws
// IndexOutOfRangeException.
patients.ExportListToExcel(localizer, args[0], new[] { nameof(CreatePatientArgs.Password) });

using (var file = File.OpenRead(args[0]))
{
    foreach (var row in file.ParseXlsxFile())
    {
        Console.WriteLine(string.Join(" | ", row));
    }
}

var pacs = new PacsIdentifierGenerator("P-001", "1.2.840.1", "1.2.840.1.2", "1.2.840.1.2.3");
Console.WriteLine($"patient  {pacs.HashPatient()}");
Console.WriteLine($"study    {pacs.HashStudy()}");
Console.WriteLine($"series   {pacs.HashSeries()}");
Console.WriteLine($"instance {pacs.HashInstance()}");
