-- Stand-in for Birokrat's code table database (BIRO<year>3) on the SQL Server: only the tables
-- and columns that the mappings in src/BirokratDTOs name, quoted as linq2db names them.
CREATE TABLE "Partner" ("RecNo" serial PRIMARY KEY, "DavcnaStevilka" varchar(50), "DDV" int,
  "Drzava" varchar(3), "Sifra" varchar(10), "Partner" varchar(52), "Ulica" varchar(70),
  "IDStevilka" varchar(22), "Posta" varchar(10), "Kraj" varchar(50), "NeUporabljaj" int,
  "VrstaOsebe" int, "DatumVnosa" varchar(10), "MaticnaStevilka" varchar(20));
CREATE TABLE "Drzave" ("RecNo" serial PRIMARY KEY, "OznakaDrzave" varchar(3), "SifraISO" varchar(3));
CREATE TABLE "Artikel" ("RecNo" serial PRIMARY KEY, "Artikel" varchar(25), "SifraDavka" varchar(2),
  "Enota" varchar(10), "Opis" varchar(60), "NeUporabljaj" int, "DatumVnosa" varchar(10),
  "Davek" numeric, "Vrsta" varchar(30), "CenaZDavkom" numeric, "InternetDA" boolean NOT NULL DEFAULT false,
  "BarKoda" varchar(20));
CREATE TABLE "ArtikelMPCene" ("RecNo" serial PRIMARY KEY, "CenaZDavkom" numeric, "Artikel" varchar(25),
  "OznakaMP" varchar(2), "Velja" int);
CREATE TABLE "PrometniDavek" ("Sifra" varchar(2), "Procent" numeric, "VrstaDavka" int, "Drzava" varchar(3));
