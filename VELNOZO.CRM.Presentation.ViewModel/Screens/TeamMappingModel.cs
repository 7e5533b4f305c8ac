/*
 * Edits which supervisor each rep reports to, working on an in-memory member list and keeping one
 * pending change per rep until Save. Fill turns the two query tables into the team, member and
 * candidate lists, and selecting a team filters the members by SuperID. Add and Remove update the
 * members at once and record a change; Save hands all pending changes to SQLUtils and then clears
 * them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Team mapping: the teams (supervisors) with their reps, the reps that can join, and the changes saved as new
    /// supervisors of the reps.
    /// </summary>
    public class TeamMappingModel : ScreenViewModelBase
    {
        private readonly SQLUtils m_su;
        /// <summary>
        /// Every rep with its team's ID in SuperID; TeamReps is a filtered copy of it for the
        /// selected team.
        /// </summary>
        private readonly List<RepsDTO> m_members = new List<RepsDTO>();
        private readonly List<NewTeamDTO> m_changes = new List<NewTeamDTO>();
        private RepsDTO m_selectedTeam;
        private List<RepsDTO> m_teamReps;

        public TeamMappingModel(SQLUtils su, bool isfr)
        {
            this.m_su = su;
            this.ISFR = isfr;
            this.AddCommand = new RelayCommand(this.Add);
            this.RemoveCommand = new RelayCommand(this.Remove);
            // The pending changes are cleared after the write, so a second Save with no edits
            // sends an empty list.
            this.SaveCommand = new RelayCommand(() => { this.m_su.UpdateSupers(this.m_changes); this.m_changes.Clear(); });
        }

        /// <summary>Franchise user: the franchise teams only.</summary>
        public bool ISFR { get; private set; }

        public List<RepsDTO> Teams { get; private set; }

        public List<RepsDTO> Candidates { get; private set; }

        public RepsDTO SelectedCandidate { get; set; }

        public RepsDTO SelectedTeamRep { get; set; }

        public RepsDTO SelectedTeam
        {
            get { return this.m_selectedTeam; }
            set
            {
                this.m_selectedTeam = value;
                // The filter runs on every assignment, which is how Change refreshes TeamReps
                // after an edit.
                this.TeamReps = value == null ? new List<RepsDTO>() : this.m_members.Where(p => p.SuperID == value.ID).ToList();
                this.RaisePropertyChanged("SelectedTeam");
            }
        }

        public List<RepsDTO> TeamReps
        {
            get { return this.m_teamReps; }
            private set { this.m_teamReps = value; this.RaisePropertyChanged("TeamReps"); }
        }

        /// <summary>The changes Save writes (one per rep, the last one).</summary>
        public List<NewTeamDTO> Changes
        {
            get { return this.m_changes; }
        }

        public RelayCommand AddCommand { get; private set; }

        public RelayCommand RemoveCommand { get; private set; }

        public RelayCommand SaveCommand { get; private set; }

        public void Load()
        {
            // Reads both tables from the database and rebuilds all lists; pending changes are
            // kept.
            this.Fill(this.m_su.GetTeamsCandidates(), this.m_su.GetRepsToTeamsCandidates());
        }

        /// <summary>teams: GetTeamsCandidates (a row per team and rep), reps: GetRepsToTeamsCandidates.</summary>
        public void Fill(DataTable teams, DataTable reps)
        {
            this.Teams = new List<RepsDTO>();
            this.m_members.Clear();
            for (int i = 0; i < teams.Rows.Count; i++)
            {
                DataRow r = teams.Rows[i];
                // For franchise users a row whose sendmsg is not Y is skipped whole, so neither
                // its team nor its rep is kept.
                if (this.ISFR && r["sendmsg"].ToString() != "Y")
                {
                    continue;
                }
                int sid = Convert.ToInt32(r["SID"]);
                // A team arrives once per member row, so it is added only the first time its SID
                // appears, named from that row.
                if (!this.Teams.Any(p => p.ID == sid))
                {
                    this.Teams.Add(new RepsDTO { ID = sid, FullName = r["Team"].ToString() });
                }
                // A team row without a rep keeps the team but adds no member.
                if (r["RepID"] != DBNull.Value)
                {
                    this.m_members.Add(new RepsDTO { ID = Convert.ToInt32(r["RepID"]), FullName = r["REP"].ToString(), SuperID = sid });
                }
            }
            this.Candidates = new List<RepsDTO>();
            for (int i = 0; i < reps.Rows.Count; i++)
            {
                // The name is first and last name joined by a space; the candidates are not
                // filtered by ISFR.
                this.Candidates.Add(new RepsDTO { ID = Convert.ToInt32(reps.Rows[i]["id"]), FullName = reps.Rows[i]["fname"] + " " + reps.Rows[i]["lname"] });
            }
            // An empty name announces every property, since Teams and Candidates have no notifying
            // setters.
            this.RaisePropertyChanged(string.Empty);
        }

        private void Add()
        {
            if (this.SelectedTeam == null || this.SelectedCandidate == null)
            {
                return;
            }
            // A rep belongs to at most one team: any earlier membership is dropped first, so
            // moving a rep between teams is a single Add.
            this.m_members.RemoveAll(p => p.ID == this.SelectedCandidate.ID);
            this.m_members.Add(new RepsDTO { ID = this.SelectedCandidate.ID, FullName = this.SelectedCandidate.FullName, SuperID = this.SelectedTeam.ID });
            this.Change(this.SelectedCandidate.ID, this.SelectedTeam.ID, "N");
        }

        private void Remove()
        {
            if (this.SelectedTeamRep == null)
            {
                return;
            }
            this.m_members.RemoveAll(p => p.ID == this.SelectedTeamRep.ID);
            // A removal is recorded with supervisor 0 and Removed Y, where Add records Removed N.
            this.Change(this.SelectedTeamRep.ID, 0, "Y");
        }

        private void Change(int rep_id, int super_id, string removed)
        {
            // Only the latest change per rep is kept: adding rep 5 to team 2 and then removing him
            // leaves one entry, supervisor 0, removed Y.
            this.m_changes.RemoveAll(p => p.ID == rep_id);
            this.m_changes.Add(new NewTeamDTO { ID = rep_id, SupervisorID = super_id, Removed = removed });
            // Reassigning the same team reruns its setter, which rebuilds TeamReps from the edited
            // members.
            this.SelectedTeam = this.SelectedTeam;
        }
    }
}
