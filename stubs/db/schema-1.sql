-- Stand-in for Birokrat's closings database (BIRO<year>1) on the SQL Server: only the tables
-- and columns that the mappings in src/BirokratDTOs name, quoted as linq2db names them.
CREATE TABLE "BankaZR" ("RecNo" serial PRIMARY KEY, "Banka" varchar(50), "Datum" timestamp,
  "DatumVnosa" varchar(10), "GK" int, "ImePartnerja" varchar(60), "JeZR" int NOT NULL,
  "NacinPlacilaIndex" int, "SifraPartnerja" varchar(10), "Stevilka" varchar(8), "VBreme" numeric,
  "VDobro" numeric, "VrstaDogodka" int, "OznakaLeta" varchar(4), "Opomba" varchar(255), "SIT" int);
CREATE TABLE "PrometniDavekObracunano" ("Datum2" timestamp);
