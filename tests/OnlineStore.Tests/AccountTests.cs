/*
 * Exercises registration, login and logout through the running site over HTTP. Each test takes a
 * browser from the shared Site fixture, whose cookies carry the session between requests, and rows
 * seeded through Site.Sql land in the same database the site reads.
 */
using Xunit;

namespace OnlineStore.Tests;

[Collection("site")]
public class AccountTests(Site site)
{
    [Fact]
    public void HomePageListsTheCategoriesInTheDatabase()
    {
        site.Sql("INSERT INTO category (c_name) VALUES ('Outerwear')");
        Assert.Contains("Outerwear", site.Browser().Get("/"));
    }

    [Fact]
    public void RegisteringANameTwiceIsRefused()
    {
        var browser = site.Browser();
        Assert.Contains("user registered successfully!", browser.Post("/Home/Verify", ("name", "ann"), ("email", "ann@shop"), ("password", "pw")));
        // The second registration reuses the name with a different email, so the refusal comes
        // from the duplicate name.
        Assert.Contains("alreadyexists", browser.Post("/Home/Verify", ("name", "ann"), ("email", "other@shop"), ("password", "pw")));
    }

    [Fact]
    public void LoginKeepsTheUserInTheSessionOnlyWithTheRightPassword()
    {
        var browser = site.Browser();
        browser.Post("/Home/Verify", ("name", "ben"), ("email", "ben@shop"), ("password", "secret"));
        Assert.Contains("failed", browser.Post("/Home/VerifyLogin", ("email", "ben@shop"), ("password", "wrong")));
        // Whether the home page shows a Logout link is the signal for a logged-in session.
        Assert.DoesNotContain("Logout", browser.Get("/"));
        Assert.Contains("success", browser.Post("/Home/VerifyLogin", ("email", "ben@shop"), ("password", "secret")));
        Assert.Contains("Logout", browser.Get("/"));
        // The page returned from /Home/Logout no longer shows the link.
        Assert.DoesNotContain("Logout", browser.Get("/Home/Logout"));
    }
}
