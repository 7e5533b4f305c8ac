/*
 * Five [Flags] enums for docket order types, allowed-quantity order types, PO status, docket drop
 * status and drop types. Every nonzero member is a single bit, so values combine with bitwise OR.
 * For example, Insertion | Solo = 0x01 | 0x04 = 0x05. The same name can sit on different bits in
 * different enums: MOBO is 0x20 here but 0x04 in DropTypeEnum.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    [Flags]
    public enum DocketOrderTypeEnum
    {
        /// <summary>
        /// This zero member is not a bit, so HasFlag(InsertionOnly) is true for every value; test
        /// it with equality to zero instead.
        /// </summary>
        InsertionOnly = 0x0,
        Insertion = 0x1,
        PrintOnly = 0x02,
        Solo = 0x04,
        Addressed = 0x08,
        MediaDistribution = 0x10,
        MOBO = 0x20,
        Fulfillment = 0x40
    }

    [Flags]
    public enum EnvOrderTypeAllowedQtyEnum
    {
        None =0x0,
        Insertion = 0x1,
        PrintOnly = 0x02,
        Solo = 0x04,
        Addressed = 0x08,
        MediaDistribution = 0x10,
        MOBO = 0x20,
        Fulfillment = 0x40
    }

    [Flags]
    public enum POStatusEnum
    {
        UnPrinted =0x0,
        Printed = 0x1,
        Bindery = 0x2
    }

    [Flags]
    public enum DocketDropStatusEnum
    {
        None = 0x0,
        HasJiraId = 0x1,
        ArtApproval = 0x02,
        AccApprPrint = 0x04,
        SentToPrint = 0x08,
        Printed = 0x10,
        AccApprMail = 0x20,
        SOMTransmitted = 0x40,
        Shipped = 0x80,
        DelVerified = 0x100
    }

    [Flags]
    public enum DropTypeEnum
    {
        None = 0x0,
        Solo_Mail = 0x01,
        PrintOnly = 0x02,
        MOBO = 0x04,
        POBO = 0x08,
        Print_Hold = 0x10,
        MOBOCPC = 0x20

    }

}
