/*
 * Resolves an incoming country to a local country row by matching its ISO code against the Alpha2,
 * Alpha3 or numeric form. When nothing matches, a dialog lists the three codes. Abort throws, and
 * Retry queries again recursively so the user can add or fix the country first. Ignore returns
 * null.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LinqToDB;
using DorleFen.BirokratSyncAgent.BirokratDTOs;

namespace DorleFen.BirokratSyncAgent.Helpers
{
    public static class BirokratDatabaseHelpers
    {
        public static Country GetCountry(this IDataContext db, ResponseDTOs.Country countryData)
        {
            // If several rows match any of the three forms, FirstOrDefault takes the first one
            // returned, and no order is specified.
            var country = db.GetTable<Country>()
                .FirstOrDefault(x => x.IsoCode == countryData.Alpha2Code
                    || x.IsoCode == countryData.Alpha3Code
                    || x.IsoCode == countryData.NumericCode);

            if (country is null)
            {
                DialogResult dialogResult = MessageBox.Show(
                    $"V šifrantu držav ne obstaja država z ISO kodo:"
                    + Environment.NewLine + "Dvomestna šifra: " + countryData.Alpha2Code
                    + Environment.NewLine + "Trimestna šifra: " + countryData.Alpha3Code
                    + Environment.NewLine + "Numerična šifra: " + countryData.NumericCode
                    + Environment.NewLine + "Vnesite oz. uredite obstoječo državo in poskusite ponovno!", "Uh-oh?!", MessageBoxButtons.AbortRetryIgnore);
                if (dialogResult == DialogResult.Abort)
                {
                    throw new Exception("Aborted!");
                }
                if (dialogResult == DialogResult.Retry)
                {
                    return GetCountry(db, countryData);
                }
            }

            return country;
        }
    }
}
