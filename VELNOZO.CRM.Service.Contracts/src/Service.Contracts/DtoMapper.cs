/*
 * Converts Note entities to NoteDto objects and back, and each collection overload runs the
 * single-item mapper over every element and returns a materialized list. A null input, whether a
 * single object or a collection, yields null rather than an empty result.
 */
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Service.Contracts.DTO;
using System.Collections.Generic;
using System.Linq;

namespace VELNOZO.CRM.Service.Contracts
{
    /// <summary>
    /// Extension class for mapping Dto classes from domains objects
    /// </summary>
    public static class DtoMapper
    {
        #region To Dto Extension Methods

        public static IEnumerable<NoteDto> ToDto(this ICollection<Note> notesEntities)
        {
            if (notesEntities == null)
            {
                return null;
            }

            return notesEntities.Select(notesEntity => notesEntity.ToDto()).ToList();
        }

        public static NoteDto ToDto(this Note note)
        {
            // Angle, TimeStamp, PositionX and PositionY are read through .Value, so a non-null
            // note with any of them unset throws InvalidOperationException; the other properties
            // are copied as they are.
            if (note == null)
            {
                return null;
            }
            else
                return new NoteDto
                {
                    Angle = note.Angle.Value,
                    Color = note.Color,
                    Note = note.NoteText,
                    TimeStamp = note.TimeStamp.Value,
                    XPosition = note.PositionX.Value,
                    YPosition = note.PositionY.Value,
                    UserId = note.UserId,
                    Id = note.Id

                };
        }

        #endregion
        #region To Entity Extension Methods
        public static Note ToEntity(this NoteDto dto)
        {
            // The reverse mapping copies the same eight properties, mapping Note to NoteText and
            // XPosition and YPosition to PositionX and PositionY.
            if (dto == null)
            {
                return null;
            }
            else
                return new Note
                {
                    Angle = dto.Angle,
                    Color = dto.Color,
                    NoteText = dto.Note,
                    TimeStamp = dto.TimeStamp,
                    PositionX = dto.XPosition,
                    PositionY = dto.YPosition,
                    UserId = dto.UserId,
                    Id =dto.Id
                };
        }

        public static IEnumerable<Note> ToEntity(this IEnumerable<NoteDto> notesDto)
        {
            if (notesDto == null)
            {
                return null;
            }

            // ToList runs every conversion now, so enumerating the returned list again does not
            // repeat the mapping.
            return notesDto.Select(notesEntity => notesEntity.ToEntity()).ToList();
        }
        #endregion
    }


}
