/*
 * Lists projects of one status and adds projects through PlanFixClient. Lists come back as paged
 * JSON arrays, while CreateProject returns only the project element of the add answer, such as
 * {"id":"5"}.
 */
using System.Xml.Linq;
using PlanFix.SDK.Model;

namespace PlanFix.SDK.Services
{
    public class ProjectsService
    {
        public string GetProjectsAsJson(ProjectStatus status)
        {
            return PlanFixClient.GetListAsJson("project.getList", "project", new XElement("status", status.ToString().ToUpperInvariant()));
        }

        public string CreateProject(ProjectRequest project)
        {
            var request = new XElement("project", new XElement("title", project.Title), new XElement("description", project.Description));
            return PlanFixClient.ToJson(PlanFixClient.Post("project.add", request).Element("project"));
        }
    }
}
