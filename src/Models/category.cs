/*
 * Entity for a category row, owned optionally by a brand; its subCategories set starts empty, and
 * deleteSubCategory searches it by name.
 */
namespace OnlineStore.Models
{
    using System;
    using System.Collections.Generic;
    
    public class category
    {
        public category()
        {
            this.subCategories = new HashSet<subCategory>();
        }
    
        public int category_Id { get; set; }
        public string c_name { get; set; }
        /// <summary>
        /// Nullable, so a category can be stored without any brand id.
        /// </summary>
        public Nullable<int> b_Id { get; set; }
    
        public virtual brand brand { get; set; }
        public virtual ICollection<subCategory> subCategories { get; set; }
    }
}
