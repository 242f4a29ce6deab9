/*
 * Holds the title and description that ProjectsService.CreateProject sends as the new project's
 * fields.
 */
namespace PlanFix.SDK.Model
{
    public class ProjectRequest
    {
        public string Title { get; set; }

        public string Description { get; set; }
    }
}
