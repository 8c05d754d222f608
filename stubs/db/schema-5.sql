-- Stand-in for Birokrat's document database (BIRO<year>5) on the SQL Server: only the tables
-- and columns that the mappings in src/BirokratDTOs name, quoted as linq2db names them.
CREATE TABLE "Racuni" ("RecNo" serial PRIMARY KEY, "Stevilka" varchar(10), "MPO" varchar(3),
  "DatumIzstavitve" timestamp, "DatumVnosa" varchar(10), "DatumZaDDV" timestamp, "ObracunDavka" varchar(10),
  "Znesek" numeric, "Ura" varchar(8), "DatumDUR" timestamp, "DatumPlacila" timestamp,
  "DatumZapadlosti" timestamp, "SifraPartnerja" varchar(10), "ImePartnerja" varchar(60),
  "NaslovPartnerja" varchar(32), "KrajPartnerja" varchar(32), "NadaljnaProdaja" int,
  "PlacanoSIT" numeric, "Vneseno" numeric, "Sklic" varchar(30), "StevilkaObracunaDavka" int,
  "Storno" int, "InterniKomentar" varchar(255), "DrzavaDDV" varchar(3));
CREATE TABLE "RacuniSpecifikacija" ("RecNo" serial PRIMARY KEY, "Artikel" varchar(25), "Datum" timestamp,
  "DavekOdRazlike" int, "Kolicina" numeric, "MPO" varchar(3), "NabavnaCena" numeric, "NeUpostevajZaDDV" int,
  "ProcentDavka" numeric, "Rabat" numeric, "SifraDavka" varchar(2), "Stevilka" varchar(10), "Znesek" numeric,
  "ZnesekBrezDavka" numeric, "Zaporedje" int, "OsnovniPopust" numeric, "Ura" varchar(8));
CREATE TABLE "Dobropis" ("RecNo" serial PRIMARY KEY, "Stevilka" varchar(10), "MPO" varchar(3),
  "DatumIzstavitve" timestamp, "DatumPotrdila" timestamp, "DatumVnosa" varchar(10), "DatumZaDDV" timestamp,
  "ImePartnerja" varchar(60), "KrajPartnerja" varchar(32), "NadaljnaProdaja" int, "NaslovPartnerja" varchar(32),
  "SifraPartnerja" varchar(10), "Sklic" varchar(30), "Storno" int, "SuperRabat" numeric, "Ura" varchar(8),
  "VrstaDobropisa" int, "Znesek" numeric, "InterniKomentar" varchar(255), "DrzavaDDV" varchar(3));
CREATE TABLE "DobropisSpecifikacija" ("RecNo" serial PRIMARY KEY, "Artikel" varchar(25), "Datum" timestamp,
  "DavekOdRazlike" int, "DodatniPopust1" numeric, "DodatniPopust2" numeric, "DodatniPopust3" numeric,
  "Kolicina" numeric, "MPO" varchar(3), "NabavnaCena" numeric, "NeUpostevajZaDDV" int, "OsnovniPopust" numeric,
  "ProcentDavka" numeric, "Rabat" numeric, "SifraDavka" varchar(2), "Stevilka" varchar(10), "Ura" varchar(8),
  "Zaporedje" int, "Znesek" numeric, "ZnesekBrezDavka" numeric);
CREATE TABLE "RacuniMP" ("RecNo" serial PRIMARY KEY, "Stevilka" varchar(10), "MPO" varchar(3),
  "DatumIzstavitve" timestamp, "DatumVnosa" varchar(10), "DatumZaDDV" timestamp, "ObracunDavka" varchar(10),
  "Znesek" numeric, "Ura" varchar(8), "StevilkaPOS" varchar(10));
CREATE TABLE "RacuniMPSpecifikacija" (LIKE "RacuniSpecifikacija" INCLUDING ALL);
ALTER TABLE "RacuniMPSpecifikacija" DROP COLUMN "OsnovniPopust";
CREATE TABLE "RacuniMPSpecifikacijaPlacila" ("RecNo" serial PRIMARY KEY, "MPO" varchar(3), "NacinPlacila" int,
  "StevilkaRacuna" varchar(10), "Znesek" numeric);
CREATE TABLE "RacuniMPDDV" (LIKE "RacuniMP" INCLUDING ALL);
ALTER TABLE "RacuniMPDDV" ADD "SifraPartnerja" varchar(10), ADD "ImePartnerja" varchar(60);
CREATE TABLE "RacuniMPDDVSpecifikacija" (LIKE "RacuniSpecifikacija" INCLUDING ALL);
ALTER TABLE "RacuniMPDDVSpecifikacija" DROP COLUMN "OsnovniPopust", DROP COLUMN "Ura";
CREATE TABLE "RacuniMPDDVSpecifikacijaPlacila" (LIKE "RacuniMPSpecifikacijaPlacila" INCLUDING ALL);
CREATE TABLE "POSRacuni" ("RecNo" serial PRIMARY KEY, "DatumIzstavitve" timestamp, "DatumVnosa" varchar(10),
  "DDV" int, "Dobavnica" numeric, "Kupec" varchar(10), "MPO" varchar(3), "NazivKupca" varchar(60),
  "PrenosVMP" numeric, "Receptor" int, "Reprezentanca" numeric, "Reprezentanca1" numeric, "Stevilka" bigint,
  "TaxFree" int, "Ura" varchar(8), "Znesek" numeric, "Komentar" varchar(255));
CREATE TABLE "POSRacuniSpecifikacija" ("RecNo" serial PRIMARY KEY, "Artikel" varchar(25), "Cena" numeric,
  "Datum" timestamp, "DatumDodajanja" timestamp, "Kolicina" numeric, "MPO" varchar(3), "OnemogociPopust" int,
  "Opis" varchar(60), "OtroskiPopust" int, "Popust" int, "SamostojenIzpis" int, "SifraDavka" varchar(2),
  "SifraPopusta" int, "Stevilka" bigint, "SteviloOseb" int, "Znesek" numeric);
CREATE TABLE "POSRacuniSpecifikacijaPlacila" ("RecNo" serial PRIMARY KEY, "MPO" varchar(3), "NacinPlacila" int,
  "StevilkaRacuna" bigint, "Znesek" numeric);
