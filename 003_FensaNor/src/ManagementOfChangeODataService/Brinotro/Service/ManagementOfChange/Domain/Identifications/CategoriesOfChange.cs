/*
 * Change category with values fixed explicitly: Permanent is 0 and Temporary is 1.
 */
namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.Identifications
{
    public enum CategoriesOfChange
    {
        Permanent = 0,
        Temporary = 1,
    }
}
