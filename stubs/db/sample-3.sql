-- Sample code tables for the stand-in databases (see schema-3.sql). The service stand-in's data
-- (stubs/DorleFenServer/data.json) refers to these codes.
INSERT INTO "Drzave" ("OznakaDrzave", "SifraISO") VALUES
  ('SI', 'SI'), ('HR', 'HR'), ('AT', 'AUT'), ('XK', NULL);
INSERT INTO "PrometniDavek" ("Sifra", "Procent", "VrstaDavka", "Drzava") VALUES
  ('1', 22, 1, 'SI'), ('2', 9.5, 2, 'SI'), ('H1', 25, 1, 'HR'), ('H2', 13, 2, 'HR');
INSERT INTO "Artikel" ("Artikel", "SifraDavka", "Enota", "Opis", "NeUporabljaj", "Davek", "Vrsta", "CenaZDavkom", "InternetDA", "BarKoda") VALUES
  ('A001', '1', 'kos', 'Stol', 0, 22, 'Pohistvo', 12.2, true, '3830000000011'),
  ('A002', '2', 'kg', 'Jabolka', 0, 9.5, 'Sadje', 5.475, true, NULL),
  ('A003', '1', 'kos', 'Miza', 0, 22, 'Pohistvo', 100, false, NULL),
  ('A004', '1', 'kos', 'Omara', 0, 22, 'Pohistvo', 50, true, NULL),
  ('A005', '1', 'kos', 'Polica', 0, 22, 'Pohistvo', NULL, false, NULL),
  ('A006', '1', 'kos', 'Lestev', 0, 22, 'Orodje', NULL, false, NULL),
  ('A007', '2', 'kg', 'Hruske', 0, 9.5, 'Sadje', NULL, false, NULL),
  ('IZV22', '1', 'kos', 'Izvoz blaga 22', 0, 22, 'Storitve', NULL, false, NULL),
  ('ROD22', '1', 'kos', 'Prodaja na daljavo 22', 0, 22, 'Storitve', NULL, false, NULL),
  ('STR22', '1', 'ura', 'Storitev 22', 0, 22, 'Storitve', NULL, false, NULL);
INSERT INTO "ArtikelMPCene" ("CenaZDavkom", "Artikel", "OznakaMP", "Velja") VALUES
  (99.994, 'A003', '01', -1), (45, 'A004', '01', -1), (13, 'A001', '02', NULL), (3.2, 'A007', '01', 0);
INSERT INTO "Partner" ("DavcnaStevilka", "DDV", "Drzava", "Sifra", "Partner", "Ulica", "IDStevilka", "Posta", "Kraj", "NeUporabljaj", "VrstaOsebe", "MaticnaStevilka") VALUES
  ('12345678', -1, 'SI', 'K0001', 'Podjetje d.o.o.', 'Glavna 1', 'SI12345678', '1000', 'Ljubljana', 0, -1, '1234567000'),
  (NULL, 0, 'SI', 'F0001', 'Janez Novak', 'Trg 2', NULL, '2000', 'Maribor', 0, 0, NULL),
  (NULL, 0, 'HR', 'MP0009', 'Ana Horvat', 'Ulica 3', NULL, '10000', 'Zagreb', 0, 0, NULL),
  ('98765432', -1, 'XK', 'K0002', 'Tuje podjetje', 'Rruga 4', NULL, '10000', 'Pristina', 0, -1, NULL),
  (NULL, 0, 'ZZ', 'F0002', 'Brez drzave', 'Pot 5', NULL, '3000', 'Celje', 0, 0, NULL);
-- Enough items and partners for the uploads to go in more than one batch of 50.
INSERT INTO "Artikel" ("Artikel", "SifraDavka", "Enota", "Opis", "NeUporabljaj", "Davek", "Vrsta", "CenaZDavkom", "InternetDA")
  SELECT 'B' || lpad(n::text, 3, '0'), '1', 'kos', 'Blago ' || n, 0, 22, 'Blago', n, true FROM generate_series(1, 45) n;
INSERT INTO "Partner" ("DavcnaStevilka", "DDV", "Drzava", "Sifra", "Partner", "Ulica", "Posta", "Kraj", "NeUporabljaj", "VrstaOsebe")
  SELECT NULL, 0, 'SI', 'P' || lpad(n::text, 3, '0'), 'Kupec ' || n, 'Ulica ' || n, '1000', 'Ljubljana', 0, 0 FROM generate_series(1, 48) n;
