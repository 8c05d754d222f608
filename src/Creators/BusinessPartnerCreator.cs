/*
 * Finds, checks, creates and caches local business partners for partner records received from a
 * remote API. GetBusinessPartner first checks an in-memory cache keyed by the remote partner Id.
 * On a miss it looks the partner up by code through GetPartnerByCodeAndValidate, which opens
 * Abort/Retry/Ignore dialogs when the country, partner type or tax number differ. If that lookup
 * finds nothing, CreateBusinessPartnerIfNeeded reuses a company with the same tax number and
 * country, or inserts a new partner with the next MP code. It then caches the partner and posts
 * its code back to the API. The cache belongs to the instance and lasts as long as the instance
 * does.
 */
using System;
using System.Linq; 
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Collections.Generic;
using LinqToDB; 
using DorleFen.BirokratSyncAgent.BirokratDTOs; 
using DorleFen.BirokratSyncAgent.DatabaseAccess;
using DorleFen.BirokratSyncAgent.Helpers;

namespace DorleFen.BirokratSyncAgent.Creators
{
    public class BusinessPartnerCreator : IBusinessPartnerCreator
    {
        /// <summary>
        /// Maps a remote partner Id to a local partner. A value can be null: when a lookup by code
        /// finds nothing, null is stored. Later GetBusinessPartner calls for that Id then return
        /// null without querying, until CreateBusinessPartnerIfNeeded overwrites the entry.
        /// </summary>
        private readonly Dictionary<long, BusinessPartner> _cache;
        private readonly IRequestHelper _requestHelper;

        public BusinessPartnerCreator(IRequestHelper requestHelper)
        {
            _requestHelper = requestHelper;
            _cache = new Dictionary<long, BusinessPartner>();
        }

        /// <summary>
        /// Returns the partner whose Code equals the incoming code, or null when there is none.
        /// SingleOrDefault throws if more than one row has that code. The three checks run in
        /// order. On a mismatch, Abort throws, Retry reloads the row and runs every check again,
        /// and Ignore moves on to the next check. A partner is returned once it passes each check
        /// or the user ignores each mismatch.
        /// </summary>
        public BusinessPartner GetPartnerByCodeAndValidate(IDataContext codeTablesDb, ResponseDTOs.BusinessPartner businessPartnerData)
        {
            // Mapper attaches the associated Country to the entity, because the ISO code
            // comparison below reads partner.Country.IsoCode.
            var partner = codeTablesDb.GetTable<BusinessPartner>().Where(x => x.Code == businessPartnerData.Code)
                .Select(x => Mapper(x, x.Country)).SingleOrDefault();
            if(partner is null)
            {
                return null;
            }

            // The stored ISO code may be in any of the three incoming forms. For example, a stored
            // "SI" matches when Alpha2Code is "SI", whatever the other two hold.
            var countryCodes = new List<string>
            {
                businessPartnerData.Country.Alpha2Code,
                businessPartnerData.Country.Alpha3Code,
                businessPartnerData.Country.NumericCode
            };
            if (!countryCodes.Contains(partner.Country.IsoCode))
            {
                // Retry is recursive, so the user can correct the record in the database before
                // choosing it. Each retry adds a stack frame.
                var dialogResult = MessageBox.Show($"Partner z šifro '{partner.Code}' ima drugačno šifro države."
                                                    + Environment.NewLine + "Birokrat: " + partner.CountryCode + " | DorleFen: " + string.Join(", ", countryCodes),
                    "Uh-oh?!", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning);
                if (dialogResult == DialogResult.Abort)
                {
                    throw new Exception("Aborted!");
                }
                if (dialogResult == DialogResult.Retry)
                {
                    return GetPartnerByCodeAndValidate(codeTablesDb, businessPartnerData);
                }
            }
            // This is an ordinal, case-sensitive comparison, so "COMPANY" and "company" count as
            // different.
            if (partner.PartnerType != businessPartnerData.PartnerType)
            {
                var dialogResult = MessageBox.Show($"Partner z šifro '{partner.Code}' ima drugačen status!"
                                                    + Environment.NewLine + "Birokrat: " + partner.PartnerType + " | DorleFen: " + businessPartnerData.PartnerType,
                    "Uh-oh?!", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning);
                if (dialogResult == DialogResult.Abort)
                {
                    throw new Exception("Aborted!");
                }
                if (dialogResult == DialogResult.Retry)
                {
                    return GetPartnerByCodeAndValidate(codeTablesDb, businessPartnerData);
                }
            }
            // Tax numbers are compared only for partners stored as "COMPANY". Other partner types
            // skip this check.
            if (partner.PartnerType == "COMPANY" && partner.TaxNumber != businessPartnerData.TaxNumber)
            {
                var dialogResult = MessageBox.Show($"Partner z šifro '{partner.Code}' ima drugačno davčno številko!"
                                                    + Environment.NewLine + "Birokrat: " + partner.TaxNumber + " | DorleFen: " + businessPartnerData.TaxNumber,
                    "Uh-oh?!", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning);
                if (dialogResult == DialogResult.Abort)
                {
                    throw new Exception("Aborted!");
                }
                if (dialogResult == DialogResult.Retry)
                {
                    return GetPartnerByCodeAndValidate(codeTablesDb, businessPartnerData);
                }
            }

            return partner;
        }

        /// <summary>
        /// Sets the navigation property on the same instance and returns that instance, so the
        /// projection yields the entity itself.
        /// </summary>
        private BusinessPartner Mapper(BusinessPartner businessPartner, Country country)
        {
            businessPartner.Country = country;
            return businessPartner;
        }

        /// <summary>
        /// Null input gives null. On a cache miss with a blank code, nothing is looked up or cached
        /// and null is returned. Otherwise the lookup result, including null, is cached under the
        /// remote Id.
        /// </summary>
        public BusinessPartner GetBusinessPartner(IDataContext codeTablesDb, ResponseDTOs.BusinessPartner businessPartnerData)
        {
            if(businessPartnerData is null)
            {
                return null;
            }
            if (_cache.TryGetValue(businessPartnerData.Id, out var partner))
            {
                return partner;
            }
            if(!string.IsNullOrWhiteSpace(businessPartnerData.Code))
            {
                partner = GetPartnerByCodeAndValidate(codeTablesDb, businessPartnerData);
                _cache[businessPartnerData.Id] = partner;
            }

            return partner;
        }

        /// <summary>
        /// Does nothing when the input is null or a partner is already known, either cached or
        /// found by code. Otherwise it finds or creates a local partner, caches it and sends its
        /// code to the API.
        /// </summary>
        public async Task CreateBusinessPartnerIfNeeded(BirokratCodeTablesDb codeTablesDb, ResponseDTOs.License license, ResponseDTOs.BusinessPartner businessPartnerData)
        {
            var partner = GetBusinessPartner(codeTablesDb, businessPartnerData);

            if (businessPartnerData != null && partner is null)
            {
                // Fallback match for companies that have a tax number. It considers partners whose
                // country ISO code equals any of the three incoming forms, whose IsLegalPerson
                // equals -1 and whose tax number matches. Among these, it reuses the one whose
                // code sorts highest as a string.
                if (businessPartnerData.PartnerType == "COMPANY" && !string.IsNullOrEmpty(businessPartnerData.TaxNumber))
                {
                    var countryCodes = new List<string>
                    {
                        businessPartnerData.Country.Alpha2Code,
                        businessPartnerData.Country.Alpha3Code,
                        businessPartnerData.Country.NumericCode
                    };
                    partner = codeTablesDb.GetTable<BusinessPartner>().Where(x => countryCodes.Contains(x.Country.IsoCode))
                        .Where(x => x.IsLegalPerson == -1 && x.TaxNumber == businessPartnerData.TaxNumber)
                        .OrderByDescending(x => x.Code).FirstOrDefault();
                }
                if (partner is null)
                {
                    partner = CreateBusinessPartner(codeTablesDb, businessPartnerData);
                }
                // The cache is filled before the request is sent. If the request throws, the
                // partner stays cached, so later calls for this Id find it and skip the request.
                _cache[businessPartnerData.Id] = partner;
                // Posts the local code as JSON, for example {"code": "MP0043"}, built by string
                // concatenation.
                await _requestHelper.MakeRequest<ResponseDTOs.BusinessPartner>(new RequestParameters
                {
                    EndPoint = $"licenses/{license.Id}/integrations/birokrat/client/partners/{businessPartnerData.Id}/update_code/",
                    RequestMethod = "POST",
                    RequestBody = "{\"code\": \"" + partner.Code + "\"}"
                });
            }
        }

        public static BusinessPartner CreateBusinessPartner(BirokratCodeTablesDb db, ResponseDTOs.BusinessPartner partnerData)
        {
            // Sorting by length first keeps numeric order: MP10000 comes before MP9999. A plain
            // text sort would put MP9999 first. Codes with anything but digits after MP are skipped.
            var maxCode = db.GetTable<BusinessPartner>().Select(x => x.Code).Where(x => x.StartsWith("MP")).OrderByDescending(x => x.Length).ThenByDescending(x => x)
                .AsEnumerable().FirstOrDefault(x => x.Length > 2 && x.Skip(2).All(Char.IsDigit));
            // With no usable MP code, the first code is MP0001: the number 1 padded to four
            // digits.
            var codeNumber = 1;
            var padLength = 4;
            if (maxCode != null)
            {
                // Keeps the current width. For example, MP0042 gives pad length 4 and the next
                // code MP0043. MP9999 gives MP10000.
                padLength = maxCode.Length - 2;
                // Int32.Parse throws OverflowException when the digits exceed the int range.
                codeNumber = Int32.Parse(maxCode.Substring(2, padLength)) + 1;
            }
            // GetCountry can prompt the user when no country matches the incoming ISO codes.
            var country = BirokratDatabaseHelpers.GetCountry(db, partnerData.Country);
            var code = "MP" + codeNumber.ToString().PadLeft(padLength, '0');
            // TrimToLength trims the text fields and cuts them to fixed maximum lengths, turning
            // null or empty values into null. Updated holds the local time as ten digits: day,
            // month, year, hour and minute.
            var businessPartner = new BusinessPartner
            {
                Code = code,
                Name = partnerData.Name.TrimToLength(50),
                Street = partnerData.Street.TrimToLength(70),
                City = partnerData.City.TrimToLength(50),
                PostalCode = partnerData.ZipCode.TrimToLength(10),
                CountryCode = country.Code,
                TaxNumber = partnerData.TaxNumber.TrimToLength(50),
                VatId = partnerData.VatId.TrimToLength(22),
                TaxPayer = partnerData.TaxPayer,
                PartnerType = partnerData.PartnerType,
                Updated = DateTime.Now.ToString("ddMMyyHHmm")
            };
            // Inserts the row at once. The returned object is what callers cache, and its Code is
            // what gets reported to the API.
            db.Insert(businessPartner);

            return businessPartner;
        }
    }
}
