/*
 * Registers HandleErrorAttribute as a global filter, so MVC's error handling applies to every
 * action.
 */
using System.Web.Mvc;

namespace OnlineStore
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }
    }
}
