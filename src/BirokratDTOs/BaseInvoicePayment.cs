/*
 * Maps a payment row that points to its invoice header through MPO plus StevilkaRacuna, with the
 * amount and an integer payment-method code.
 */
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs
{
    public abstract class BaseInvoicePayment : BaseDto
    {
        [Column(Name = "MPO", Length = 3)]
        public string MPO { get; set; }
        [Column(Name = "NacinPlacila")]
        public int NacinPlacila { get; set; }
        [Column(Name = "StevilkaRacuna", Length = 10)]
        public string InvoiceNumber { get; set; }
        [Column(Name = "Znesek")]
        public decimal Amount { get; set; }
    }
}
