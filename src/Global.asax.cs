/*
 * Sets up routing, filters, bundles and controller creation once when the application starts, and
 * marks every response as uncacheable.
 */
using System;
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;

namespace OnlineStore
{
    public class MvcApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            AreaRegistration.RegisterAllAreas();
            WebApiConfig.Register(GlobalConfiguration.Configuration);
            FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            RouteConfig.RegisterRoutes(RouteTable.Routes);
            BundleConfig.RegisterBundles(System.Web.Optimization.BundleTable.Bundles);
            // From here on MVC builds controllers through this factory instead of its default one.
            ControllerBuilder.Current.SetControllerFactory(new RepositoryControllerFactory());
        }
        protected void Application_BeginRequest()
        {
            // A past expiry plus no-cache and no-store make browsers fetch each page again.
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.Cache.SetExpires(System.DateTime.UtcNow.AddHours(-1));
            Response.Cache.SetNoStore();
        }
    }
}
