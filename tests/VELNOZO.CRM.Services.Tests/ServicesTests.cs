/*
 * Checks service-layer code against the resources and rules it depends on. The embedded contract
 * email templates must contain the placeholders the email service fills. Settings saved by one
 * SettingsService must be readable by a new instance. The not-booked specification is run as a
 * LINQ expression over in-memory contacts, and a comparer must collapse duplicate leads. Each
 * Entity Framework context's entity sets must appear in its embedded conceptual model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Resources;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Xml.Linq;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Services;
using VELNOZO.CRM.Services.Comparers;
using VELNOZO.CRM.Services.Specifications;
using Xunit;

// Mono crashes when test classes load these assemblies' types on several threads at once: one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VELNOZO.CRM.Services.Tests
{
    public class ServicesTests
    {
        [Fact]
        public void Every_contract_email_template_is_embedded_with_the_placeholders_EmailService_fills()
        {
            // The base name is the resource's manifest name without ".resources", looked up in the
            // assembly that holds EmailService.
            var templates = new ResourceManager("VELNOZO.CRM.Services.ResourceEmailTemplate", typeof(EmailService).Assembly);
            // Each key is a template's resource name, and each value lists the tokens that must
            // appear in it. Contract templates mix numbered format slots {0} to {3} with named
            // tokens.
            var placeholders = new Dictionary<string, string[]>
            {
                { "email_contract", new[] { "{0}", "{1}", "{2}", "{3}", "{title}" } },
                { "email_contract_after_payment_approved", new[] { "{0}", "{1}", "{2}", "{3}", "{title}" } },
                { "email_contract_declined_to_client", new[] { "{contactname}", "{QuoteOrProposal}", "{companyname}", "{forReason}", "{atTime}", "{rep_name}", "{title}" } },
                { "email_contract_declined_to_rep", new[] { "{contactname}", "{QuoteOrProposal}", "{companyname}", "{forReason}", "{atTime}", "{rep_name}", "{title}", "{action_text}", "{action_link}" } },
                { "email_contract_declinrd_to_rep_by_manager", new[] { "{QuoteOrProposal}", "{companyname}", "{atTime}", "{Reason}", "{action_link}", "{action_text}", "{title}" } },
            };
            foreach (var template in placeholders)
            {
                string text = templates.GetString(template.Key);
                // GetString returns null for an unknown name, so this fails on a missing template
                // before any placeholder is checked.
                Assert.NotNull(text);
                foreach (string placeholder in template.Value)
                    Assert.Contains(placeholder, text);
            }
        }

        [Fact]
        public void QuickBooks_company_files_saved_in_the_settings_are_read_back()
        {
            // Saving and reading through separate instances passes only if Save writes to storage
            // that outlives the instance.
            new SettingsService().Save(new UserSettingDto { QuickBooks = new List<QBFileDto> { new QBFileDto { File = @"C:\QB\company.qbw" } } });

            UserSettingDto read = new SettingsService().Read();

            Assert.Equal(@"C:\QB\company.qbw", read.QuickBooks.Single().File);
        }

        [Fact]
        public void Only_contacts_without_an_active_sale_in_the_mailing_year_are_not_booked()
        {
            contactdetail booked = Contact(1, new salesdetail { active = "Y", mailingYear = 2026 });
            contactdetail bookedLastYear = Contact(2, new salesdetail { active = "Y", mailingYear = 2025 });
            contactdetail cancelled = Contact(3, new salesdetail { active = "N", mailingYear = 2026 });
            contactdetail lead = new contactdetail { id = 4 };
            // Assigning to an Expression makes Where bind to Queryable, the same path a database
            // query takes, though here it runs over objects.
            Expression<Func<contactdetail, bool>> notBooked = new LeadsAndClientsNotBookedThisYearSpecification(2026);

            // Contact 1 has an active 2026 sale and is dropped. Contact 2's sale is from 2025,
            // contact 3's sale is inactive and contact 4 has no sales headers, so all three are
            // kept.
            var ids = new[] { booked, bookedLastYear, cancelled, lead }.AsQueryable().Where(notBooked).Select(c => c.id).ToList();

            // Where keeps source order, so the ids come back in the order they were listed.
            Assert.Equal(new[] { 2, 3, 4 }, ids);
        }

        [Fact]
        public void A_lead_with_several_sales_headers_is_listed_once()
        {
            var rows = new[] { new LeadDto { Id = 7, Companyname = "A" }, new LeadDto { Id = 7, Companyname = "A" }, new LeadDto { Id = 8 } };

            // The two identical Id 7 rows collapse into one, and the first occurrence keeps its
            // place ahead of 8.
            Assert.Equal(new[] { 7, 8 }, rows.Distinct(new LeadDtoComparer()).Select(l => l.Id));
        }

        [Theory]
        [InlineData(typeof(brateviaEntities), "Model")]
        [InlineData(typeof(crmCoreEntities), "CRM")]
        public void Every_entity_set_of_a_context_is_in_the_embedded_model_its_connection_string_names(Type context, string model)
        {
            Assembly domain = context.Assembly;
            // Each context needs all three metadata parts (conceptual .csdl, storage .ssdl,
            // mapping .msl), named after its model.
            foreach (string part in new[] { ".csdl", ".ssdl", ".msl" })
                Assert.Contains(model + part, domain.GetManifestResourceNames());
            // Descendants matches this namespace exactly, so a CSDL written against another EDM
            // schema version would yield no EntitySet.
            XNamespace edm = "http://schemas.microsoft.com/ado/2008/09/edm";
            var sets = XDocument.Load(domain.GetManifestResourceStream(model + ".csdl")).Descendants(edm + "EntitySet")
                .ToDictionary(e => (string)e.Attribute("Name"), e => (string)e.Attribute("EntityType"));

            // Only ObjectSet<T> properties are treated as entity sets; the context's other
            // properties are skipped.
            foreach (PropertyInfo set in context.GetProperties().Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(ObjectSet<>)))
            {
                // The EdmEntityType attribute on the entity class gives the namespace and name it
                // maps to; Single fails if the class has none.
                var entityType = (EdmEntityTypeAttribute)set.PropertyType.GetGenericArguments()[0].GetCustomAttributes(typeof(EdmEntityTypeAttribute), false).Single();
                // The indexer throws KeyNotFoundException when no EntitySet has the property's
                // name, which fails the test.
                Assert.Equal(entityType.NamespaceName + "." + entityType.Name, sets[set.Name]);
            }
        }

        /// <summary>
        /// The header and sale collections are used without being created here, so the entity
        /// constructors must initialize them.
        /// </summary>
        private static contactdetail Contact(int id, salesdetail sale)
        {
            var contact = new contactdetail { id = id };
            var header = new salesheader();
            contact.salesheaders.Add(header);
            header.salesdetail.Add(sale);
            return contact;
        }
    }
}
