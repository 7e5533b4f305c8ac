/*
 * Carries one area row of an envelope order as plain get/set properties with no logic, so the code
 * that fills it decides every value and nothing is checked here.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvelopsOrderArea
    {
        public string Area { get; set; }
        public int Area_id { get; set; }
        /// <summary>
        /// Circulation and CirculationApt are nullable, so an unset value stays null and can be
        /// told apart from a stored 0. The bool flags beside them start as false.
        /// </summary>
        public int? Circulation { get; set; }
        public int? CirculationApt { get; set; }
        public string Code { get; set; }
        public int Id { get; set; }
        public bool IsCirculation { get; set; }
        public bool IsCirculationAPT { get; set; }
        public bool IsRunOut { get; set; }
        public bool IsRunOutA { get; set; }
        /// <summary>
        /// IsZoneActive is a string, not a bool, so any text can be stored and no true/false
        /// conversion happens here.
        /// </summary>
        public string IsZoneActive { get; set; }
        public int Order_Id { get; set; }
        public int? Quantity { get; set; }
        public int? ReassignQuantity { get; set; }
        public int? ReassignQuantityA { get; set; }
        public string Zone { get; set; }
    }
}
