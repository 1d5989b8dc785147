/*
 * Checks that CopyValuesTo, applied from a detached Customer onto the one loaded by a second
 * context, saves name, email, billing address, tax number and fulfillment days. Each step uses its
 * own context, so the final read comes from the database rather than from tracked objects.
 */
using System.Linq;
using Dravovel.Models;
using Xunit;

namespace Dravovel.Tests
{
    public class CustomerTests
    {
        [Fact]
        public void CopyValuesToSavesTheEditedFieldsOfAnExistingCustomer()
        {
            int id;
            using (var db = Database.Fresh())
            {
                var customer = new Customer { Name = "Régi", Email = "r@b.hu", BillingAddress = "Pécs", TaxNumber = "1" };
                db.Customers.Add(customer);
                db.SaveChanges();
                id = customer.Id;
            }
            var edited = new Customer { Id = id, Name = "Új", Email = "u@b.hu", BillingAddress = "Győr", TaxNumber = "2", FulfillmentDays = 14 };
            using (var db = Database.Fresh())
            {
                // The target is tracked by this context, so SaveChanges writes the copied values.
                edited.CopyValuesTo(db.Customers.Single(c => c.Id == id));
                db.SaveChanges();
            }
            using (var db = Database.Fresh())
            {
                var saved = db.Customers.Single(c => c.Id == id);
                Assert.Equal(("Új", "u@b.hu", "Győr", "2", 14), (saved.Name, saved.Email, saved.BillingAddress, saved.TaxNumber, saved.FulfillmentDays));
            }
        }
    }
}
