/*
 * Copies a customer's editable fields onto another Customer instance with one plain assignment per
 * field. Fields not listed here, including anything inherited from BaseEntity, keep their existing
 * values on the target.
 */
using System;
using System.Collections.Generic;
using Dravovel.Db;
using System.ComponentModel.DataAnnotations;

namespace Dravovel.Models
{
    public partial class Customer : BaseEntity
    {


        public Customer()
        {
        }

        /// <summary>
        /// Copies the edited fields onto target, the customer tracked by a context.
        /// </summary>
        public void CopyValuesTo(Customer target)
        {
            // A null target throws NullReferenceException on this first assignment, before any
            // field has been copied.
            target.NumId = NumId;
            target.Name = Name;
            target.ShortName = ShortName;
            target.Phone = Phone;
            target.Email = Email;
            target.BillingAddress = BillingAddress;
            target.ShippingAddress = ShippingAddress;
            target.CompanyIdentifier = CompanyIdentifier;
            target.TaxNumber = TaxNumber;
            target.Discount = Discount;
            target.BankAccount = BankAccount;
            target.DispatchPlace = DispatchPlace;
            target.FulfillmentPlace = FulfillmentPlace;
            target.OriginCountry = OriginCountry;
            target.InvoiceId = InvoiceId;
            target.FulfillmentDays = FulfillmentDays;
            target.DeliveryPercent = DeliveryPercent;
        }
    }
}
