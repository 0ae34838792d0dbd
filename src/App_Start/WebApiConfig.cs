/*
 * Routes api/{controller}/{id} URLs to Web API controllers; the trailing id segment may be
 * omitted.
 */
using System.Web.Http;

namespace OnlineStore
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            config.Routes.MapHttpRoute("DefaultApi", "api/{controller}/{id}", new { id = RouteParameter.Optional });
        }
    }
}
