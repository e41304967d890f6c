/*
 * A two-valued gender enum, with Male at 0 and Female at 1.
 */
namespace Melteria.UserManagement.Patient;

public enum Gender
{
    Male,
    Female
}
