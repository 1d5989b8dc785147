/*
 * Defines the Entity Framework Core context: one DbSet per stored model, the MariaDB connection
 * with lazy-loading proxies, and model-wide conventions. The connection string is read each time a
 * context configures itself. A change to the environment variable therefore affects contexts
 * created afterwards, which is how the test Database class redirects the program to a test
 * database.
 */
using System;
using Dravovel.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Conventions;

namespace Dravovel.Db
{
    /// <summary>
    /// The program's database: MariaDB through Pomelo, connection string from DRAVOVEL_DB.
    /// </summary>
    public class DravovelDb : DbContext
    {
        /// <summary>
        /// This property is evaluated on every access and is not cached. When the variable is not
        /// set, a built-in local default is used.
        /// </summary>
        public static string ConnectionString =>
            Environment.GetEnvironmentVariable("DRAVOVEL_DB")
            ?? "Server=localhost;Database=dravovel;User=dravovel;Password=dravovel";

        public DbSet<BaseProduct> BaseProducts { get; set; }
        public DbSet<Customer> Customers { get; set; }
        public DbSet<DbInfo> DbInfos { get; set; }
        public DbSet<FabricCategory> FabricCategories { get; set; }
        public DbSet<FabricCategoryItem> FabricCategoryItems { get; set; }
        public DbSet<Fabric> Fabrics { get; set; }
        public DbSet<MaterialCategory> MaterialCategories { get; set; }
        public DbSet<Material> Materials { get; set; }
        public DbSet<OrderNumber> OrderNumbers { get; set; }
        public DbSet<OrderedFabric> OrderedFabrics { get; set; }
        public DbSet<OrderedProduct> OrderedProducts { get; set; }
        public DbSet<Order> Orders { get; set; }
        public DbSet<PriceRecord> PriceRecords { get; set; }
        public DbSet<ProductCategory> ProductCategories { get; set; }
        public DbSet<ProductEx2> ProductExs { get; set; }
        public DbSet<ProductInstance> ProductInstances { get; set; }
        public DbSet<ProductLabel> ProductLabels { get; set; }
        public DbSet<ProductPartSize> ProductPartSizes { get; set; }
        public DbSet<ProductPart> ProductParts { get; set; }
        public DbSet<ProductProperty> ProductProperties { get; set; }
        public DbSet<ProductPropertyGroup> ProductPropertyGroups { get; set; }
        public DbSet<ProductSize> ProductSizes { get; set; }
        public DbSet<ProductType> ProductTypes { get; set; }
        public DbSet<ProductionPlanNumber> ProductionPlanNumbers { get; set; }
        public DbSet<Product> Products { get; set; }
        public DbSet<ReadyProductLabel> ReadyProductLabels { get; set; }
        public DbSet<CustomerStore> Stores { get; set; }
        public DbSet<WorksheetNumber> WorksheetNumbers { get; set; }
        public DbSet<Worksheet> Worksheets { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Lazy loading applies only to virtual navigations. Non-virtual ones are ignored
            // instead of making proxy creation throw, so they must be loaded with Include, as the
            // screens do. The server version is given explicitly, so the provider does not have to
            // connect to detect it.
            optionsBuilder
                .UseLazyLoadingProxies(o => o.IgnoreNonVirtualNavigations())
                .UseMySql(ConnectionString, new MariaDbServerVersion(new Version(10, 11)));
        }

        /// <summary>
        /// These conventions apply to the whole model. With precision 18,2 a value has at most 16
        /// digits before the point, and 1234.5 is stored and read back as 1234.50.
        /// </summary>
        protected override void ConfigureConventions(ModelConfigurationBuilder configurationBuilder)
        {
            // The models were written without nullable annotations: only [Required] makes a column required.
            configurationBuilder.Conventions.Remove(typeof(NonNullableReferencePropertyConvention));
            configurationBuilder.Conventions.Remove(typeof(NonNullableNavigationConvention));
            // Prices and quantities are stored as decimal(18,2).
            configurationBuilder.Properties<decimal>().HavePrecision(18, 2);
        }
    }
}
