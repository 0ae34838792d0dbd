/*
 * Implements IFashionRepository over Entity Framework. Every method creates its own dataEntities
 * context and runs one query or change, so nothing stays tracked between calls and callers hand in
 * detached objects. The add methods for users, brands, categories and sub-categories first look
 * for a row with the same name and return false instead of saving a duplicate. Deleting a category
 * or a sub-category removes the dependent items here, before the parent row. AddOrder writes the
 * order header first and then its detail rows, reading each item's qSaled as the quantity bought.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace OnlineStore.Models
{
    public class FashionRepository : IFashionRepository
    {
        public bool addUser(user u)
        {
            dataEntities db = new dataEntities();
            // Only the name is compared, so a second user with a new name but an existing email is
            // still saved.
            if (db.users.Where(x => x.name.Equals(u.name)).Count() > 0)
            {
                return false;
            }

            else
            {
                db.users.Add(u);
                db.SaveChanges();
                return true;
            }
        }

        public bool addBrand(brand b)
        {
            dataEntities db = new dataEntities();

            // Same rule as addUser: a brand name already present returns false and nothing is
            // written.
            if (db.brands.Where(x => x.bName.Equals(b.bName)).Count() > 0)
            {
                return false;
            }
            db.brands.Add(b);
            db.SaveChanges();
            return true;
            
        }

        public bool addCategory(category c)
        {
            dataEntities db = new dataEntities();
            if (db.categories.Where(x => x.c_name.Equals(c.c_name)).Count() > 0)
            {
                return false;
            }
            db.categories.Add(c);
            db.SaveChanges();
            return true;
        }

        public bool addSubCategory(subCategory c, string cat)
        {
            dataEntities db = new dataEntities();
            // First throws InvalidOperationException when no category has this name.
            category orgC = db.categories.First(x => x.c_name.Equals(cat));
            // Names only need to be unique within one category, so "Shirts" may exist under both
            // "Men" and "Women".
            if (db.subCategories.Where(x => x.c_Id == orgC.category_Id && x.subName.Equals(c.subName)).Count() > 0)
            {
                return false;
            }
            // Any c_Id the caller set is replaced by the id of the category found by name.
            c.c_Id = orgC.category_Id;
            db.subCategories.Add(c);
            db.SaveChanges();
            return true;

        }

        public user verifyLogin(user u)
        {
            dataEntities db = new dataEntities();
            // Returns the user whose stored email and password both equal the given ones, or null
            // when no row matches.
            if (db.users.Where(x => x.email.Equals(u.email) && x.password.Equals(u.password)).Count() > 0)
            {

                return db.users.Where(x => x.email.Equals(u.email) && x.password.Equals(u.password)).First();
            }
            return null;
        }
        public List<user> getAllUsers()
        {
            dataEntities db = new dataEntities();
            return db.users.ToList();
        }

        public List<item> getAllItems()
        {
            dataEntities db = new dataEntities();
            return db.items.ToList();
        }

        public void addItem(item i)
        {
            dataEntities db = new dataEntities();
            db.items.Add(i);
            db.SaveChanges();
        }

        public void updateUser(user u)
        {
            dataEntities db = new dataEntities();
            // Marking the detached object Modified writes every column from u, including fields
            // the caller left null, to the row with u.user_Id.
            db.Entry(u).State = System.Data.Entity.EntityState.Modified;
            db.SaveChanges();
        }
        public void deleteUser(user u)
        {
            dataEntities db = new dataEntities();
            // Only user_Id is read from the argument; First throws if no user has it.
            user u1 = db.users.First(x => x.user_Id == u.user_Id);
            db.users.Remove(u1);
            db.SaveChanges();
        }
        public void deleteItem(item i)
        {
            dataEntities db = new dataEntities();
            // Order lines that point at the item are removed first, and one SaveChanges then
            // deletes them together with the item; order totals are left as they are.
            var orders = db.orderDetails.Where(x => x.item_id == i.item_Id);
            foreach (orderDetail o in orders)
            {
                db.orderDetails.Remove(o);
            }
            item i1 = db.items.First(x => x.item_Id == i.item_Id);
            db.items.Remove(i1);
            db.SaveChanges();
        }

        public void updateItem(item i)
        {
            dataEntities db = new dataEntities();
            // An unknown id gives null here, and the next line then throws NullReferenceException.
            item i1 = db.items.FirstOrDefault(x => x.item_Id == i.item_Id);
            i1.name = i.name;
            i1.brand = i.brand;
            i1.category = i.category;
            i1.subName = i.subName;
            // Only these five fields are copied; stock, qSaled, s_id and image_name keep their
            // stored values.
            i1.price = i.price;
            db.SaveChanges();
        }

        public void updateItemsQuantity(item i)
        {
            dataEntities db = new dataEntities();
            item i1 = db.items.FirstOrDefault(x => x.item_Id == i.item_Id);
            // qSaled is replaced with the given value, not added to it.
            i1.qSaled = i.qSaled;
            db.SaveChanges();
        }

        public List<item> findItems(string str)
        {
            dataEntities db = new dataEntities();
            // Each test is whole-value equality, so "Shoes" matches an item whose category is
            // "Shoes" but not one named "Running Shoes".
            var l = db.items.Where(x => x.name.Equals(str) || x.brand.Equals(str) || x.category.Equals(str)
                            || x.price.Trim().Equals(str)).ToList();
            return l;
        }

        public List<item> getAllSubItems(subCategory s)
        {
            dataEntities db = new dataEntities();
            var l = db.items.Where(x => x.s_id.Equals(s.s_Id)).ToList();
            return l;
        }
        public List<category> getAllCategories()
        {
            dataEntities db = new dataEntities();
            return db.categories.ToList();
        }

        public List<subCategory> getAllSubCategories()
        {
            dataEntities db = new dataEntities();
            return db.subCategories.ToList();
        }

        public List<brand> getAllBrands()
        {
            dataEntities db = new dataEntities();
            return db.brands.ToList();
        }

        public List<item> getLatestItems()
        {
            dataEntities db = new dataEntities();
            List<item> l = new List<item>();
            // Items are taken in the order the database returns them and added from last to first,
            // so rows A, B, C come back as C, B, A; no column is sorted on.
            for (int i = db.items.ToList().Count() - 1; i >= 0; i--)
            {
                l.Add(db.items.ToList()[i]);
            }
            return l;
        }

        public List<item> getPopularItems()
        {
            dataEntities db = new dataEntities();
            // The highest qSaled comes first.
            return db.items.OrderByDescending(x => x.qSaled).ToList();
        }

        public void deleteBrand(string name)
        {
            dataEntities db = new dataEntities();
            // First throws if no brand has this name; categories with this brand's b_Id are not
            // touched here.
            brand b = db.brands.First(x => x.bName.Equals(name));
            db.brands.Remove(b);
            db.SaveChanges();
        }

        public void deleteCategory(string name)
        {
            dataEntities db = new dataEntities();
            category c = db.categories.First(x => x.c_name.Equals(name));

            // Each ToList after SaveChanges reads the table again without the removed rows, so
            // counting down keeps the lower indices pointing at the same rows. Items go before
            // their sub-category and sub-categories before the category.
            for (int i = db.subCategories.ToList().Count() - 1; i >= 0; i--)
            {
                if (db.subCategories.ToList()[i].c_Id == c.category_Id)
                {
                    for (int j = db.items.ToList().Count() - 1; j >= 0; j--)
                    {
                        if (db.items.ToList()[j].s_id == db.subCategories.ToList()[i].s_Id)
                        {
                            db.items.Remove(db.items.ToList()[j]);
                            db.SaveChanges();
                        }
                    }
                    db.subCategories.Remove(db.subCategories.ToList()[i]);
                    db.SaveChanges();
                }
            }
            db.categories.Remove(c);
            db.SaveChanges();
        }

        public bool deleteSubCategory(string c, string s)
        {
            dataEntities db = new dataEntities();
            category orgC = db.categories.First(x => x.c_name.Equals(c));
            // The sub-category is looked up by name only inside this category; when none matches
            // orgS is null and orgS.s_Id below throws.
            subCategory orgS = orgC.subCategories.FirstOrDefault(x => x.subName.Equals(s));
            for (int i = db.items.ToList().Count() - 1; i >= 0; i--)
            {
                if (db.items.ToList()[i].s_id == orgS.s_Id)
                {
                    db.items.Remove(db.items.ToList()[i]);
                    db.SaveChanges();
                }
            }
            db.subCategories.Remove(orgS);
            db.SaveChanges();
            // Reached only when every delete succeeded, so the result is always true.
            return true;
        }
        public List<user> getAdmins()

        {
            dataEntities db = new dataEntities();
            // Trim lets padded values such as "Admin   " count as an administrator.
            return db.users.Where(x => x.type.Trim().Equals("Admin")).ToList();
        }

        public void AddOrder(List<item> itemList ,user u)
        {
            dataEntities db = new dataEntities();
            // Each item's qSaled is read as the quantity ordered and price must parse as an
            // integer: 2 × "150" plus 1 × "80" gives 380. A price like "12.50" throws
            // FormatException, and a null qSaled throws on the cast.
            int total = 0;
            foreach (item i in itemList)
            {
                total += (int)i.qSaled * int.Parse(i.price);
            }

            //order Table
            order o1 = new order()
            {
                date = "" + DateTime.Now,
                u_id = u.user_Id,
                total_amount = total
            };
            // The header is saved before its lines so that order_Id has been generated when the
            // detail rows refer to it; date stores DateTime.Now as text in the server's culture.
            db.orders.Add(o1);
            db.SaveChanges();

            //orderDetail Table
            orderDetail od = new orderDetail();
            foreach (item i in itemList)
            {
                od.item_id = i.item_Id;
                // Each line's subtotal is the same product that was added to total above.
                od.subtotal = (int)i.qSaled * int.Parse(i.price);
                od.quantity = i.qSaled;
                od.o_id = o1.order_Id;
                db.orderDetails.Add(od);
                db.SaveChanges();
            }
        }

        public List<order> getOrders()
        {
            dataEntities db = new dataEntities();
            return db.orders.ToList();
        }

        public List<brand> getBrands(brand b)
           {
            dataEntities db = new dataEntities();
            // When brands are only ever added through addBrand, this list holds at most one entry.
            return db.brands.Where(x => x.bName.Equals(b.bName)).ToList();
        }
    }
}
