/*
 * ProjectsService sends the member name upper-cased as the status filter, so Active becomes
 * ACTIVE.
 */
namespace PlanFix.SDK.Model
{
    public enum ProjectStatus
    {
        Draft,
        Active,
        Completed
    }
}
