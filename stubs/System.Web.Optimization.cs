// Stand-in for System.Web.Optimization (Microsoft.AspNet.Web.Optimization is not served here):
// only the members that BundleConfig and the views call. A bundle renders one script tag
// for each file it includes; nothing is minified or joined.
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace System.Web.Optimization
{
    public class Bundle
    {
        public Bundle(string virtualPath) { Path = virtualPath; }
        public string Path { get; private set; }
        public List<string> Files = new List<string>();

        public Bundle Include(params string[] virtualPaths)
        {
            Files.AddRange(virtualPaths);
            return this;
        }
    }

    public class ScriptBundle : Bundle
    {
        public ScriptBundle(string virtualPath) : base(virtualPath) { }
    }

    public class BundleCollection : List<Bundle>
    {
        public Bundle GetBundleFor(string virtualPath)
        {
            return this.FirstOrDefault(b => b.Path == virtualPath);
        }
    }

    public static class BundleTable
    {
        public static readonly BundleCollection Bundles = new BundleCollection();
    }

    public static class Scripts
    {
        public static IHtmlString Render(params string[] paths)
        {
            var tags = paths.SelectMany(p => BundleTable.Bundles.GetBundleFor(p)?.Files ?? new List<string> { p })
                .Select(f => "<script src=\"" + VirtualPathUtility.ToAbsolute(f) + "\"></script>");
            return new HtmlString(string.Join("\n", tags));
        }
    }
}
