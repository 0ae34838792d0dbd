/*
 * Declares the data operations over users, catalog entries and orders that FashionRepository
 * implements. The bool-returning add methods give false when an entry with the same name already
 * exists, while updates and most deletes report nothing back.
 */
using System.Collections.Generic;
using System.Web;

namespace OnlineStore.Models
{
    public interface IFashionRepository
    {
        user verifyLogin(user u);
        List<user> getAllUsers();
        List<item> getAllItems();
        List<item> getAllSubItems(subCategory s);

        void addItem(item i);
        void deleteItem(item i);
        void updateItem(item i);
        void updateItemsQuantity(item i);
        bool addUser(user u);
        void updateUser(user u);
        void deleteUser(user u);

        bool addBrand(brand b);
        bool addCategory(category c);
        /// <summary>
        /// cat names the parent category; the new sub-category must be unique only within it.
        /// </summary>
        bool addSubCategory(subCategory c, string cat);
        List<item> findItems(string str);
        List<category> getAllCategories();
        List<subCategory> getAllSubCategories();
        List<brand> getAllBrands();
        List<item> getLatestItems();
        List<item> getPopularItems();
        List<user> getAdmins();
        List<order> getOrders();
        List<brand> getBrands(brand b);

        void deleteBrand(string name);
        void deleteCategory(string name);
        bool deleteSubCategory(string c, string s);
        /// <summary>
        /// Each entry in itemList carries the ordered quantity in qSaled and an integer unit price
        /// as text.
        /// </summary>
        void AddOrder(List<item> itemList , user u);
    }
}
