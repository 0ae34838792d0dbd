/*
 * Metadata-only class whose attributes MetadataType applies to item; its properties mirror item's
 * by name, and only the Required checks on name and price add validation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace OnlineStore.Models
{
    public class MyFashion
    {
        public int item_Id { get; set; }
        [Required]
        public string name { get; set; }
        public string brand { get; set; }
        public string category { get; set; }
        public string subName { get; set; }
        /// <summary>
        /// Required rejects only null, empty or whitespace text; "12.50" passes here but fails
        /// int.Parse in AddOrder.
        /// </summary>
        [Required]
        public string price { get; set; }
        public string stock { get; set; }
        public Nullable<int> qSaled { get; set; }
        public Nullable<int> s_id { get; set; }
        public string image_name { get; set; }
    }
}
