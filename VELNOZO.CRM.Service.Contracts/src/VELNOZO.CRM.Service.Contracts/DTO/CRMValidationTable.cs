/*
 * One validation row: a decimal range from LowerRange to UpperRange, with description, feedback
 * and acceptability values, all unchecked.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class CRMValidationTable
    {
        public int Acceptability { get; set; }
        public string DescriptionOfValue { get; set; }
        public int ID { get; set; }
        public decimal LowerRange { get; set; }
        public string Parameters { get; set; }
        public decimal UpperRange { get; set; }
        public string UserFeedBack { get; set; }
    }
}
