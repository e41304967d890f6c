/*
 * An input record with init-only properties that carries everything needed to create a patient. It
 * holds identity, name parts, gender, birth date and a VIP flag with comment, plus nationality,
 * title and identity-document references with their names. It also holds region and address names,
 * an optional linked user, and free-text weight and height. The nullable annotations mark the
 * optional fields. Password and Notes default to an empty string; the other properties take their
 * type defaults unless set.
 */
using System;

namespace Melteria.UserManagement.Patient;
public class CreatePatientArgs
{
    public Guid Id { get; init; }
    public bool IsActive { get; init; }

    // Patient Properties
    public string Code { get; init; }

    public string? PlatformUniqueId { get; init; }
    public string FirstName { get; init; }
    public string LastName { get; init; }
    public string? SecondaryLanguageName { get; init; }
    public Gender Gender { get; init; }
    public DateTime DateOfBirth { get; init; }
    public bool IsVip { get; init; }
    public string? VipComment { get; init; }

    public Guid? NationalityId { get; init; }
    public string? NationalityName { get; init; }
    public Guid? LinkedUserId { get; init; }
    public int EntityVersion { get; init; }
    /// <summary>
    /// Defaults to "" so an unset password is empty and not null.
    /// </summary>
    public string Password { get; init; } = "";
    public Guid TitleId { get; init; }
    public string TitleName { get; init; }
    public string? MiddleName { get; init; }
    public Guid IdentityTypeId { get; init; }
    public string? IdentityTypeName { get; init; }
    public string? IdentityTypeValue { get; init; }
    public Guid? RegionId { get; init; }
    public string? RegionName { get; init; }
    public string? CityName { get; init; }
    public string? StateName { get; init; }
    public string? CountryName { get; init; }

    public string? Weight { get; init; }
    public string? Height { get; init; }
    public string Notes { get; init; } = "";
}
