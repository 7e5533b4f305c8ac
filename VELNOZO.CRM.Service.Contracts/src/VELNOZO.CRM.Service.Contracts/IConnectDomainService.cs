/*
 * Declares the contract for finding a Domain.User by name or ID, updating one, and loading a
 * user's notes as NoteDto items or saving a batch of them.
 */
using System.Collections.Generic;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Service.Contracts
{
    public interface IConnectDomainService
    {
        /// <summary>
        /// Find user by user name.
        /// </summary>
        /// <param name="userName">userName</param>
        Domain.User GetConnectUserByuserName(string userName);
        Domain.User GetConnectUserById(int userId);
        bool UpdateConnectUser(Domain.User userEntity);
        IEnumerable<NoteDto> GetAllNotes(int userId);
        void SaveNotes(IEnumerable<NoteDto> noteDtos);
    }
}
