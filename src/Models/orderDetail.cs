/*
 * Entity for one order line linking an item to an order through item_id and o_id; subtotal is
 * quantity times the integer unit price.
 */
namespace OnlineStore.Models
{
    using System;
    
    public class orderDetail
    {
        public int Id { get; set; }
        public int item_id { get; set; }
        public Nullable<double> subtotal { get; set; }
        public Nullable<int> quantity { get; set; }
        public int o_id { get; set; }
    
        public virtual item item { get; set; }
        public virtual order order { get; set; }
    }
}
