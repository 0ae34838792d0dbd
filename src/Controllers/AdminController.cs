/*
 * An ASP.NET MVC controller for store administration that works with brands, categories,
 * subcategories, items, users, admins and orders. Every action except orderDetail first calls
 * IsAdmin and sends anyone else to Home/Index. Most reads and writes go through the injected
 * IFashionRepository. A few actions open their own dataEntities context for direct queries. After
 * a change, actions render the target view directly instead of redirecting, so each one re-queries
 * the lists and counts that view reads from ViewBag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using OnlineStore.Models;

namespace OnlineStore.Controllers
{
    public class AdminController : Controller
    {
        /// <summary>
        /// Injected data access shared by every action; it is assigned only in the constructor.
        /// </summary>
        IFashionRepository repo;
        public AdminController(IFashionRepository repository)
        {
            repo = repository;

            // These ViewBag lists are filled when the controller is constructed, so they exist
            // before any action runs; several actions later overwrite brandsList with a fresh
            // query.
            ViewBag.brandsList = repo.getAllBrands();
            ViewBag.LatestItemsList = repo.getLatestItems();
            ViewBag.PopularItemsList = repo.getPopularItems();
            ViewBag.catList = repo.getAllCategories();
      
        }

        private bool IsAdmin()
        {
            // The "as" cast yields null when no user is in the session or the value is some other
            // type, and that counts as not admin.
            var u = Session["user"] as user;
            // Trim lets a padded stored type such as "Admin  " match, but Equals is
            // case-sensitive, so "admin" is rejected.
            return u != null && u.type != null && u.type.Trim().Equals("Admin");
        }

        public ActionResult Index()
        {
            if (IsAdmin())
            {
                // The dashboard counts come from materialising the full user and item lists and
                // counting them; Additem refills the same two values because it renders this view
                // too.
                ViewBag.no_of_users = repo.getAllUsers().ToList().Count();

                ViewBag.no_of_Products = repo.getAllItems().ToList().Count();
                return View();
            }
            else
                return RedirectToAction("Index", "Home");
        }

        public ActionResult AddProduct()
        {
            if (IsAdmin())
            {
                ViewBag.categoriesList = repo.getAllCategories();
                ViewBag.brandsList = repo.getAllBrands();
                // The view's model is the subcategory list, while its category and brand choices
                // travel in ViewBag.
                return View(repo.getAllSubCategories().ToList());
            }
            else
                return RedirectToAction("Index", "Home");
        }

        public ActionResult AddBrand()
        {
            if (IsAdmin())
            {
                ViewBag.brandsList = repo.getAllBrands();
                return View();
            }
            else
                return RedirectToAction("Index", "Home");
        }

        public ActionResult AddBrandItem(brand b)
        {
            if (IsAdmin())
            {
                // A false result from addBrand sets info to "failed" for the view; on success info
                // stays unset. The list is then re-fetched so a new brand shows on the redisplayed
                // form.
                if (repo.addBrand(b) == false)
                    ViewBag.info = "failed";
                ViewBag.brandsList = repo.getAllBrands();
                return View("AddBrand");

            }
            else
                return RedirectToAction("Index", "Home");
        }

        public ActionResult AddCategory()
        {
            if (IsAdmin())
            {
                ViewBag.categoryList = repo.getAllCategories();
                return View();
            }
            else
                return RedirectToAction("Index", "Home");
        }


        public ActionResult AddCategoryItem(category c)
        {
            if (IsAdmin())
            {
                // Same pattern as AddBrandItem: a failure flag for the view, then a fresh list for
                // the redisplayed AddCategory form.
                if (repo.addCategory(c) == false)
                    ViewBag.info = "failed";
                ViewBag.categoryList = repo.getAllCategories();
                return View("AddCategory");

            }
            else
               return RedirectToAction("Index", "Home");
        }

        public ActionResult AddSubCategory()
        {
            if (IsAdmin())
            {
                // The model, the parent categories, comes from a separate context, while the
                // existing subcategories come from the repository.
                dataEntities db = new dataEntities();
            ViewBag.subCategoryList = repo.getAllSubCategories();
            return View(db.categories.ToList());
            }
            else
                return RedirectToAction("Index", "Home");
        }


       public ActionResult AddSubCategoryItem(subCategory c)
        {
            if (IsAdmin())
            {
                // The parent category name arrives in a separate form field "cat" and is passed to
                // addSubCategory alongside the bound subCategory.
                string cat = Request["cat"];
                dataEntities db = new dataEntities();
                if (repo.addSubCategory(c,cat) == false)
                    ViewBag.info = "failed";
                ViewBag.subCategoryList = repo.getAllSubCategories();
                return View("AddSubCategory", db.categories.ToList());

            }
            else
                return RedirectToAction("Index", "Home");
        }

        public ActionResult Profile()
        {
            if (IsAdmin())
                return View();
            else
                return RedirectToAction("Index", "Home");
        }

        public ActionResult Additem(item it)
        {
            if (IsAdmin())
            {
                dataEntities d = new dataEntities();
                int new_id;
                // The number used for image names is one more than the current highest item_Id, or
                // 1 for an empty table. With ids 3 and 7 it is 8.
                if (d.items.Count() == 0)
                {
                    new_id = 1;
                }
                else
                {
                    new_id = d.items.Max(x => x.item_Id) + 1;
                }

                // Each uploaded file is saved before the item is stored, using the 1-based upload
                // position. With new_id 8, two files become ~/Files/8_img_1.jpg and
                // ~/Files/8_img_2.jpg; the extension is .jpg whatever was uploaded.
                for (int i = 0; i < Request.Files.Count; i++)
                {
                    var file = Request.Files[i];
                    file.SaveAs(Server.MapPath("~/Files/" + new_id + "_img_" + (i + 1) + ".jpg"));
                    it.image_name = "";
                }

                // The subcategory is matched by exact name, and First throws
                // InvalidOperationException when no subcategory has that name, so nothing is added
                // in that case.
                subCategory s = d.subCategories.First(x => x.subName.Equals(it.subName));

                // Only the foreign key s_id is set from the matched subcategory before addItem.
                it.s_id = s.s_Id;
                repo.addItem(it);
                ViewBag.no_of_users = repo.getAllUsers().ToList().Count();

                ViewBag.no_of_Products = repo.getAllItems().ToList().Count();

                return View("Index");
            }
            else
                return RedirectToAction("Index", "Home");
        }

        public ActionResult Products()
        {
            if (IsAdmin())
            {
                return View(repo.getAllItems());
            }
            else
                return RedirectToAction("Index", "Home");
        }
       

        public ActionResult Users()
        {
            if (IsAdmin())
            {
                return View(repo.getAllUsers());
            }

            else
                return RedirectToAction("Index", "Home");
        }

        /// <summary>
        /// Renders the edit form from the user values bound from the request; nothing is loaded
        /// from storage here.
        /// </summary>
        public ActionResult UpdateUser(user u)
        {
            if (IsAdmin())
            {
                return View(u);
            }
            else
                return RedirectToAction("Index", "Home");
        }

        public ActionResult UpdateSave(user u)
        {
            if (IsAdmin())
            {
                repo.updateUser(u);
                // After the update, the Users view is rendered with a fresh list, so the URL stays
                // on UpdateSave.
                return View("Users",repo.getAllUsers());
            }
            else
                return RedirectToAction("Index", "Home");
        }

        /// <summary>
        /// Deletes are accepted only as POSTs carrying a valid anti-forgery token.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult DeleteUser(user u)
        {
            if (IsAdmin())
            {
                repo.deleteUser(u);
                return View("Users",repo.getAllUsers());
            }
            else
                return RedirectToAction("Index", "Home");
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult DeleteItem(item i)
        {
            if (IsAdmin())
            {
                repo.deleteItem(i);
                return View("Products", repo.getAllItems());
            }
            else
                return RedirectToAction("Index", "Home");
        }



        public ActionResult Remove()
        {
            if (IsAdmin())
            {
                ViewBag.brandsList = repo.getAllBrands();
                ViewBag.categoryList = repo.getAllCategories();
                ViewBag.subcategoryList = repo.getAllSubCategories();
                return View();
            }
            else
                return RedirectToAction("Index", "Home");
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult DeleteSelected()
        {
            if (IsAdmin())
            {
                // The submit button that was pressed (b, c or sc) picks what to delete. The checks
                // run in that order and at most one branch runs. With none of them, nothing is
                // deleted and the lists are simply refreshed.
                if (Request["b"] != null)
                {
                    repo.deleteBrand(Request["brand"]);
                    // bDel, cDel and sDel tell the Remove view which kind of delete ran.
                    ViewBag.info = "bDel";
                }
                else if (Request["c"] != null)
                {
                    repo.deleteCategory(Request["category"]);
                    ViewBag.info = "cDel";
                }
                else if (Request["sc"] != null)
                {
                    // A subcategory is identified by its parent category name plus its own name.
                    string cat = Request["gcategory"];
                    string subName = Request["subName"];
                    repo.deleteSubCategory(cat, subName);
                    ViewBag.info = "sDel";
                }
                // The lists are refilled after the delete so the removed entry no longer appears.
                ViewBag.subcategoryList = repo.getAllSubCategories();
                ViewBag.brandsList = repo.getAllBrands();
                ViewBag.categoryList = repo.getAllCategories();
                return View("Remove");
            }
            else
                return RedirectToAction("Index", "Home");
        }

        public ActionResult UpdateItem(item i)
        {
            if (IsAdmin()) {
                return View(i); }
            else
                return RedirectToAction("Index", "Home");
        }

        /// <summary>
        /// Saves the bound item and re-renders the Products list rather than redirecting.
        /// </summary>
        public ActionResult UpdateItemSave(item i)
        {
            if (IsAdmin())
            {
                repo.updateItem(i);
                return View("Products", repo.getAllItems());
            }
            else
                return RedirectToAction("Index", "Home");
        }

        public ActionResult ManageAdmins()
        {
            if (IsAdmin())
                return View(repo.getAdmins());
            else
                return RedirectToAction("Index", "Home");
        }

        public ActionResult AddAdmin()
        {
            if (IsAdmin())
                return View();
            else
                return RedirectToAction("Index", "Home");
        }

        public ActionResult AddAdminBack(user u)
        {
            if (IsAdmin())
            {
                // The posted user is passed straight to addUser, then the empty AddAdmin form is
                // shown again.
                repo.addUser(u);
                return View("AddAdmin");
            }
            else
                return RedirectToAction("Index", "Home");
        }

        public ActionResult getAllOrders()
        {
            if (IsAdmin())
            {
                return View(repo.getOrders());
            }
            else
                return RedirectToAction("Index", "Home");
        }

        public ActionResult orderDetail(order o)
        {
            // This action only needs a signed-in user of any type, not an admin.
            if (Session["user"] != null)
            {
                dataEntities db = new dataEntities();
                // It loads the detail rows whose o_id equals the posted order_Id.
                List<orderDetail> mylist = db.orderDetails.Where(x => x.o_id == o.order_Id).ToList();
                // A posted total_amount of -1 sets ViewBag.val for the view to test.
                if (o.total_amount == -1)
                {
                    ViewBag.val = "abc";
                }
                return View(mylist);
            }
            else
                return RedirectToAction("Index", "Home");
        }

        public ActionResult category()
        {
            if (IsAdmin())
            {
                dataEntities db = new dataEntities();
                // The category name comes from the request field "cat" and must match c_name
                // exactly.
                string cat = Request["cat"];
                category c = db.categories.FirstOrDefault(x => x.c_name.Equals(cat));
                List<subCategory> mylist = db.subCategories.Where(x => x.c_Id == c.category_Id).ToList();
                // The matching subcategories are rendered with the subCats view, not a view named
                // after this action.
                return View("subCats", mylist);
            }
            else
                return RedirectToAction("Index", "Home");
        }
	}
}
