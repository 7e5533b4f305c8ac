using System;
using System.Collections.Generic;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel.Controllers
{
    /// <summary>
    /// The Meetings screen controller, as the container hands it out.
    /// </summary>
    public interface IMeetingsController
    {
        /// <summary>
        /// The result is IEnumerable; callers that need a count or a second pass should materialize
        /// it.
        /// </summary>
        IEnumerable<MeetingDto> GetMeetings(DateTime startDate, DateTime endDate);
        bool ShowMeetingDetails(MeetingDto item);
    }
}
