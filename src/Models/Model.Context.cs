/*
 * Database-first Entity Framework context whose connection string and model mapping come from the
 * dataEntities entry in the application config.
 */
namespace OnlineStore.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class dataEntities : DbContext
    {
        public dataEntities()
            : base("name=dataEntities")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here stops Code First from building a model by convention, so the context
            // works only with the mapping loaded through that connection string.
            throw new UnintentionalCodeFirstException();
        }
    
        public DbSet<brand> brands { get; set; }
        public DbSet<category> categories { get; set; }
        public DbSet<item> items { get; set; }
        public DbSet<order> orders { get; set; }
        public DbSet<orderDetail> orderDetails { get; set; }
        public DbSet<subCategory> subCategories { get; set; }
        public DbSet<user> users { get; set; }
    }
}
