-- The database behind ShoppingSite.ssdl; safe to run twice.
CREATE TABLE IF NOT EXISTS "Item" ("Id" serial PRIMARY KEY, "Name" text, "Price" int4 NOT NULL, "Picture" text, "Type" int4 NOT NULL);
CREATE TABLE IF NOT EXISTS "User" ("Id" serial PRIMARY KEY, "Name" text, "Password" text, "status" int4 NOT NULL, "Email" text, "Address" text, "UserName" text);
CREATE TABLE IF NOT EXISTS "FeedBack" ("Id" serial PRIMARY KEY, "Name" text, "Comment" text);
-- No page creates an administrator (status 1): this is the one to log in with.
INSERT INTO "User" ("Name", "Password", "status", "UserName")
SELECT 'admin', 'admin', 1, 'admin' WHERE NOT EXISTS (SELECT 1 FROM "User" WHERE "status" = 1);
