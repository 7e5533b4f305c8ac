using System;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// The personal notes of a user: edited and added in the grid, saved or deleted through the profile controller.
    /// </summary>
    public class PersonalNotesModel : ScreenViewModelBase
    {
        private readonly IProfileScreens controller;
        private readonly int m_user_id;

        public PersonalNotesModel(IProfileScreens controller, int user_id)
        {
            this.controller = controller;
            this.m_user_id = user_id;
            this.Notes = new ObservableCollection<NoteDto>(this.controller.GetAllNotes(user_id));
            this.SaveCommand = new RelayCommand(this.Save);
            this.DeleteCommand = new RelayCommand(this.Delete);
        }

        public ObservableCollection<NoteDto> Notes { get; private set; }

        public NoteDto SelectedNote { get; set; }

        public RelayCommand SaveCommand { get; private set; }

        public RelayCommand DeleteCommand { get; private set; }

        // a row added in the grid has no time yet
        private void Save()
        {
            foreach (NoteDto note in this.Notes)
            {
                note.UserId = this.m_user_id;
                if (note.TimeStamp == DateTime.MinValue)
                {
                    note.TimeStamp = DateTime.Now;
                }
            }
            // SaveNotes gives every new row of one call the same id: each new row on its own, then the others
            foreach (NoteDto note in this.Notes.Where(p => p.Id == 0).ToList())
            {
                this.controller.SaveNotes(new[] { note });
            }
            this.controller.SaveNotes(this.Notes.Where(p => p.Id != 0).ToList());
            // the stored rows (with their ids), so a second Save or a Delete acts on them
            this.Notes.Clear();
            foreach (NoteDto note in this.controller.GetAllNotes(this.m_user_id))
            {
                this.Notes.Add(note);
            }
        }

        private void Delete()
        {
            NoteDto note = this.SelectedNote;
            if (note == null)
            {
                return;
            }
            this.controller.DeleteNotes(new[] { note });
            this.Notes.Remove(note);
        }
    }
}
