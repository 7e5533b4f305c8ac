/*
 * Gives the API layer one gateway to the CRM data, wrapping two entity models and a table adapter
 * that all connect through the same SQL Server connection string from Config. Reads go mostly
 * through the CRMDomainService generic helpers. Inserts attach objects to the brateviaEntities or
 * crmCoreEntities context and are written only when Save, UpdateUser, UpdateConnectUser or a note
 * method calls SaveChanges. Several sales-detail updates bypass the contexts and run through
 * SQLUtils instead. ResetContext rebuilds the contexts, and Dispose releases them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.EntityClient;
using System.Data.SqlClient;
using VELNOZO.CRM.Domain;
using System.Linq;
using VELNOZO.CRM.Domain.ProductionTableAdapters;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Services
{
	public partial class DomainModelService : IDomainModelService, IConnectDomainService, IDisposable
	{
		/// <summary>
		/// Generic repository used for most queries and for CommitChangesToDataBase; it is built on
		/// the same model metadata as database but is a separate instance.
		/// </summary>
		private CRMDomainService service;
		/// <summary>
		/// Context that receives most inserts; its pending objects reach the database only through
		/// SaveChanges, usually via Save.
		/// </summary>
		private brateviaEntities database;
		/// <summary>
		/// Context for the CRM model that holds users and notes.
		/// </summary>
		private crmCoreEntities crmCore;
		private readonly productionTableAdapter productionUpdateTableAdapter;
		/// <summary>
		/// Plain SQL connection string; every entity connection string here is built around it, and
		/// SQLUtils and the adapter use it directly.
		/// </summary>
		private readonly string m_conn_str_for_adapter;
		

		public DomainModelService()
		{
			// Must be set before the contexts below are created, because GetConnStrForEntity reads
			// it.
			m_conn_str_for_adapter = Config.getSqlConnectionString(null);

			database = new brateviaEntities(GetConnStrForEntity("res://*/Model.csdl|res://*/Model.ssdl|res://*/Model.msl"));
			service = new CRMDomainService(GetConnStrForEntity("res://*/Model.csdl|res://*/Model.ssdl|res://*/Model.msl"));
			crmCore = new crmCoreEntities(GetConnStrForEntity("res://*/CRM.csdl|res://*/CRM.ssdl|res://*/CRM.msl"));
			productionUpdateTableAdapter = new productionTableAdapter();
			// The adapter gets its own SqlConnection, separate from the entity contexts.
			productionUpdateTableAdapter.Connection = new SqlConnection(m_conn_str_for_adapter);
		}

		/// <summary>
		/// Throws away the three contexts, along with any unsaved tracked changes, and builds new
		/// ones; the table adapter and its connection are kept.
		/// </summary>
		public void ResetContext()
		{
			DisposeContext();
			database = new brateviaEntities(GetConnStrForEntity("res://*/Model.csdl|res://*/Model.ssdl|res://*/Model.msl"));
			service = new CRMDomainService(GetConnStrForEntity("res://*/Model.csdl|res://*/Model.ssdl|res://*/Model.msl"));
			crmCore = new crmCoreEntities(GetConnStrForEntity("res://*/CRM.csdl|res://*/CRM.ssdl|res://*/CRM.msl"));
		}

		private void DisposeContext()
		{
			database?.Dispose();
			service?.Dispose();
			crmCore?.Dispose();
		}

		public void Dispose()
		{
			DisposeContext();
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Wraps the plain SQL connection string into an entity connection string with the given
		/// csdl/ssdl/msl resource paths, so each model shares one database connection string.
		/// </summary>
		public string GetConnStrForEntity(string metadata)
		{
			var entityBuilder = new EntityConnectionStringBuilder
			{
				Provider = "System.Data.SqlClient",
				ProviderConnectionString = m_conn_str_for_adapter,
				Metadata = metadata
			};
			return entityBuilder.ToString();
		}
		public string GetConnStrForAfapter()
		{
			return m_conn_str_for_adapter;
		}

		public string GetCommisionDBConnStr()
		{
			return Config.getSqlConnectionString( "commission_dev1");
		}

		public string GetQBConnStrVelnozo()
		{
			return Config.getSqlConnectionString("quickbooks_velnozo");
		}

		public string GetQBConnStrDrm()
		{
			return Config.getSqlConnectionString("quickbooks_drm");
		}

		public bool GetIsTest()
		{
			return Config.IsTest();
		}

		public User GetConnectUserById(int userId)
		{
			return crmCore.Users.FirstOrDefault(p => p.Userid == userId);
		}
		public User GetConnectUserByuserName(string userName)
		{
			return crmCore.Users.FirstOrDefault(p => p.UserName == userName);
		}

		/// <summary>
		/// Saves every pending change tracked by crmCore, so the user must already be tracked
		/// there, for example one returned by GetConnectUserById; true means at least one row was
		/// written.
		/// </summary>
		public bool UpdateConnectUser(User userEntity)
		{
			return crmCore.SaveChanges() != 0;
		}
		public IEnumerable<NoteDto> GetAllNotes(int userId)
		{
			return crmCore.Notes.Where(p => p.UserId == userId).ToList().ToDto();
		}

		public void SaveNotes(IEnumerable<NoteDto> noteDtos)
		{
			// New notes are only attached until the end, so the query for the highest Id sees
			// saved rows only; nextNoteId remembers Ids already handed out in this batch. Example:
			// highest saved Id 10 and two new notes give 11, then Max(11, 12) = 12.
			int nextNoteId = 0;
			foreach (var noteDto in noteDtos)
			{
				Note note = crmCore.Notes.FirstOrDefault(p => p.Id == noteDto.Id);
				if (note == null)
				{
					Note noteEntity = noteDto.ToEntity();
					Note noteRes = crmCore.Notes.OrderByDescending(u => u.Id).FirstOrDefault();
					int newNoteId = 1;
					if (noteRes != null)
					{
						newNoteId = noteRes.Id + 1;
					}
					newNoteId = Math.Max(newNoteId, nextNoteId);
					nextNoteId = newNoteId + 1;
					noteEntity.Id = newNoteId;
					crmCore.AddToNotes(noteEntity);
				}
				else
				{
					// An existing note is replaced rather than edited: the old entity is deleted
					// and a new one with the same Id and the DTO's values is added, so every field
					// takes the DTO value.
					Note noteEntity = noteDto.ToEntity();
					noteEntity.Id = note.Id;
					crmCore.DeleteObject(note);
					crmCore.AddToNotes(noteEntity);
				}
			}
			// One SaveChanges writes all inserts and replacements of the batch together.
			crmCore.SaveChanges();
		}

		/// <summary>
		/// Ids with no matching note are skipped without error.
		/// </summary>
		public void DeleteNotes(IEnumerable<NoteDto> noteDtos)
		{
			foreach (var noteDto in noteDtos)
			{
				Note note = crmCore.Notes.FirstOrDefault(p => p.Id == noteDto.Id);
				if (note != null)
				{
					crmCore.DeleteObject(note);
				}
			}
			crmCore.SaveChanges();
		}

		public List<message> GetAllMessages()
		{
			return service.GetAllEntities<message, int>().ToList();
		}

		/// <summary>
		/// Only attaches the user to database; nothing is written until Save or UpdateUser runs,
		/// and the return value is always 0.
		/// </summary>
		public int AddUser(user userForAdd)
		{
			database.AddTousers(userForAdd);
			return 0;
		}
		public user GetUserEntity(string userName)
		{
			return service.GetBySpecification<user, int>(p => p.username == userName).FirstOrDefault();
		}
		public user GetUserById(int id)
		{
			return service.GetBySpecification<user, int>(p => p.id == id).FirstOrDefault();
		}
		/// <summary>
		/// Saves every pending change in database, not only this user; the entity must be tracked
		/// by that context.
		/// </summary>
		public void UpdateUser(user userEntity)
		{
			database.SaveChanges();
		}

		public List<user> GetAllUsers()
		{
			// Held for the whole query and list build, so callers locking the same LockObject do
			// not query through service at the same time.
			lock (LockObject)  
			{  
				return service.GetAllEntities<user, int>().ToList();
			}  
		}

		public IEnumerable<company> GetAllCompany()
		{
			return service.GetAllEntities<company, int>();
		}

		public void AddMailingGroup( mailinggroup mailinggroupForAdd )
		{
			service.AddEntity<mailinggroup, int>(mailinggroupForAdd);
		}

		
		public List<mailinggroup> GetAllMailingGroups()
		{
			return service.GetAllEntities<mailinggroup, int>().ToList();
		}

		/// <summary>
		/// Picks a mailing group whose first release schedule belongs to the publication and
		/// returns its ToString text, or "ERR" when none matches; only the first release schedule
		/// of each group is checked.
		/// </summary>
		public string GetMailingGroupsByPublicationId(int publicationId)
		{
			List<mailinggroup> mailingGroups = service.GetBySpecification<mailinggroup, int>(p => p.releaseschedules.Count > 0 && (p.releaseschedules.FirstOrDefault()).publication_id == publicationId).ToList();
			mailinggroup mailinggroup = mailingGroups.FirstOrDefault();
			if (mailinggroup == null)
			{
				return "ERR";
			}
			return mailinggroup?.ToString() ?? string.Empty;
		}
		
		public List<mailinggroup> GetMailingGroupsByYear(int year)
		{
			return service.GetBySpecification<mailinggroup, int>(p => p.mailingYear == year).ToList();
		}
	

		/// <summary>
		/// Uses the same first-release rule, limited to active groups of the given year and ordered
		/// by name.
		/// </summary>
		public List<mailinggroup> GetMailingGroupByYearAndPublicationId(int year, int id)
		{
			return service.GetBySpecification<mailinggroup, int>(p => p.mailingYear == year
			&& p.mailingActive == "Y" && p.releaseschedules.Count > 0 && (p.releaseschedules.FirstOrDefault()).publication_id == id).OrderBy(p => p.mailingName).Distinct().ToList();
		}

		/// <summary>
		/// type selects the meaning of releaseId: "2" returns one release's circulation, or 0 when
		/// none is found; "1" sums the active releases of mailing group releaseId; any other value
		/// sums the active releases of mailing group sub_id whose MailingTagID equals releaseId.
		/// Example: type "1" with active circulations 100 and 250 gives 350.
		/// </summary>
		public int GetCirculationByReleaseId(int releaseId, string type, int sub_id)
		{
			if (type == "2")
			{
				return (from release in database.releaseschedules where release.id == releaseId select release.circulation).FirstOrDefault();
			}
			if (type == "1")
			{
				var releaseScheduleByMailGroup = (from release in database.releaseschedules where release.mailingGroup == releaseId && release.active == "Y" select release.circulation).ToList();
				int total = 0;
				foreach (int circulation in releaseScheduleByMailGroup)
				{
					total += circulation;
				}
				return total;
			}
			var releaseScheduleByMailGroupAndTagId = (from release in database.releaseschedules where release.mailingGroup == sub_id && release.active == "Y" && release.MailingTagID == releaseId select release.circulation).ToList();
			int totalSub = 0;
			foreach (int circulation in releaseScheduleByMailGroupAndTagId)
			{
				totalSub += circulation;
			}
			return totalSub;
		}

		public System.DateTime GetReleaseScheduleDeadlineById(int? releaseId)
		{
			// With no matching release the result is DateTime.MinValue.
			return Convert.ToDateTime((from release in database.releaseschedules where release.id == releaseId select release.due_date).FirstOrDefault());
		}

		public List<releaseschedule> GetReleaseScheduleById(int? mailinggroupId)
		{
			return service.GetBySpecification<releaseschedule, int>(p => p.mailingGroup == mailinggroupId && p.active == "Y").ToList();
		}
		
		public List<releaseschedule> GetReleaseScheduleByIdAndTag(int? mailinggroupId, int tag_id)
		{
			return service.GetBySpecification<releaseschedule, int>(p => p.mailingGroup == mailinggroupId && p.active == "Y" && p.MailingTagID == tag_id).ToList();
		}

		public List<releaseschedule> GetReleaseScheduleByPublicationId(int publicationId)
		{
			return service.GetBySpecification<releaseschedule, int>(p => p.publication_id == publicationId).ToList();
		}

		public List<ReleaseDto> GetReleaseListByMailingYear(int mailingYear)
		{
			// Keeps releases whose mailingGroup equals their linked group's id, which also
			// requires the link to exist; the list is ordered by DisplayCode.
			return (from release in database.releaseschedules
					where release.mailingGroup == release.mailinggroups.mailingGroupId
						  && release.mailingYear == mailingYear
					select new ReleaseDto
					{
						ReleaseId = release.id,
						MailingName = release.mailinggroups.mailingName,
						DisplayCode = release.displaycode,
					}
				).OrderBy(p => p.DisplayCode).ToList();
		}

		/// <summary>
		/// The id is the highest existing id plus one, so an empty table makes this return false
		/// without inserting; Save then commits both contexts.
		/// </summary>
		public bool AddSalesDetail(salesdetail salesdetail)
		{
			if (salesdetail == null) return false;
			salesdetail res = database.salesdetails.OrderByDescending(u => u.id).FirstOrDefault();
			if (res == null) return false;
			int id = res.id + 1;
			salesdetail.id = id;
			database.salesdetails.AddObject(salesdetail);

			Save();
			return true;
		}

		public void UpdateSalesDetailPaymentPromotion(int paymentpromotionId, int Id)
		{
			// Id 0 targets the sales detail with the highest id, such as the one AddSalesDetail
			// has just inserted.
			if (Id == 0)
			{
				Id = database.salesdetails.Max(s => s.id);
			}
			// The update runs through SQLUtils on the plain connection string, outside the entity
			// contexts.
			SQLUtils _util = new SQLUtils(m_conn_str_for_adapter);
			_util.UpdateSalesDetailPaymentPromotion(paymentpromotionId, Id);
		}

		public void UpdateSalesDetailDesignOption(int designOpt_id, int Id)
		{
			if (Id == 0)
			{
				Id = database.salesdetails.Max(s => s.id);
			}
			SQLUtils _util = new SQLUtils(m_conn_str_for_adapter);
			_util.UpdateSalesDetailDesignOption(designOpt_id, Id);
		}

		public void UpdateSalesDetailBookingType(int bookingType_id, int Id)
		{
			if (Id == 0)
			{
				Id = database.salesdetails.Max(s => s.id);
			}
			SQLUtils _util = new SQLUtils(m_conn_str_for_adapter);
			_util.UpdateSalesDetailBookingType(bookingType_id, Id);
		}

		/// <summary>
		/// Follows the same Id 0 rule; release_id is passed through to SQLUtils unchanged.
		/// </summary>
		public void UpdateArtworkRate(int artworkRate, int release_id, int Id)
		{
			if (Id == 0)
			{
				Id = database.salesdetails.Max(s => s.id);
			}
			SQLUtils _util = new SQLUtils(m_conn_str_for_adapter);
			_util.UpdateArtworkRate(artworkRate, release_id, Id);
		}

		public void UpdateSalesDetailModReason(string modReason, int Id)
		{
			if (Id == 0)
			{
				Id = database.salesdetails.Max(s => s.id);
			}
			SQLUtils _util = new SQLUtils(m_conn_str_for_adapter);
			_util.UpdateSalesDetailModReason(modReason, Id);
		}

		/// <summary>
		/// Null returns false; otherwise the production is added and Save runs, and true is
		/// returned even when Save reports no rows written.
		/// </summary>
		public bool AddProduction( production productionEntity )
		{
			if (productionEntity == null) return false;

			database.productions.AddObject(productionEntity);
			Save();
			return true;
		}

		public List<ReleaseDto> GetReleaseListByYearAndPblication(int year, int publicationId)
		{
			// Only active releases of the year and publication whose mailing group is also active
			// are listed; Division and My always get the fixed values "" and "0".
			return (from release in database.releaseschedules
					where release.publication_id == publicationId
						  && release.active == "Y"
						  && release.mailingYear== year
						  && release.mailinggroups.mailingActive == "Y"
					select new ReleaseDto
					{
						ReleaseId = release.id,
						MailingName = release.mailinggroups.mailingName,
						DisplayCode = release.displaycode,
						Circulation = release.circulation,
						Division = "",
						My = "0",
						Month = release.release_month,
						MonthNum = release.release_month_num
					}
				).OrderBy(p => p.DisplayCode).ToList();
		}

		public bool AddReleaseSchedule( releaseschedule eReleaseschedule )
		{		
			// Uses the same highest-id-plus-one rule as AddSalesDetail, so an empty table returns
			// false.
			releaseschedule res = database.releaseschedules.OrderByDescending(u => u.id).FirstOrDefault();
			if (res == null) return false;
			int id = res.id + 1;
			eReleaseschedule.id = id;
			database.AddToreleaseschedules(eReleaseschedule);
			// Any exception from either commit returns false, and the release stays attached to
			// database.
			try
			{
				service.CommitChangesToDataBase();
				database.SaveChanges();
			}
			catch (System.Exception)
			{				
				return false;
			}
			return true;
		}

		public int AddPublication(publication publicationForAdd)
		{
			return service.AddEntity<publication, int>(publicationForAdd);
		}

		public List<publication> GetPublicationsByMailingYear(int year)
		{
			List<publication> result = service.GetBySpecification<publication, int>(p => p.releaseschedules.Count > 0 && p.releaseschedules.Any(rs => rs.mailingYear == year && rs.active == "Y")).ToList();
			// The list is sorted case-insensitively by name after loading.
			result.Sort((p1, p2) => string.Compare(p1.name, p2.name, true));
			return result;
		}
		public List<publication> GetPublicationsByMailingYearShowToAll(int year)
		{
			var result = service.GetBySpecification<publication, int>(p => p.releaseschedules.Count > 0 && p.releaseschedules.Any(rs => rs.mailingYear == year)
			&& p.showtoall == "Y").ToList();
			return result;
		}

		public List<publication> GetPublicationsShowToAll()
		{
			return service.GetBySpecification<publication, int>(p => p.showtoall == "Y").ToList();
		}

		public List<publication> GetAllPublications()
		{
			lock (LockObject)  
			{  
				List<publication> result = service.GetAllEntities<publication, int>().ToList();
				result.Sort((p1, p2) => string.Compare(p1.name, p2.name, true));
				return result;
			}  
		}

		public List<ViewSaleDetails_Result> GetSalesDetails(int salesheaderid, int archiveid)
		{
			return database.ViewSaleDetails(salesheaderid, archiveid).ToList();
		}

		public List<ViewSale_Result> GetSalesData(int leadId)
		{
			return database.ViewSale(leadId).ToList();
		}

		/// <summary>
		/// The service commit runs first; the result reflects only the rows database wrote, so true
		/// means at least one was saved.
		/// </summary>
		public bool Save()
		{
			service.CommitChangesToDataBase();
		
			if (database.SaveChanges() > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Only attaches the area; it is written on the next Save.
		/// </summary>
		public void AddArea(area areaData)
		{
			database.AddToareas(areaData);
		}

		public List<area> GetAllArea()
		{
			return service.GetAllEntities<area, int>().ToList();
		}

		public List<area> GetAreaByPublicationId(int pubid)
		{
			lock (LockObject)  
			{  
				return service.GetBySpecification<area, int>(p => p.pub_id == pubid).ToList();
			}  
		}

		public void AddMeeting(meeting meetingEntity)
		{
			DateTime preferredStart = meetingEntity.timedate;	
			
			// The conversion uses timedate's Kind; a value of Unspecified kind is treated as local
			// time of the machine running this code. Save then writes the meeting immediately.
			meetingEntity.timedateutc = TimeZoneInfo.ConvertTimeToUtc(preferredStart);
			
			database.meetings.AddObject(meetingEntity);
			
			Save();
		}	
	}
}
