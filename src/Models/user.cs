/*
 * Entity for an account; verifyLogin compares email and password against these columns, and
 * getAdmins counts type "Admin", after trimming, as an administrator.
 */
namespace OnlineStore.Models
{
    using System.Collections.Generic;
    
    public class user
    {
        public user()
        {
            this.orders = new HashSet<order>();
        }
    
        public int user_Id { get; set; }
        /// <summary>
        /// addUser refuses a new user whose name is already taken.
        /// </summary>
        public string name { get; set; }
        public string email { get; set; }
        public string password { get; set; }
        public string type { get; set; }
    
        public virtual ICollection<order> orders { get; set; }
    }
}
