/*
 * Returns every user from user.getList, fetched page by page, as one JSON array.
 */
namespace PlanFix.SDK.Services
{
    public class UsersService
    {
        public string GetUsersAsJson()
        {
            return PlanFixClient.GetListAsJson("user.getList", "user");
        }
    }
}
