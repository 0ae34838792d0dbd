/*
 * Registers a script bundle at ~/bundles/site containing site.js, which views render by that
 * bundle path.
 */
using System.Web.Optimization;

namespace OnlineStore
{
    public class BundleConfig
    {
        public static void RegisterBundles(BundleCollection bundles)
        {
            bundles.Add(new ScriptBundle("~/bundles/site").Include("~/Scripts/site.js"));
        }
    }
}
