/*
 * Test fixture and HTTP helpers shared by every test class in the "site" collection. xUnit builds
 * one Site for the collection: its constructor copies the web root, starts the server and blocks
 * until the home page answers. Tests then create browsers and run SQL against the copy's database,
 * and Dispose kills the server's process tree and deletes the temporary root.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

namespace OnlineStore.Tests;

// Serves a copy of the built web root (src/) through start.sh on a free loopback port,
// with a fresh database made from its schema file; the user's database stays untouched.
public sealed class Site : IDisposable
{
    /// <summary>
    /// A new GUID per fixture keeps separate runs from sharing a directory.
    /// </summary>
    public readonly string Root = Path.Combine(Path.GetTempPath(), "onlinestore-" + Guid.NewGuid().ToString("N"));
    public readonly Uri Address;
    readonly Process server;

    public Site()
    {
        // The repository root is the first ancestor of the test binary's folder that holds
        // start.sh.
        var repo = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(repo, "start.sh"))) repo = Path.GetDirectoryName(repo);
        Copy(Path.Combine(repo, "src"), Root);
        // Binding to port 0 lets the OS pick a free port, which is read and then released for the
        // server to take.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Address = new Uri($"http://127.0.0.1:{port}/");
        var start = new ProcessStartInfo("bash", Path.Combine(repo, "start.sh"));
        start.Environment["PORT"] = port.ToString();
        start.Environment["WEB"] = Root;
        server = Process.Start(start);
        using var client = new HttpClient();
        // Polls once a second for up to three minutes; connection failures arrive as
        // AggregateException from .Result and are retried, and a non-success status also keeps
        // waiting.
        for (var until = DateTime.Now.AddMinutes(3); ; Thread.Sleep(1000))
        {
            try { if (client.GetAsync(Address).Result.IsSuccessStatusCode) return; }
            catch (AggregateException) { }
            if (DateTime.Now > until) throw new TimeoutException("the site did not start");
        }
    }

    static void Copy(string from, string to)
    {
        foreach (var dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(dir.Replace(from, to));
        foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            if (!file.EndsWith(".db") && !file.Contains("/Files/")) File.Copy(file, file.Replace(from, to));
    }

    // A browser of its own: its cookies keep its ASP.NET session.
    public HttpClient Browser() =>
        new(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = Address };

    /// <summary>
    /// Registers the name with email name@shop and password pw, then logs in; the Admin update
    /// comes before the login post, so it is in place whenever login loads the user.
    /// </summary>
    public HttpClient LoggedIn(string name, bool admin = false)
    {
        var browser = Browser();
        browser.Post("/Home/Verify", ("name", name), ("email", name + "@shop"), ("password", "pw"));
        if (admin) Sql($"UPDATE user SET type = 'Admin' WHERE name = '{name}'");
        browser.Post("/Home/VerifyLogin", ("email", name + "@shop"), ("password", "pw"));
        return browser;
    }

    public string Sql(string sql)
    {
        // Runs the sqlite3 command-line tool on the copy's shop.db; rows come back on separate
        // lines with '|' between columns, and Trim drops the trailing newline.
        var p = Process.Start(new ProcessStartInfo("sqlite3", new[] { Path.Combine(Root, "App_Data", "shop.db"), sql }) { RedirectStandardOutput = true });
        var output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return output.Trim();
    }

    public void Dispose()
    {
        // Kill(true) ends the whole tree started by start.sh, not just bash, before the directory
        // is removed.
        server.Kill(true);
        server.WaitForExit();
        Directory.Delete(Root, true);
    }
}

/// <summary>
/// Ties the classes marked [Collection("site")] to one shared Site, so their tests run one after
/// another against the same server.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }

public static class BrowserExtensions
{
    /// <summary>
    /// Blocks on the request; GetStringAsync throws on a non-success status.
    /// </summary>
    public static string Get(this HttpClient browser, string url) => browser.GetStringAsync(url).Result;

    // The page's own content, without the layout's lists.
    public static string Main(this string page) => page[page.IndexOf("<main>")..page.IndexOf("</main>")];

    /// <summary>
    /// Returns the first hidden antiforgery token value, or an empty string when the page has none.
    /// </summary>
    public static string Token(this string page) =>
        Regex.Match(page, "__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]*)").Groups[1].Value;

    /// <summary>
    /// Sends the fields as a URL-encoded form and returns the response body whatever its status.
    /// </summary>
    public static string Post(this HttpClient browser, string url, params (string, string)[] fields) =>
        browser.PostAsync(url, new FormUrlEncodedContent(fields.Select(f => KeyValuePair.Create(f.Item1, f.Item2)))).Result
            .Content.ReadAsStringAsync().Result;
}
