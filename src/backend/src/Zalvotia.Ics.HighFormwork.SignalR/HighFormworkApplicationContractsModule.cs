/*
 * Declares an ABP module with no dependencies and no configuration.
 */
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.HighFormwork;

public class HighFormworkApplicationContractsModule : AbpModule
{
}
