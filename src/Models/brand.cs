/*
 * Entity for a brand row; the constructor gives categories an empty set so new objects can be
 * added to it without a null check.
 */
namespace OnlineStore.Models
{
    using System.Collections.Generic;
    
    public class brand
    {
        public brand()
        {
            this.categories = new HashSet<category>();
        }
    
        public int brand_Id { get; set; }
        public string bName { get; set; }
    
        public virtual ICollection<category> categories { get; set; }
    }
}
