/*
 * Entity for an order header written by AddOrder; total_amount holds the integer sum of its lines.
 */
namespace OnlineStore.Models
{
    using System;
    using System.Collections.Generic;
    
    public class order
    {
        public order()
        {
            this.orderDetails = new HashSet<orderDetail>();
        }
    
        public int order_Id { get; set; }
        /// <summary>
        /// Set from the ordering user's user_Id.
        /// </summary>
        public int u_id { get; set; }
        public Nullable<int> total_amount { get; set; }
        /// <summary>
        /// Stored as text, not as a date type.
        /// </summary>
        public string date { get; set; }
    
        public virtual user user { get; set; }
        public virtual ICollection<orderDetail> orderDetails { get; set; }
    }
}
