/*
 * An ASP.NET MVC storefront controller that renders catalog pages from a repository and an entity
 * context, and registers and logs in users, keeping the logged-in user in Session["user"]. It also
 * keeps a per-session cart as two parallel session lists, "cart" holding items and "quantities"
 * holding ints, where quantities[n] belongs to cart[n]. Add appends to both lists, RemoveCartItem
 * removes the same index from each, and CheckOut pairs them by index to record an order. Small
 * endpoints return HTML fragments for name and email availability and JSON for filtered search.
 */
using OnlineStore.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace OnlineStore.Controllers
{
    public class HomeController : Controller
    {
        private static user currentUser = new user();
        /// <summary>
        /// Static, so one list is shared by every request and user; Logout replaces it.
        /// </summary>
        public static List<item> cartList = new List<item>();
        private int counter;
        private IFashionRepository repo;
        public int userID;
        /// <summary>
        /// Entity context created once per controller instance; Index, Verify, VerifyLogin and
        /// rangeSearch read from it.
        /// </summary>
        dataEntities fx = new dataEntities();
        /// <summary>
        /// Static like cartList and also reset by Logout.
        /// </summary>
        private static List<int> qList= new List<int>();
        
        
        /// <summary>
        /// The ViewBag lists are filled at construction, so the view of every action on this
        /// controller gets the brand, latest, popular, category and subcategory lists.
        /// </summary>
        public HomeController(IFashionRepository repository)
        {
            repo = repository;
            ViewBag.brandsList = repo.getAllBrands();
            ViewBag.LatestItemsList = repo.getLatestItems();
            ViewBag.PopularItemsList = repo.getPopularItems();
            ViewBag.catList = repo.getAllCategories();
            ViewBag.subList = repo.getAllSubCategories();
        }
        public ActionResult Index()
        {
            return View(fx.categories.ToList());
        }

        [HttpPost]
        public ActionResult Verify(user u)
        {
            
            // When addUser returns false, the Index view gets the "alreadyexists" flag; both
            // outcomes re-render Index with the category list.
            if (repo.addUser(u))
            {
                ViewBag.info = "user registered successfully!";
            }
            else
            {
                ViewBag.info = "alreadyexists";
                
            }
            return View("Index", fx.categories.ToList());
        }

        [HttpPost]
        public ActionResult VerifyLogin(user u)
        {
            user usr = repo.verifyLogin(u);
            if (usr != null)
            {
                ViewBag.login = "success";
                // CheckOut and userHistory later read this session entry.
                Session["user"] = usr;
            }
            else
            {
                ViewBag.login = "failed";
            }
            return View("Index", fx.categories.ToList());
        }


        public ActionResult Logout()
        {
            // The static lists are shared across users, so one logout resets them for everyone;
            // Session.Clear also drops this user's cart and quantities.
            cartList = new List<item>();
            qList = new List<int>();
            Session["user"] = null;
            Session.Clear();
            Session.Abandon();
            return View("Index", repo.getAllCategories().ToList());
        }

        public ActionResult About()
        {
            return View();
        }

        public ActionResult Men()
        {
            return View(repo.getAllItems());
        }

        public ActionResult Contact()
        {
            return View();
        }

        public ActionResult Women()
        {
            return View(repo.getAllItems());
        }

        public ActionResult Watches()
        {
            return View(repo.getAllItems());
        }

        public ActionResult Kids()
        {
            return View(repo.getAllItems());
        }

        public ActionResult Shoes()
        {
            return View(repo.getAllItems());
        }

        public ActionResult Belts()
        {
            return View(repo.getAllItems());
        }

        [HttpPost]
        public ActionResult Search()
        {
            var str = Request["str"];
            // findItems runs twice, once for the empty check and once for the model.
            if (repo.findItems(str).Count() < 1)
            {
                ViewBag.info = "notfound";
            }
            return View(repo.findItems(str));
        }

        public ActionResult AddToCart(item it)
        {
            return View(it);
        }


        [HttpPost]
        public ActionResult Add(item t)
        {
            // A fresh context loads the item, so qSaled starts from its stored value, e.g. null
            // becomes 0, and adding quantity 3 makes it 3.
            dataEntities fn = new dataEntities();
            var item = fn.items.FirstOrDefault(x => x.item_Id == t.item_Id);
            var cart = SessionCart();
            var quantities = SessionQuantities();
            int q=0;
            // A blank quantity adds nothing but still shows the cart; the same item added twice
            // becomes two separate entries.
            if (Request["quantity"].Trim() != "")
            {
                q = int.Parse(Request["quantity"].Trim());
                if (item.qSaled == null)
                    item.qSaled = 0;
                // The incremented qSaled stays on the cart entry and reaches
                // repo.updateItemsQuantity at checkout.
                item.qSaled += q;
                cart.Add(item);
                quantities.Add(q);
            }

            ViewBag.q = quantities;
            return View("MyCart", cart);

        }

        /// <summary>
        /// Lazily creates and stores the list, so later changes to the returned list persist in
        /// session without reassigning it.
        /// </summary>
        private List<item> SessionCart()
        {
            var list = Session["cart"] as List<item>;
            if (list == null)
            {
                list = new List<item>();
                Session["cart"] = list;
            }
            return list;
        }

        private List<int> SessionQuantities()
        {
            var list = Session["quantities"] as List<int>;
            if (list == null)
            {
                list = new List<int>();
                Session["quantities"] = list;
            }
            return list;
        }

        

        public ActionResult RemoveCartItem()
        {
            var cart = SessionCart();
            var quantities = SessionQuantities();
            var index=0;
            // With no "index" in the request, the first entry is removed.
            if(Request["index"]!=null)
                index= int.Parse(Request["index"].Trim());
            cart.RemoveAt(index);
            // The count check keeps a shorter quantities list from throwing; e.g. cart [A,B,C] and
            // quantities [2,5,1] with index 1 become [A,C] and [2,1].
            if (index < quantities.Count)
                quantities.RemoveAt(index);
            ViewBag.q = quantities;
            return View("MyCart", cart);

        }

        public ActionResult CheckOut()
        {
            var cart = SessionCart();
            var usr = Session["user"] as user;
            // Checking out requires a logged-in user; anyone else is sent to Index with the cart
            // untouched.
            if (usr == null)
                return RedirectToAction("Index");
            var quantities = SessionQuantities();
            foreach(var it in cart)
            {
                repo.updateItemsQuantity(it);

            }
            if (cart.Count > 0)
                repo.AddOrder(cart.Select((it, n) => new item { item_Id = it.item_Id, price = it.price, qSaled = quantities[n] }).ToList(), usr);
            // Only the session entries are removed; the local references still render the
            // purchased cart in the confirmation view.
            Session.Remove("cart");
            Session.Remove("quantities");
            ViewBag.q = quantities;
            return View("MyCart", cart);
        }


        public ActionResult MyCart()
        {
            ViewBag.q = SessionQuantities();
            return View(SessionCart());
        }


        public ActionResult Footer()
        {

            return View();
        }

        /// <summary>
        /// The filter travels in ViewBag while the view receives every item.
        /// </summary>
        public ActionResult getSubCategory(subCategory s)
        {
            ViewBag.sub = s;
            return View(repo.getAllItems());


        }

        public ActionResult getBrand(brand b)
        {
            
            ViewBag.brand = b;
            return View(repo.getAllItems());
        }

        public ActionResult rangeSearch()
        {
            
            // The "cat" field carries the value matched exactly against item price.
            var price = Request["cat"];
            var items = fx.items.Where(x => x.price == price).ToList();
            return View("itemsFound",items);


        }
         public ActionResult li()
        {

         return View("latest");
        }


        public ActionResult userHistory()
        {
            // Without a logged-in user the view gets an empty user; getOrders takes no user
            // argument.
            ViewBag.currentUser = Session["user"] as user ?? new user();
            var orders= repo.getOrders();
            return View(orders);
        }

        public ActionResult category()
        {
            dataEntities fn = new dataEntities();
            // "cat" here is a numeric category id, and the subcategories whose c_Id equals it are
            // listed.
            var c = int.Parse(Request["cat"]);
            List<subCategory> Lists = fn.subCategories.Where(x => x.c_Id == c).ToList();
           return View("subCats",Lists);
        }

        /// <summary>
        /// Returns an HTML fragment for an availability check; empty input returns an empty string.
        /// Stored names are trimmed but the input is not.
        /// </summary>
        public string nameCheck()
        {
            dataEntities fn = new dataEntities();
            var str = Request["cat"];
            if (str != "")
            {
                var usr = fn.users.FirstOrDefault(x => x.name.Trim().Equals(str));
                if (usr != null)
                {
                    return "<div style=\"color:red\">User Name Already Exists!</div>";
                }
                else
                {
                    return "<div style=\"color:green\">User Name Available!</div>";
                }
            }
            
             return "";
            
        }

        public string mailCheck()
        {
            dataEntities fn = new dataEntities();
            var str = Request["cat"];
            if (str != "")
            {
                // Unlike nameCheck, both the stored email and the input are trimmed before
                // comparing.
                var users = fn.users.Where(x => x.email.Trim().Equals(str.Trim()));
                int count = users.Count();
                if (count > 0)
                {
                    return "<div style=\"color:red\">Email Already Registered!</div>";
                }
                else
                {
                    return "<div style=\"color:green\">Email Available!</div>";
                }
            }

            return "";
        }

        //Ajax JQuery Search Method
        public JsonResult aSearch(string val="",string cat="",string sub_cat="",string brand="")
        {
            dataEntities fn = new dataEntities();
            List<item> items = new List<item>();
            int sub;
            int.TryParse(sub_cat, out sub);
            if (cat.Equals("0") && brand.Equals("0"))
            {
               items = repo.findItems(val);
            }
            else if (cat.Equals("0") && !(brand.Equals("0")))
            {
               items = fn.items.Where(x => x.brand.Equals(brand) && x.name.Contains(val)).ToList();
            }
            else if (!(cat.Equals("0")) && (sub!=0) && (brand.Equals("0")))
            {
                items = fn.items.Where(x => x.category.Equals(cat) && x.s_id == sub && x.name.Contains(val)).ToList();
            }
            else if (!(cat.Equals("0")) && (sub != 0) && !(brand.Equals("0")))
            {
                items = fn.items.Where(x => x.category.Equals(cat) && x.brand.Equals(brand) &&  x.s_id == sub && x.name.Contains(val)).ToList();
            }
            else if (!(cat.Equals("0")) && (sub == 0) && !(brand.Equals("0")))
            {
                items = fn.items.Where(x => x.category.Equals(cat) && x.brand.Equals(brand) && x.name.Contains(val)).ToList();
            }
            else if (!(cat.Equals("0")) && (sub == 0) && (brand.Equals("0")))
            {
                items = fn.items.Where(x => x.category.Equals(cat) && x.name.Contains(val)).ToList();
            }

            // Projects seven fields to anonymous objects. Without JsonRequestBehavior.AllowGet,
            // MVC refuses to serve this result to GET requests.
            return Json(items.Select(x => new { x.item_Id, x.name, x.brand, x.category, x.subName, x.price, x.stock }));
        }
    }
}
