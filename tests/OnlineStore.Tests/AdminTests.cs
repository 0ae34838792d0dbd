/*
 * Drives the admin area over HTTP as users promoted by Site.LoggedIn, then checks results in the
 * returned HTML and directly in the SQLite database through Site.Sql. All test classes share one
 * running site and database through the "site" collection, so each test uses its own user names
 * and inserted rows rather than assuming empty tables. Delete posts first fetch a page of the same
 * session to read its antiforgery token and send it with the form fields.
 */
using Xunit;

namespace OnlineStore.Tests;

[Collection("site")]
public class AdminTests(Site site)
{
    [Fact]
    public void AdminPagesSendStrangersAndShoppersHome()
    {
        // An anonymous browser and a logged-in non-admin are both checked; HttpClient follows
        // redirects, so the final request URI's path shows where the redirect landed.
        foreach (var browser in new[] { site.Browser(), site.LoggedIn("sam") })
            Assert.Equal("/", browser.GetAsync("/Admin/Users").Result.RequestMessage.RequestUri.AbsolutePath);
    }

    [Fact]
    public void DashboardCountsUsersAndProducts()
    {
        var page = site.LoggedIn("eve", admin: true).Get("/Admin/Index");
        // Expected counts are read from the database when asserting, because other tests in the
        // collection add users and items.
        Assert.Contains($"Users: {site.Sql("SELECT count(*) FROM user")}, products: {site.Sql("SELECT count(*) FROM item")}", page);
    }

    [Fact]
    public void AddingBrandsCategoriesAndSubcategoriesRefusesRepeats()
    {
        var browser = site.LoggedIn("finn", admin: true);
        // The first post shows the new entry in the page's list markup; repeating the same name
        // must be refused.
        Assert.Contains("<div>Lux</div>", browser.Post("/Admin/AddBrandItem", ("bName", "Lux")));
        Assert.Contains("exists already", browser.Post("/Admin/AddBrandItem", ("bName", "Lux")));
        Assert.Contains(">Bags</a>", browser.Post("/Admin/AddCategoryItem", ("c_name", "Bags")));
        Assert.Contains("exists already", browser.Post("/Admin/AddCategoryItem", ("c_name", "Bags")));
        // A subcategory is added under a category named by its c_name, and the reply lists it as
        // "category: subcategory".
        Assert.Contains("Bags: Totes", browser.Post("/Admin/AddSubCategoryItem", ("cat", "Bags"), ("subName", "Totes")));
        Assert.Contains("exists already", browser.Post("/Admin/AddSubCategoryItem", ("cat", "Bags"), ("subName", "Totes")));
        // Main() limits the match to the page body, so the layout's lists cannot satisfy the
        // assertion.
        Assert.Contains(">Totes</a>", browser.Get("/Admin/category?cat=Bags").Main());
    }

    [Fact]
    public void AddingAProductSavesItsSubcategoryAndPicture()
    {
        var browser = site.LoggedIn("gus", admin: true);
        // The subcategory row has no category; the product form names it by subName, and the later
        // lookup checks the item's s_id was resolved from that name.
        var sub = site.Sql("INSERT INTO subCategory (subName) VALUES ('Loafers'); SELECT last_insert_rowid()");
        var form = new MultipartFormDataContent();
        foreach (var (field, value) in new[] { ("name", "Moc"), ("brand", "Step"), ("category", "Shoes"), ("subName", "Loafers"), ("price", "80"), ("stock", "4") })
            form.Add(new StringContent(value), field);
        // A three-byte file named moc.jpg is sent in the pictures field; only its saved length is
        // checked.
        form.Add(new ByteArrayContent(new byte[] { 0xFF, 0xD8, 0xFF }), "pictures", "moc.jpg");
        Assert.Contains("products:", browser.PostAsync("/Admin/Additem", form).Result.Content.ReadAsStringAsync().Result);
        var id = site.Sql($"SELECT item_Id FROM item WHERE name = 'Moc' AND s_id = {sub}");
        // The upload must land under Files in the served copy of the web root as the item id
        // followed by _img_1.jpg, with all 3 bytes.
        Assert.Equal(3, File.ReadAllBytes(Path.Combine(site.Root, "Files", id + "_img_1.jpg")).Length);
    }

    [Fact]
    public void UpdatingAndDeletingProductsAndUsers()
    {
        var browser = site.LoggedIn("hal", admin: true);
        var item = site.Sql("INSERT INTO item (name, price) VALUES ('Vest', '5'); SELECT last_insert_rowid()");
        browser.Post("/Admin/UpdateItemSave", ("item_Id", item), ("name", "Gilet"), ("brand", "B"), ("category", "Men"), ("subName", "S"), ("price", "6"));
        // sqlite3 prints columns joined by '|', so one string compares every updated column of the
        // row.
        Assert.Equal("Gilet|B|Men|S|6", site.Sql($"SELECT name, brand, category, subName, price FROM item WHERE item_Id = {item}"));
        // The token comes from the Products page of the same session; the response's main content
        // must no longer list the renamed product.
        Assert.DoesNotContain("Gilet", browser.Post("/Admin/DeleteItem", ("item_Id", item), ("__RequestVerificationToken", browser.Get("/Admin/Products").Token())).Main());
        var user = site.Sql("INSERT INTO user (name) VALUES ('ivy'); SELECT last_insert_rowid()");
        // Type is posted as Admin and must be stored, so the update writes email, password and
        // type.
        browser.Post("/Admin/UpdateSave", ("user_Id", user), ("name", "ivy"), ("email", "ivy@shop"), ("password", "x"), ("type", "Admin"));
        Assert.Equal("ivy@shop|x|Admin", site.Sql($"SELECT email, password, type FROM user WHERE user_Id = {user}"));
        browser.Post("/Admin/DeleteUser", ("user_Id", user), ("__RequestVerificationToken", browser.Get("/Admin/Users").Token()));
        Assert.Equal("0", site.Sql($"SELECT count(*) FROM user WHERE user_Id = {user}"));
    }

    [Fact]
    public void RemovingBrandsCategoriesAndSubcategories()
    {
        var browser = site.LoggedIn("jay", admin: true);
        // One token, read from the Remove page, is reused for all three delete posts in this
        // session.
        var token = ("__RequestVerificationToken", browser.Get("/Admin/Remove").Token());
        site.Sql("INSERT INTO brand (bName) VALUES ('Gone')");
        // The b field selects the brand deletion, and the reply names which deletion ran.
        Assert.Contains("Deleted: bDel", browser.Post("/Admin/DeleteSelected", ("brand", "Gone"), ("b", "Delete brand"), token));
        var category = site.Sql("INSERT INTO category (c_name) VALUES ('Hats'); SELECT last_insert_rowid()");
        var caps = site.Sql($"INSERT INTO subCategory (subName, c_Id) VALUES ('Caps', {category}); SELECT last_insert_rowid()");
        var berets = site.Sql($"INSERT INTO subCategory (subName, c_Id) VALUES ('Berets', {category}); SELECT last_insert_rowid()");
        // Berets holds an item while Caps holds none; deleting Caps must leave Berets under the
        // category.
        site.Sql($"INSERT INTO item (name, s_id) VALUES ('Beret', {berets})");
        Assert.Contains("Deleted: sDel", browser.Post("/Admin/DeleteSelected", ("gcategory", "Hats"), ("subName", "Caps"), ("sc", "Delete"), token));
        Assert.Equal("Berets", site.Sql($"SELECT subName FROM subCategory WHERE c_Id = {category}"));
        // This item points at the id of the already deleted Caps, so it belongs to no subcategory
        // of Hats.
        site.Sql($"INSERT INTO item (name, s_id) VALUES ('Cap', {caps})");
        Assert.Contains("Deleted: cDel", browser.Post("/Admin/DeleteSelected", ("category", "Hats"), ("c", "Delete"), token));
        // Expected 0|0|0|1: brand gone, category gone, Berets and its Beret item both gone
        // (summed), and the Cap item kept.
        Assert.Equal("0|0|0|1", site.Sql($"SELECT (SELECT count(*) FROM brand WHERE bName = 'Gone'), (SELECT count(*) FROM category WHERE c_name = 'Hats'), " +
            "(SELECT count(*) FROM subCategory WHERE subName = 'Berets') + (SELECT count(*) FROM item WHERE name = 'Beret'), (SELECT count(*) FROM item WHERE name = 'Cap')"));
    }

    [Fact]
    public void AnAddedAdminIsListed()
    {
        var browser = site.LoggedIn("kim", admin: true);
        // An account posted with type Admin must appear on ManageAdmins as "name - email".
        browser.Post("/Admin/AddAdminBack", ("name", "root"), ("email", "root@shop"), ("password", "pw"), ("type", "Admin"));
        Assert.Contains("root - root@shop", browser.Get("/Admin/ManageAdmins"));
    }
}
