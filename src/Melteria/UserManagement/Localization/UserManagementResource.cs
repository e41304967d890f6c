/*
 * Marker type that names the ABP localization resource "UserManagement".
 */
using Volo.Abp.Localization;

namespace Melteria.UserManagement.Localization;

[LocalizationResourceName("UserManagement")]
public class UserManagementResource
{
}
