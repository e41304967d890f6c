// Stand-in for Volo.Abp.Validation's localization resource, which no registry here serves.
using Volo.Abp.Localization;

namespace Volo.Abp.Validation.Localization;

[LocalizationResourceName("AbpValidation")]
public class AbpValidationResource
{
}
