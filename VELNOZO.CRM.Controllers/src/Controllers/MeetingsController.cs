/*
 * Hosts the meetings screens and the bulk conversion of meeting times to UTC. Messenger messages
 * open a "Meetings" or "All Meetings" tab in the dock manager, or start the UTC conversion. Each
 * tab's view model calls back into this controller for meeting lists, updates and the details
 * dialog. The shared m_for_all flag records which tab was opened last, and GetMeetings reads it
 * when it is called. The UTC conversion reads meetings that have no UTC time, looks up each
 * address's time-zone offset through the Google Geocoding and Time Zone services, and writes
 * timedateutc back with SQL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using VELNOZO.CRM.Presentation.ViewModel;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Domain;
using AvalonDock;
using VELNOZO.CRM.Presentation.View;
using VELNOZO.CRM.Presentation.ViewModel.Model;
using VELNOZO.CRM.Service.Contracts.DTO;
using System.Data;
using System.IO;
using System.Net;
using VELNOZO.CRM.Utils;
using System.Web.Script.Serialization;

namespace VELNOZO.CRM.Controllers
{
    /// <summary>
    /// Acts as the controller behind both meetings tabs; each MeetingsViewModel receives this
    /// instance in its constructor.
    /// </summary>
    public class MeetingsController :ControllerBase, IMeetingsController
    {
        /// <summary>
        /// Resolved from Unity in the constructor and used for contact, meeting, month and
        /// mailing-year lookups.
        /// </summary>
        private readonly IDomainModelService domainService;
        private readonly IProfileController profileController;

        /// <summary>
        /// View model of the "Meetings" tab; replaced each time OPEN_MEETING is handled.
        /// </summary>
        MeetingsViewModel meetingsViewModel = null;
        MeetingsView meetingsView = null;
        /// <summary>
        /// True after "All Meetings" was opened and false after "Meetings" was opened; GetMeetings
        /// reads it at call time, so it reflects the last tab opened, not the tab asking.
        /// </summary>
        private bool m_for_all = false;
        MeetingsViewModel allMeetingsViewModel = null;
        MeetingsView allMeetingsView = null;

        /// <summary>
        /// Holds whichever meetings view was created last; ShowClientDetails checks its IsHeader
        /// flag.
        /// </summary>
        private MeetingsView m_all_meetings_view = null;


        public MeetingsController()
        {
            RegisterMessages();
            domainService = Unity.ResolveFor<IDomainModelService>();
            profileController = Unity.ResolveFor<IProfileController>();

            // The connection string comes from Config, which can differ from the adapter
            // connection string used by GetCurrYear and ShowMeetingDetails.
            m_su = new SQLUtils( VELNOZO.CRM.Utils.Config.getSqlConnectionString() );

        }

        private void RegisterMessages()
        {
            Messenger.Default.Register<Messages>(this, Messagehandler);
        }

        private void Messagehandler(Messages message)
        {
            switch (message)
            {
                case Messages.OPEN_MEETING:

                    m_for_all = false;

                    // Any open tab with the same title is removed first, so at most one "Meetings"
                    // document exists and it is always bound to the newly built view model.
                    if (meetingsViewModel != null)
                    {
                        var doc = base.DocumentsList.Where(d => d.Title == meetingsViewModel.Title).FirstOrDefault();
                        if (doc != null)
                        {
                            base.DocumentsList.Remove(doc);
                            doc = null;     // As This Case We Are Creating New meetingsViewModel.
                        }
                    }
                    DocumentContent documentContent = InitilizeMeetingsViewModel();

                    // Set for both tabs, so ShowClientDetails follows the most recently opened
                    // one.
                    this.m_all_meetings_view = (MeetingsView)documentContent.Content; 

                    base.DocumentsList.Add(documentContent);
                    base.DockManager.ActiveContent = documentContent;

                    break;

                case Messages.OPEN_MEETINGS_FOR_ALL:
                    {
                        // Set before the view model is built, so its first GetMeetings call
                        // already returns all meetings.
                        m_for_all = true;

                        if (allMeetingsViewModel != null)
                        {
                            var doc = base.DocumentsList.Where(d => d.Title == allMeetingsViewModel.Title).FirstOrDefault();
                            if (doc != null)
                            {
                                base.DocumentsList.Remove(doc);
                                doc = null;     // As This Case We Are Creating New meetingsViewModel.
                            }
                        }
                        DocumentContent documentContent1 = InitilizeAllMeetingsViewModel();

                        this.m_all_meetings_view = (MeetingsView)documentContent1.Content; 

                        base.DocumentsList.Add(documentContent1);
                        base.DockManager.ActiveContent = documentContent1;
                    }
                    break;

                case Messages.CONVERT_TO_UTC_TIME:
                    ConverterToUTC();
                    break;
            }
        }

        /// <summary>
        /// Function to initilize the Meeting's View and its ViewModel
        /// </summary>
        /// <returns></returns>
        private DocumentContent InitilizeMeetingsViewModel()
        {
            meetingsViewModel = new MeetingsViewModel(this) { Title = "Meetings" };

            meetingsView = new MeetingsView() { DataContext = meetingsViewModel };

            DocumentContent newDocument = new DocumentContent() { Content = meetingsView };
            newDocument.Title = meetingsViewModel.Title;
            newDocument.IsCloseable = true;
            newDocument.IsLocked = false;
            newDocument.Closed += NewDocumentClosed;


            return newDocument;
        }

        private DocumentContent InitilizeAllMeetingsViewModel()
        {
            allMeetingsViewModel = new MeetingsViewModel(this) { Title = "All Meetings" };

            allMeetingsView = new MeetingsView() { DataContext = allMeetingsViewModel };

            DocumentContent newDocument = new DocumentContent() { Content = allMeetingsView };
            newDocument.Title = allMeetingsViewModel.Title;
            newDocument.IsCloseable = true;
            newDocument.IsLocked = false;
            newDocument.Closed += NewDocumentClosed;


            return newDocument;
        }
        private void NewDocumentClosed(object sender, EventArgs e)
        {
           

        }

        public UserProfile GetCurrentUserProfile()
        {
            return profileController.CurrentUserProfile;
        }

        /// <summary>
        /// Makes a blocking request and returns the whole body as a string; a failed request throws
        /// out of the caller.
        /// </summary>
        string getGoogleMapResponseFromUrl( string url ){
             WebRequest request        = WebRequest.Create(url);
             WebResponse response      = request.GetResponse();
             StreamReader reader       = new StreamReader(response.GetResponseStream());
             string result             = reader.ReadToEnd();
             response.Close();

            return result;

        }

        /// <summary>
        /// Reads only meetings whose timedateutc is null, so rows already converted are not
        /// processed again.
        /// </summary>
        List<MeetingDto> getAllMeetings()
        {
            List<MeetingDto> meetings = new List<MeetingDto>();

            string sql = "select * from meetings where timedateutc is null";

            var rows = m_su.querySql(sql);
            for (int i = 0; i < rows.Count; i++)
            {
                MeetingDto oRow = new MeetingDto();

                string str = rows[i]["timedate"].ToString();
                // An empty value leaves TimeDate at its default.
                if( str != null && str != "")
                    oRow.TimeDate = DateTime.Parse(str);

                str = rows[i]["timedateutc"].ToString();
                if (str != null && str != "")
                    oRow.TimeDateUtc = DateTime.Parse(str);


                string sleadid = rows[i]["leadid"].ToString();

                int leadid = 0;
                // A lead id that does not parse stays 0, and the later contact lookup for it is
                // expected to fail or return null.
                int.TryParse(sleadid, out leadid);

                oRow.LeadId = leadid;


                string smid = rows[i]["id"].ToString();

                int mid = 0;
                int.TryParse(smid, out mid);

                oRow.MeetingId = mid;



                meetings.Add(oRow);
            }

            return meetings;
        }


        /// <summary>
        /// Converts each unconverted meeting's local timedate into timedateutc by adding the
        /// negated UTC offset of the contact's location. Offsets are cached per province and day,
        /// so only the first meeting for that pair causes web requests. A request failure
        /// propagates and ends the loop, and rows updated before it stay updated.
        /// </summary>
        public void ConverterToUTC()
        {
            List<MeetingDto> meetings = getAllMeetings();

            Dictionary<string, int> provinceOffsets = new Dictionary<string, int>();

            for (int i=0;i<meetings.Count;i++)
            {
                System.Console.WriteLine("i=" + i.ToString());
                MeetingDto det = (MeetingDto)meetings[i];

                DateTime meetingDate = det.TimeDate;
                String loggedBy = det.LoggedBy.ToString();
                string selectedRep = det.SelectedRep == null ? null : det.SelectedRep.shortname;
                int lead_id = det.LeadId;
                contactdetail contact = null;

                // A failed lookup is swallowed and leaves contact null, so that meeting is skipped
                // without an update.
                try
                {
                    contact = domainService.GetContactDetailById(lead_id);
                }
                catch (Exception)
                {

                }

                if (contact != null)
                {
                    string address = contact.address;

                    // Only an empty address skips the meeting; a null address continues and is
                    // sent as an empty string.
                    if (address == "")
                        continue;


                    string city = contact.city;
                    string province = contact.province;

                    // A missing or one-letter province falls back to "ON" before it goes into the
                    // cache key and the geocode query.
                    if (province == null || province.Length < 2)
                        province = "ON";

                    province = province.ToUpper();

                    int offset = 0;
                    // The key is the upper-case province followed by the eight-digit day, e.g.
                    // "ON" plus "yyyyMMdd". Every address in that province on that day reuses the
                    // first lookup's offset.
                    string offsetKey = province + meetingDate.ToString("yyyyMMdd");

                    if (provinceOffsets.ContainsKey(offsetKey))
                    {
                        offset = (int)provinceOffsets[offsetKey];
                    }
                    else
                    {

                        string url = System.Configuration.ConfigurationManager.AppSettings["GoogleGeocodeUri"] + "?address=" + Uri.EscapeDataString(address ?? "") + "+" + Uri.EscapeDataString(city ?? "") + "+" + Uri.EscapeDataString(province) + "&key=" + Config.GOOGLE_API_KEY;

                        string result = getGoogleMapResponseFromUrl(url);

                        JavaScriptSerializer ser = new JavaScriptSerializer();
                        var geocode = ser.Deserialize<VELNOZO.CRM.Service.Contracts.DTO.RootObject>(result);
                        // No geocode result skips the meeting without caching, so the next meeting
                        // with the same key tries again.
                        if (geocode == null || geocode.results == null || !geocode.results.Any())
                            continue;
                        Location loc = geocode.results[0].geometry.location;

                        double lat = loc.lat;
                        double lng = loc.lng;

                        DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                        // DateTime subtraction ignores Kind, so the local wall-clock time is
                        // counted as seconds since the epoch. The Time Zone service uses this
                        // timestamp to decide whether daylight saving applies.
                        double ms = (meetingDate - dt).TotalSeconds;


                        url = System.Configuration.ConfigurationManager.AppSettings["GoogleTimeZoneUri"] + "?location=" + lat.ToString() + "," + lng.ToString() + "&timestamp=" + ms.ToString() + "&key=" + Config.GOOGLE_API_KEY;

                        result = getGoogleMapResponseFromUrl(url);

                        var tz = ser.Deserialize<VELNOZO.CRM.Service.Contracts.DTO.TimeZoneWrapper>(result);
                        string timeZoneId = tz.timeZoneId;

                        int dst_offset = tz.dstOffset;
                        int raw_offset = tz.rawOffset;
                    
                        // The service returns rawOffset and dstOffset in seconds east of UTC. For
                        // example, Ontario in winter gives rawOffset -18000 and dstOffset 0, so
                        // offset is 18000 and five hours are added to the local time.
                        offset = 0 - (dst_offset + raw_offset);

                        provinceOffsets.Add(offsetKey, offset);

                    }



                    // DATEADD in seconds applies the offset inside the database, so timedate is
                    // read and shifted without a round trip.
                    string updateSql = "update meetings set timedateutc=DATEADD(ss," + offset.ToString() + ",timedate) where id=" + det.MeetingId.ToString();

                    m_su.executeSql(updateSql);
                }
            }
        }


        public void ShowClientDetails(int id)
        {
            // Does nothing while the last created meetings view reports IsHeader.
            if (m_all_meetings_view != null && m_all_meetings_view.IsHeader)
                return;

            var controller = Unity.ResolveFor<IClientListController>();
            // Passes the lead id with -1 and two false flags to the client list controller, which
            // shows that client.
            controller.ShowSelectedClient(id, -1, false, false);
        }

        public List<mailingyear> GetAllMailingYears()
        {
            return domainService.GetAllMailingYear();
        }

        public List<month> GetAllMonths()
        {
            return domainService.GetAllMonths();
        }


        /// <summary>
        /// Writes only timedateutc, formatted with the invariant culture as yyyy-MM-ddTHH:mm:ss so
        /// the value does not depend on the machine's regional settings.
        /// </summary>
        public void UpdateMeetings(MeetingDto item)
        {
            string sql = "update meetings set timedateutc='" + string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:yyyy-MM-ddTHH:mm:ss}", item.TimeDateUtc) + "' where id=" + item.MeetingId.ToString();
            m_su.executeSql(sql);
        }

        /// <summary>
        /// An mdiversion of 1 limits the list to the current user's meetings and 2 returns meetings
        /// for that user's leads, whatever tab is open. Any other value returns all meetings in the
        /// range.
        /// </summary>
        public IEnumerable<MeetingDto> GetMeetings(DateTime startDate, DateTime endDate)
        {
            if (profileController.CurrentUserProfile.UserDetails.mdiversion == 1)
                return domainService.GetMeetingDetailsByUser(startDate, endDate, profileController.CurrentUserProfile.UserDetails.id);

            if (profileController.CurrentUserProfile.UserDetails.mdiversion == 2)
            {
                int user_id = profileController.CurrentUserProfile.UserDetails.id;
                return domainService.GetMeetingDetailsForLeads(startDate, endDate, user_id);
            }


            if (m_for_all)
            {
                return domainService.GetMeetingDetails(startDate, endDate);
            }
            else
            {
                if (profileController.CurrentUserProfile.UserDetails.mdiversion == 1)
                    return domainService.GetMeetingDetailsByUser(startDate, endDate, profileController.CurrentUserProfile.UserDetails.id);
                else
                    return domainService.GetMeetingDetails(startDate, endDate);
            }
        }
        private SQLUtils m_su;
        /// <summary>
        /// Opens a separate SQLUtils on the adapter connection string rather than m_su.
        /// </summary>
        public int GetCurrYear()
        {
            var con = domainService.GetConnStrForAfapter();
            var sql = new SQLUtils(con);

            return sql.GetCurrYear();

        }
        public override void Dispose()
        {

        }

        /// <summary>
        /// The details of a meeting of the list (result, probability, note, new date, quotes); true when saved
        /// </summary>
        public bool ShowMeetingDetails(MeetingDto item)
        {
            // A null contact is allowed; the source, address and email passed on below then become
            // empty strings.
            contactdetail contact = domainService.GetContactDetailById(item.LeadId);
            // Uses the rep chosen on the meeting, or the current user when no rep is set.
            int rep_id = item.SelectedRep == null ? profileController.CurrentUserProfile.UserDetails.id : item.SelectedRep.id;
            DataTable headers = new SQLUtils(domainService.GetConnStrForAfapter()).GetHeadersForQuotes(item.LeadId, rep_id);
            // Takes the id of the first quote header for this lead and rep, or -1 when none
            // exists.
            int header_id = headers.Rows.Count == 0 ? -1 : Convert.ToInt32(headers.Rows[0]["id"]);

            MeetingsCalDetails dlg = new MeetingsCalDetails(profileController.CurrentUserProfile.SOWEBInProd)
            {
                Owner = MainWindow,
                Controller = Unity.ResolveFor<IClientListController>(),
                ConnStr = domainService.GetConnStrForAfapter()
            };
            // The dialog's end time is always 30 minutes after the meeting's TimeDate.
            dlg.Execute(rep_id, header_id, item.City, item.LeadId,
                        contact == null || contact.source == null ? "" : contact.source.display,
                        item.Contactname, item.FullName,
                        contact == null ? "" : contact.address,
                        item.Phone,
                        contact == null ? "" : contact.email,
                        item.CompanyName, item.TimeDate, item.TimeDate.AddMinutes(30),
                        item.MeetingId, item.MeetingResID, item.Probability, item.Type);
            // Only ButtonCode 1 counts as saved; any other code returns false.
            return dlg.ButtonCode == 1;
        }
    }
}
