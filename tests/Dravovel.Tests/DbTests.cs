/*
 * Runs against the test database from Database.Fresh, with each phase in a separate context so
 * that assertions read stored rows. The first test saves an order graph by adding only the ordered
 * product and reads it back. The second checks two-decimal price storage, and the third checks
 * that Helpers.DbAction runs its action on a working context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dravovel.Models;
using Dravovel.Supplementary;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace Dravovel.Tests
{
    public class DbTests
    {
        [Fact]
        public void SavesAndReadsBackAnOrderGraph()
        {
            int orderId;
            using (var db = Database.Fresh())
            {
                var customer = new Customer { Name = "Bútor Kft", Email = "a@b.hu", BillingAddress = "Pécs", TaxNumber = "123" };
                customer.Stores = new List<CustomerStore> { new CustomerStore { Name = "Bolt", DeliveryAddress = "Szeged", Customer = customer } };
                var category = new FabricCategory { Name = "A", Priority = 1 };
                var fabric = new Fabric { Name = "Szürke", Category = category };
                var product = new ProductEx2 { Name = "Kanapé 160" };
                var order = new Order { OrderNumber = "DRAVOVEL26-00001", Customer = customer, Date = DateTime.Now, ShippingAddress = "Szeged" };
                var ordered = new OrderedProduct
                {
                    Name = product.Name, Quantity = 2, Price = 100, Order = order, Product = product,
                    OrderedFabrics = new List<OrderedFabric> { new OrderedFabric { Fabric = fabric, Index = 0 } },
                    ProductInstances = new List<ProductInstance> { new ProductInstance { Index = 0 }, new ProductInstance { Index = 1 } },
                };
                // Adding only the ordered product also inserts everything reachable from it: the
                // order, customer, store, fabric, fabric category, product and instances.
                db.OrderedProducts.Add(ordered);
                db.SaveChanges();
                orderId = order.Id;
            }
            using (var db = Database.Fresh())
            {
                var order = db.Orders.Include(o => o.Customer).Single(o => o.Id == orderId);
                // Stores is not named in the Include; it is read here while the context is still
                // open.
                Assert.Equal("Szeged", order.Customer.Stores.Single().DeliveryAddress);
                var ordered = db.OrderedProducts.Include(o => o.OrderedFabrics).ThenInclude(f => f.Fabric)
                    .Include(o => o.ProductInstances).Include(o => o.Product).Single(o => o.Order.Id == orderId);
                // Assert.Same passes only if order.Products yields the very instance loaded by the
                // second query, so both queries resolve to one tracked object.
                Assert.Same(ordered, order.Products.Single());
                Assert.Equal("Szürke", ordered.OrderedFabrics.Single().Fabric.Name);
                Assert.Equal(2, ordered.ProductInstances.Count);
                Assert.Equal("Kanapé 160", ordered.Product.Name);
                // IsSelected is not mapped: it reads null after loading, and the model has no
                // property for it.
                Assert.Null(order.IsSelected);
                Assert.Null(db.Model.FindEntityType(typeof(Order))!.FindProperty(nameof(Order.IsSelected)));
            }
        }

        [Fact]
        public void PricesReadBackWithTwoDecimals()
        {
            int id;
            using (var db = Database.Fresh())
            {
                var record = new PriceRecord { Price = 1234.5m, ValidFrom = DateTime.Now, FabricPriority = 1 };
                db.PriceRecords.Add(record);
                db.SaveChanges();
                id = record.Id;
            }
            using (var db = Database.Fresh())
            {
                // The invariant culture makes the separator a period on any machine, and the 18,2
                // column turns 1234.5 into 1234.50.
                Assert.Equal("1234.50", db.PriceRecords.Single(r => r.Id == id).Price.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        [Fact]
        public void DbActionRunsItsActionOnALiveContext()
        {
            // This throwaway context makes sure the test database exists and the environment
            // variable points at it before DbAction creates its own context.
            Database.Fresh().Dispose();
            var count = -1;
            Helpers.DbAction(db =>
            {
                db.OrderNumbers.Add(new OrderNumber { Year = 2026, LastId = 4 });
                db.SaveChanges();
                count = db.OrderNumbers.Count(n => n.Year == 2026);
            });
            // count starts at -1 and keeps that value if DbAction caught a failure, so the test
            // passes only if the action ran to its end.
            Assert.True(count >= 1);
        }
    }
}
