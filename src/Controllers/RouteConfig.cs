using System.Web.Mvc;
using System.Web.Routing;

namespace EventRegister1
{
    public class RouteConfig
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            // Keeps .axd handler requests out of MVC routing.
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            // MapRoute takes the following parameters, in order:
            // (1) Route name
            // (2) URL with parameters
            // (3) Parameter defaults
            routes.MapRoute(
                "Apply", // Route Name
                "Apply", // URL with parameters
                new { controller = "Home", action = "Apply", id = UrlParameter.Optional } // Parameter Defaults
            );

            routes.MapRoute(
                name: "Default",
                url: "{controller}/{action}/{id}",
                defaults: new { controller = "Home", action = "Apply", id = UrlParameter.Optional }
            );
        }
    }
}
