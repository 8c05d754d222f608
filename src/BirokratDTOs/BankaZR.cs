/*
 * Maps one row of the BankaZR table for LinqToDB and inherits its RecNo identity key from BaseDto.
 * WholesaleInvoiceCreator fills these rows with distance-sale tax totals and inserts them through
 * its closings context.
 */
using System;
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs
{
    [Table("BankaZR")]
    public class BankaZR : BaseDto
    {
        [Column(Name = "Banka", Length = 50)]
        public string Banka { get; set; }
        
        [Column(Name = "Datum")]
        public DateTime? Datum { get; set; }
        
        [Column(Name = "DatumVnosa")]
        public string DatumVnosa { get; set; }
        
        [Column(Name = "GK")]
        public int? GK { get; set; }
        
        [Column(Name = "ImePartnerja", Length = 60)]
        public string ImePartnerja { get; set; }
        
        [Column(Name = "JeZR", Length = 60)]
        public int JeZR { get; set; }
        
        [Column(Name = "NacinPlacilaIndex")]
        public int? NacinPlacilaIndex { get; set; }

        [Column(Name = "SifraPartnerja", Length = 10)]
        public string SifraPartnerja { get; set; }
        
        [Column(Name = "Stevilka", Length = 8)]
        public string Stevilka { get; set; }
        
        [Column(Name = "VBreme")]
        public decimal? VBreme { get; set; }

        [Column(Name = "VDobro")]
        public decimal? VDobro { get; set; }
        
        [Column(Name = "VrstaDogodka")]
        public int? VrstaDogodka { get; set; }
        
        [Column(Name = "OznakaLeta")]
        public string OznakaLeta { get; set; }
        
        /// <summary>
        /// The property is named Notes but is stored in the Opomba column, so raw SQL must use the
        /// column name.
        /// </summary>
        [Column(Name = "Opomba")]
        public string Notes { get; set; }

        /// <summary>
        /// Starts at -1, so a new row carries -1 unless set otherwise.
        /// </summary>
        [Column(Name = "SIT")]
        public int? SIT { get; set; } = -1;
    }
}
