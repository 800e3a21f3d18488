/*
 * Entity Framework database context exposing feedback, item and user sets, configured by the
 * connection string named ShoppingSiteEntities2.
 */
namespace Selriren.Models
{
    using System.Data.Entity;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.Infrastructure;

    public partial class ShoppingSiteEntities2 : DbContext
    {
        public ShoppingSiteEntities2()
            : base("name=ShoppingSiteEntities2")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The model comes from the connection string's mapping metadata; throwing here stops
            // Entity Framework from building one by Code First convention.
            throw new UnintentionalCodeFirstException();
        }
    
        public DbSet<FeedBack> FeedBacks { get; set; }
        public DbSet<Item> Items { get; set; }
        public DbSet<User> Users { get; set; }
    }
}
