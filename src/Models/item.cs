/*
 * Entity for a store item, validated through the attributes in MyFashion. Price and stock are kept
 * as text. qSaled serves as a running sold count in updateItemsQuantity and getPopularItems, but
 * as one order line's quantity in AddOrder.
 */
namespace OnlineStore.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(MyFashion))]
    public class item
    {
        public item()
        {
            this.orderDetails = new HashSet<orderDetail>();
        }
    
        public int item_Id { get; set; }
        public string name { get; set; }
        public string brand { get; set; }
        public string category { get; set; }
        public string subName { get; set; }
        public string price { get; set; }
        public string stock { get; set; }
        public Nullable<int> qSaled { get; set; }
        /// <summary>
        /// s_id is what getAllSubItems and the sub-category and category deletes match on; brand,
        /// category and subName are separate text values that updateItem rewrites.
        /// </summary>
        public Nullable<int> s_id { get; set; }
    
        public string image_name { get; set; }

        public virtual subCategory subCategory { get; set; }
        public virtual ICollection<orderDetail> orderDetails { get; set; }

    }
}
