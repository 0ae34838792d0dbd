/*
 * Plugs into MVC controller creation so each resolved controller type is built by its constructor
 * taking one repository argument, given a new FashionRepository per controller instance.
 */
using System;
using System.Web.Mvc;
using System.Web.Routing;
using OnlineStore.Models;

namespace OnlineStore
{
    // Creates the controllers with the repository that their constructors take.
    public class RepositoryControllerFactory : DefaultControllerFactory
    {
        protected override IController GetControllerInstance(RequestContext requestContext, Type controllerType)
        {
            // A null type means no controller matched the request; the base class handles that
            // case.
            if (controllerType == null)
                return base.GetControllerInstance(requestContext, controllerType);
            // Activator needs a public constructor accepting a FashionRepository; a controller
            // without one fails here.
            return (IController)Activator.CreateInstance(controllerType, new FashionRepository());
        }
    }
}
