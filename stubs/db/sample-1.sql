-- Sample closings for the stand-in databases (see schema-1.sql): VAT is closed up to this date.
INSERT INTO "PrometniDavekObracunano" ("Datum2") VALUES ('2026-01-31');
