/*
 * Checks the mapping extensions between domain entities and DTOs. A note must survive a round trip
 * to its DTO and back. A contact with null fields must map to defaults, and a null entity to null.
 * A full name joins first and last names, and two equal solo records must count as one.
 */
using System;
using System.Linq;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;
using Xunit;

// Mono crashes when test classes load these assemblies' types on several threads at once: one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VELNOZO.CRM.Service.Contracts.Tests
{
    public class DtoRulesTests
    {
        [Fact]
        public void A_sticky_note_keeps_its_text_place_and_owner_through_the_dto_and_back()
        {
            var note = new Note { Id = 7, UserId = 3, NoteText = "call back", Color = "Yellow", Angle = 5, PositionX = 10.5, PositionY = 20, TimeStamp = new DateTime(2026, 1, 2) };

            // The note goes into a list because ToDto is called on a list here; Single takes the
            // one DTO back out before ToEntity.
            Note back = new[] { note }.ToList().ToDto().Single().ToEntity();

            // The two object arrays compare all eight fields in one assertion. 20.0 is written as
            // a double to match PositionY, because a boxed int 20 would not equal a boxed double.
            Assert.Equal(new object[] { 7, 3, "call back", "Yellow", 5, 10.5, 20.0, new DateTime(2026, 1, 2) },
                new object[] { back.Id, back.UserId, back.NoteText, back.Color, back.Angle, back.PositionX, back.PositionY, back.TimeStamp });
        }

        [Fact]
        public void A_contact_without_area_dates_or_lead_source_maps_to_defaults_and_is_not_selected()
        {
            // A null area and lead source should come out as 0, and a null clientdate as
            // default(DateTime).
            var contact = new contactdetail { id = 12, companyname = "Acme", email = "a@acme.ca", area = null, clientdate = null, leadsource = null };

            var dto = contact.ToDto();

            Assert.Equal(12, dto.Id);
            Assert.Equal("Acme", dto.Companyname);
            Assert.Equal(0, dto.Area);
            Assert.Equal(0, dto.Leadsource);
            Assert.Equal(default(DateTime), dto.Clientdate);
            Assert.False(dto.IsSelected);
            // The cast gives the null a type so the contactdetail extension is chosen; it must
            // return null rather than throw.
            Assert.Null(((contactdetail)null).ToDto());
        }

        [Fact]
        public void A_users_full_name_is_first_and_last_name_and_empty_without_a_user()
        {
            Assert.Equal("Ann Lee", new user { fname = "Ann", lname = "Lee" }.GetFullName());
            // A null user yields an empty string, not null.
            Assert.Equal(string.Empty, ((user)null).GetFullName());
        }

        [Fact]
        public void Solo_records_without_a_solo_type_can_be_deduplicated()
        {
            // These are two separate instances with equal Docket and MailingId and no SoloType
            // set; Single after Distinct means they compare by value, not by reference.
            var solos = new[] { new PODocketSolo { Docket = 5, MailingId = 9 }, new PODocketSolo { Docket = 5, MailingId = 9 } };

            Assert.Single(solos.Distinct());
        }
    }
}
