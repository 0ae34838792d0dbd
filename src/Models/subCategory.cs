/*
 * Entity for a sub-category linked to its category through c_Id; addSubCategory fills c_Id from
 * the parent's name and keeps subName unique within that parent.
 */
namespace OnlineStore.Models
{
    using System;
    using System.Collections.Generic;
    
    public class subCategory
    {
        public subCategory()
        {
            this.items = new HashSet<item>();
        }
    
        public int s_Id { get; set; }
        public string subName { get; set; }
        public Nullable<int> no_of_items { get; set; }
        /// <summary>
        /// Nullable, but addSubCategory always sets it.
        /// </summary>
        public Nullable<int> c_Id { get; set; }
    
        public virtual category category { get; set; }
        public virtual ICollection<item> items { get; set; }
    }
}
