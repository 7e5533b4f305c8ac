/*
 * Converts QBFC invoice and bill response objects, and the domain user and contact detail
 * entities, into DTOs and display strings. Each mapper takes one source object and returns a new
 * DTO, and a null source gives null, except the name helper, which gives an empty string. The QBFC
 * mappers copy a field only when its element is present, so an absent element leaves the DTO
 * property at its default. The contact mapper instead turns nulls into zero or DateTime.MinValue.
 * The collection overload for contact details runs the single-item mapper over each entry.
 */
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Service.Contracts.DTO;
using QBFC11Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELNOZO.CRM.Service.Contracts
{
    public static class DtoExtensions
    {

        /// <summary>
        /// This method map the Invoice QBFC Object to InvoiceDto
        /// </summary>
        public static InvoiceDto ToDto(this IInvoiceRet invoice)
        {
            // The DTO is created before the null check, but a null invoice still returns null
            // rather than this empty instance, so callers must handle a null result.
            InvoiceDto invoiceDtoToReturn = new InvoiceDto();

            if (invoice is null)
            {
                return null;
            }
            // Each block below copies one field only when its QBFC element is non-null; an element
            // missing from the response leaves the DTO property at its type's default, so after
            // mapping a missing value looks the same as a real default.
            if (invoice.Type != null)
            {
                // Type is an enum element, so it is read as its string form through GetAsString
                // rather than GetValue.
                invoiceDtoToReturn.Type = invoice.Type.GetAsString();
            }
            if (invoice.TxnID != null)
            {
                invoiceDtoToReturn.TxnID = invoice.TxnID.GetValue();
            }
            if (invoice.TimeCreated != null)
            {
                invoiceDtoToReturn.TimeCreated = invoice.TimeCreated.GetValue();
            }
            if (invoice.TimeModified != null)
            {
                invoiceDtoToReturn.TimeModified = invoice.TimeModified.GetValue();
            }
            if (invoice.DueDate != null)
            {
                invoiceDtoToReturn.DueDate = invoice.DueDate.GetValue();
            }
            if (invoice.ShipDate != null)
            {
                invoiceDtoToReturn.ShipDate = invoice.ShipDate.GetValue();
            }
            if (invoice.EditSequence != null)
            {
                invoiceDtoToReturn.EditSequence = invoice.EditSequence.GetValue();
            }
            if (invoice.TxnNumber != null)
            {
                invoiceDtoToReturn.TxnNumber = invoice.TxnNumber.GetValue();
            }
            if (invoice.CustomerRef != null)
            {
                // Reference elements contribute only their FullName text; the ListID part of the
                // reference is not carried into the DTO.
                invoiceDtoToReturn.CustomerRef = invoice.CustomerRef.FullName.GetValue();
            }
            if (invoice.ClassRef != null)
            {
                invoiceDtoToReturn.ClassRef = invoice.ClassRef.FullName.GetValue();
            }
            if (invoice.ARAccountRef != null)
            {
                invoiceDtoToReturn.ARAccountRef = invoice.ARAccountRef.FullName.GetValue();
            }
            if (invoice.TemplateRef != null)
            {
                invoiceDtoToReturn.TemplateRef = invoice.TemplateRef.FullName.GetValue();
            }
            if (invoice.AppliedAmount != null)
            {
                invoiceDtoToReturn.AppliedAmount = invoice.AppliedAmount.GetValue();
            }
            if (invoice.TxnDate != null)
            {
                invoiceDtoToReturn.TxnDate = invoice.TxnDate.GetValue();
            }
            if (invoice.RefNumber != null)
            {
                invoiceDtoToReturn.RefNumber = invoice.RefNumber.GetValue();
            }
            if (invoice.PONumber != null)
            {
                invoiceDtoToReturn.PONumber = invoice.PONumber.GetValue();
            }
            if (invoice.Memo != null)
            {
                invoiceDtoToReturn.Memo = invoice.Memo.GetValue();
            }
            if (invoice.IsPending != null)
            {
                invoiceDtoToReturn.IsPending = invoice.IsPending.GetValue();
            }
            if (invoice.FOB != null)
            {
                invoiceDtoToReturn.FOB = invoice.FOB.GetValue();
            }
            if (invoice.ExchangeRate != null)
            {
                invoiceDtoToReturn.ExchangeRate = invoice.ExchangeRate.GetValue();
            }
            if (invoice.IsFinanceCharge != null)
            {
                invoiceDtoToReturn.IsFinanceCharge = invoice.IsFinanceCharge.GetValue();
            }
            if (invoice.SalesTaxPercentage != null)
            {
                invoiceDtoToReturn.SalesTaxPercentage = invoice.SalesTaxPercentage.GetValue();
            }
            if (invoice.SalesRepRef != null)
            {
                invoiceDtoToReturn.SalesRepRef = invoice.SalesRepRef.FullName.GetValue();
            }
            if (invoice.ShipAddress != null)
            {
                // Only the first address line, Addr1, is copied, so the other lines and the city
                // and postal fields of the ship address are dropped.
                invoiceDtoToReturn.ShipAddress = invoice.ShipAddress.Addr1.GetValue();
            }
            if (invoice.ShipAddressBlock != null)
            {
                // The address block likewise contributes just its Addr1 line.
                invoiceDtoToReturn.ShipAddressBlock = invoice.ShipAddressBlock.Addr1.GetValue();
            }
            if (invoice.Subtotal != null)
            {
                invoiceDtoToReturn.Subtotal = invoice.Subtotal.GetValue();
            }
            if (invoice.SalesTaxTotal != null)
            {
                invoiceDtoToReturn.SalesTaxTotal = invoice.SalesTaxTotal.GetValue();
            }
            if (invoice.BalanceRemaining != null)
            {
                invoiceDtoToReturn.BalanceRemaining = invoice.BalanceRemaining.GetValue();
            }
            if (invoice.ItemSalesTaxRef != null)
            {
                invoiceDtoToReturn.ItemSalesTaxRef = invoice.ItemSalesTaxRef.FullName.GetValue();
            }

            return invoiceDtoToReturn;
        }

        /// <summary>
        /// This method map the Bill QBFC Object to BillDto
        /// </summary>
        public static BillDto ToDtoBill(this IBillRet bill)
        {
            // As with invoices, a null bill yields null, and only eight fields are mapped, each
            // guarded by a presence check.
            BillDto billDtoToReturn = new BillDto();
            if (bill is null)
            {
                return null;
            }
            if (bill.Type != null)
            {
                billDtoToReturn.Type = bill.Type.GetAsString();
            }
            if (bill.TxnID != null)
            {
                billDtoToReturn.TxnID = bill.TxnID.GetValue();
            }
            if (bill.RefNumber != null)
            {
                billDtoToReturn.RefNumber = bill.RefNumber.GetValue();
            }
            if (bill.TxnNumber != null)
            {
                // TxnNumber, TxnDate and AmountDue are stored as text through ToString, and the
                // date and amount text follows the current culture's formats; for example, an
                // amount of 12.5 becomes "12,5" under a culture that uses a comma as the decimal
                // separator.
                billDtoToReturn.TxnNumber = bill.TxnNumber.GetValue().ToString();
            }
            if (bill.TxnDate != null)
            {
                billDtoToReturn.TxnDate = bill.TxnDate.GetValue().ToString();
            }
            if (bill.APAccountRef != null)
            {
                // The bill's accounts-payable reference name is written into the DTO property
                // named ARAccountRef.
                billDtoToReturn.ARAccountRef = bill.APAccountRef.FullName.GetValue();
            }
            if (bill.VendorRef != null)
            {
                billDtoToReturn.VendorRef = bill.VendorRef.FullName.GetValue();
            }
            if (bill.AmountDue != null)
            {
                billDtoToReturn.AmmountDue = bill.AmountDue.GetValue().ToString();
            }

            return billDtoToReturn;
        }

        /// <summary>
        /// Get the user's full name
        /// </summary>
        public static string GetFullName(this user userEntity)
        {
            // A null user gives an empty string instead of throwing. For a non-null user, null
            // name parts concatenate as empty, so fname "A" with lname null gives "A " with a
            // trailing space.
            if (userEntity != null)
            {
                return userEntity.fname + " " + userEntity.lname;
            }

            return string.Empty;
        }

        /// <summary>
        /// Extension to convert enumerable domain contact detail to contact detail dto
        /// </summary>
        public static IEnumerable<ContactDetailDto> ToDto(this IEnumerable<contactdetail> entity)
        {
            // Mapping is eager: ToList runs the single-item ToDto on every entry at once, and a
            // null entry becomes a null element. A null sequence makes Select throw
            // ArgumentNullException.
            return entity.Select(contactdetail => contactdetail.ToDto()).ToList();
        }

        /// <summary>
        /// Extension to convert domain contact detail to contact detail dto
        /// </summary>
        public static ContactDetailDto ToDto(this contactdetail entity)
        {
            // A null entity maps to null, which is what the collection overload places where an
            // entry is null.
            if (entity == null)
            {
                return null;
            }

            // Nullable numeric columns become 0 and nullable dates become DateTime.MinValue, so a
            // DTO cannot show whether the source was empty. Leadsourcedisplay, Rep and IsSelected
            // are not taken from the entity and start as 0, an empty string and false.
            return new ContactDetailDto
            {
                Id = entity.id,
                Companyname = entity.companyname,
                Email2 = entity.email2,
                Active = entity.active,
                Address = entity.address,
                Area = entity.area == null ? 0 : (int)entity.area,
                ArchiveId = entity.archive_id,
                Artemail = entity.artemail,
                Artname = entity.artname,
                Artphone = entity.artphone,
                Callinsourceid = entity.callinsourceid,
                Category = entity.category,
                Categorygroupid = entity.categorygroupid,
                City = entity.city,
                Clientdate = entity.clientdate == null ? default(DateTime) : (DateTime)entity.clientdate,
                Contactname = entity.contactname,
                Datelogged = entity.datelogged == null ? default(DateTime) : (DateTime)entity.datelogged,
                Email = entity.email,
                Fax = entity.fax,
                Leadsource = entity.leadsource == null ? 0 : (int)entity.leadsource,
                Leadsourcedisplay = 0,
                Loggedby = entity.loggedby == null ? 0 : (int)entity.loggedby,
                Meetingdatetime = entity.meetingdatetime == null ? default(DateTime) : (DateTime)entity.meetingdatetime,
                Phone1 = entity.phone1,
                Phone2 = entity.phone2,
                Postalcode = entity.postalcode,
                Province = entity.province,
                Rep = string.Empty,
                Submit = entity.submit,
                Website = entity.website,
                ArtNotes = entity.artNotes,
                IsSelected = false,

            };
        }


    }
}
