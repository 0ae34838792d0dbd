/*
 * Checks the shopper-facing pages: department, category, subcategory, brand and latest listings,
 * word, price and filtered search, cart and checkout, order history, and the name and email
 * availability checks. Products are seeded straight into the SQLite database through AddItem; the
 * tests then read the site's HTML or JSON over HTTP and, for checkout, the order tables. Item
 * names differ between tests because the database is shared across the collection.
 */
using System.Text.Json;
using Xunit;

namespace OnlineStore.Tests;

[Collection("site")]
public class ShopTests(Site site)
{
    /// <summary>
    /// Inserts a product with stock 9 and returns its new id from last_insert_rowid; values are
    /// spliced into the SQL text, so arguments need to be free of single quotes, and the
    /// subcategory defaults to SQL NULL.
    /// </summary>
    string AddItem(string name, string brand, string category, string price, string subCategoryId = "NULL") =>
        site.Sql($"INSERT INTO item (name, brand, category, price, stock, s_id) VALUES ('{name}', '{brand}', '{category}', '{price}', '9', {subCategoryId}); SELECT last_insert_rowid()");

    [Fact]
    public void DepartmentPageShowsOnlyItsOwnCategory()
    {
        AddItem("TinyTee", "Kidz", "Kids", "7");
        AddItem("WideBelt", "Strap", "Belts", "12");
        // The Kids department page must list only items whose category is Kids.
        var page = site.Browser().Get("/Home/Kids").Main();
        Assert.Contains("TinyTee", page);
        Assert.DoesNotContain("WideBelt", page);
    }

    [Fact]
    public void BrowsingByCategorySubcategoryBrandAndLatest()
    {
        var browser = site.Browser();
        var category = site.Sql("INSERT INTO category (c_name) VALUES ('Sport'); SELECT last_insert_rowid()");
        var sub = site.Sql($"INSERT INTO subCategory (subName, c_Id) VALUES ('Runners', {category}); SELECT last_insert_rowid()");
        AddItem("FastShoe", "Sprint", "Shoes", "60", sub);
        AddItem("SlowShoe", "Stroll", "Shoes", "50");
        // The category page links each subcategory by id and name, with & written as &amp; in the
        // HTML.
        Assert.Contains($"getSubCategory?s_Id={sub}&amp;subName=Runners", browser.Get($"/Home/category?cat={category}"));
        var items = browser.Get($"/Home/getSubCategory?s_Id={sub}&subName=Runners").Main();
        Assert.Contains("FastShoe", items);
        Assert.DoesNotContain("SlowShoe", items);
        var brand = browser.Get("/Home/getBrand?bName=Stroll").Main();
        Assert.Contains("SlowShoe", brand);
        Assert.DoesNotContain("FastShoe", brand);
        var latest = browser.Get("/Home/li").Main();
        // SlowShoe was inserted later and must come first, so the latest listing runs newest
        // first.
        Assert.True(latest.IndexOf("SlowShoe") < latest.IndexOf("FastShoe"));
    }

    [Fact]
    public void SearchByWordAndByPrice()
    {
        var browser = site.Browser();
        AddItem("Chrono", "Tick", "Watches", "321");
        // The word matches the brand Tick, not the item name.
        Assert.Contains("Chrono", browser.Post("/Home/Search", ("str", "Tick")));
        Assert.Contains("Nothing was found.", browser.Post("/Home/Search", ("str", "NoSuchThing")));
        // rangeSearch takes the price in a field named cat: a value of 321 finds the item priced
        // 321, while 320 leaves it out of the main content.
        Assert.Contains("Chrono", browser.Post("/Home/rangeSearch", ("cat", "321")));
        Assert.DoesNotContain("Chrono", browser.Post("/Home/rangeSearch", ("cat", "320")).Main());
    }

    [Fact]
    public void CheckOutRecordsTheOrderedQuantitiesAndTheHistoryShowsThem()
    {
        var browser = site.LoggedIn("cara");
        var coat = AddItem("Coat", "Warm", "Women", "100");
        var scarf = AddItem("Scarf", "Warm", "Women", "15");
        // Coat's sold count starts at 4 so checkout can be seen to add to it: 4 + 2 = 6.
        site.Sql($"UPDATE item SET qSaled = 4 WHERE item_Id = {coat}");
        browser.Post("/Home/Add", ("item_Id", coat), ("quantity", "2"));
        browser.Post("/Home/Add", ("item_Id", scarf), ("quantity", "5"));
        // The cart now holds Coat x 2, Scarf x 5 and Scarf x 1, shown in this reply.
        Assert.Contains("Coat - 100 x 2", browser.Post("/Home/Add", ("item_Id", scarf), ("quantity", "1")));
        // index=2 removes the third line, Scarf x 1, so cart indexes start at zero.
        var cart = browser.Get("/Home/RemoveCartItem?index=2");
        Assert.Contains("Scarf - 15 x 5", cart);
        Assert.DoesNotContain("x 1", cart);
        // Only one order may result from checking out twice; with a second row the query below
        // would not split into an id and a total.
        browser.Get("/Home/CheckOut");
        browser.Get("/Home/CheckOut");
        var stranger = site.Browser();
        stranger.Post("/Home/Add", ("item_Id", coat), ("quantity", "1"));
        stranger.Get("/Home/CheckOut");
        // The anonymous browser's checkout must not store an order without a matching user.
        Assert.Equal("0", site.Sql("SELECT count(*) FROM \"order\" WHERE u_id NOT IN (SELECT user_Id FROM user)"));
        var order = site.Sql("SELECT o.order_Id, o.total_amount FROM \"order\" o JOIN user u ON u.user_Id = o.u_id WHERE u.name = 'cara'").Split('|');
        // Total 275 = 2 x 100 + 5 x 15; the removed Scarf x 1 is not counted.
        Assert.Equal("275", order[1]);
        // One detail row per cart line, in cart order, with subtotals stored as reals: 2 x 100 =
        // 200.0 and 5 x 15 = 75.0.
        Assert.Equal($"{coat}|2|200.0\n{scarf}|5|75.0", site.Sql($"SELECT item_id, quantity, subtotal FROM orderDetail WHERE o_id = {order[0]} ORDER BY Id"));
        // Sold counts end at 6 for Coat (4 + 2) and 5 for Scarf.
        Assert.Equal("6\n5", site.Sql($"SELECT qSaled FROM item WHERE item_Id IN ({coat}, {scarf}) ORDER BY item_Id"));
        // History links pass total_amount=-1; the detail page reached that way links back to
        // userHistory, while without that parameter it links to getAllOrders.
        Assert.Contains($"orderDetail?order_Id={order[0]}&amp;total_amount=-1", browser.Get("/Home/userHistory"));
        var lines = browser.Get($"/Admin/orderDetail?order_Id={order[0]}&total_amount=-1");
        Assert.Contains("Coat x 2 = 200", lines);
        Assert.Contains("Scarf x 5 = 75", lines);
        Assert.Contains("/Home/userHistory", lines);
        // The admin order list shows each order's link followed by the buyer's name.
        Assert.Contains($"orderDetail?order_Id={order[0]}\">Order {order[0]}</a> cara", site.LoggedIn("cody", admin: true).Get("/Admin/getAllOrders"));
        Assert.Contains("/Admin/getAllOrders", browser.Get($"/Admin/orderDetail?order_Id={order[0]}"));
    }

    [Fact]
    public void NameAndMailChecksTellTakenFromFree()
    {
        var browser = site.Browser();
        browser.Post("/Home/Verify", ("name", "dora"), ("email", "dora@shop"), ("password", "pw"));
        // nameCheck and mailCheck both read the value to check from a query parameter named cat.
        Assert.Contains("Already Exists", browser.Get("/Home/nameCheck?cat=dora"));
        Assert.Contains("Available", browser.Get("/Home/nameCheck?cat=nobody"));
        Assert.Contains("Already Registered", browser.Get("/Home/mailCheck?cat=dora@shop"));
        Assert.Contains("Available", browser.Get("/Home/mailCheck?cat=nobody@shop"));
    }

    [Fact]
    public void FilteredSearchReturnsTheMatchingItems()
    {
        var browser = site.Browser();
        var sub = site.Sql("INSERT INTO subCategory (subName) VALUES ('Jeans'); SELECT last_insert_rowid()");
        AddItem("BlueJeans", "Denim", "Men", "30", sub);
        AddItem("BlueShirt", "Denim", "Men", "20");
        AddItem("BlueCap", "Hats", "Men", "10");
        // Posts the filters and joins the name property of each JSON array element in order; "0"
        // for cat, sub_cat or brand leaves that filter unapplied.
        string Found(string cat, string subCat, string brand) => string.Join(",", JsonDocument.Parse(browser.Post("/Home/aSearch",
            ("val", "Blue"), ("cat", cat), ("sub_cat", subCat), ("brand", brand))).RootElement.EnumerateArray().Select(i => i.GetProperty("name").GetString()));
        // Brand Denim alone keeps both Denim items; BlueCap is under the Hats brand.
        Assert.Equal("BlueJeans,BlueShirt", Found("0", "0", "Denim"));
        // Category Men with the Jeans subcategory keeps only BlueJeans, the one item whose s_id is
        // set.
        Assert.Equal("BlueJeans", Found("Men", sub, "0"));
    }
}
