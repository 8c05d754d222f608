/*
 * Holds the LinqToDB base mappings: a RecNo identity key that every document row shares, and the
 * header columns common to invoice types.
 */
using System;
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs
{
    public abstract class BaseDto
    {
        /// <summary>
        /// The creators fill this from the value that InsertWithInt32Identity returns after each
        /// insert.
        /// </summary>
        [PrimaryKey]
        [Identity]
        [Column("RecNo")]
        public int RecNo { get; set; }
    }
    
    public abstract class BaseInvoice : TNumberedDocument
    {
        [Column(Name = "DatumIzstavitve")]
        public DateTime? DateIssued { get; set; }
        /// <summary>
        /// The creators write DateTime.Now formatted "ddMMyyHHmm", a ten-character text.
        /// </summary>
        [Column(Name = "DatumVnosa")]
        public string RecordEntryDate { get; set; }
        [Column(Name = "DatumZaDDV")]
        public DateTime? VatDate { get; set; }
        
        [Column(Name = "ObracunDavka")]
        public string ObracunDavka { get; set; }
        
        [Column(Name = "Znesek")]
        public decimal? Znesek { get; set; }
        
        [Column(Name = "Ura")]
        public string Time { get; set; }
    }
}
