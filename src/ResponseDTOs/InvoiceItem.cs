/*
 * Declares no members of its own; all its data comes from BaseInvoiceItem.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
    [Serializable, DataContract]
    public class InvoiceItem : BaseInvoiceItem
    {
    }
}
