-- Part of the SQL Server stand-in: run once as the database owner on a new database "zyoa".
-- SQL Server converts a varchar to a number when it is compared with one; these operators do
-- the same in PostgreSQL (text against integer, either side). Text that is not a whole number
-- (an attachment's form guid) compares as unequal instead of failing the statement.
CREATE SCHEMA IF NOT EXISTS oa;

CREATE FUNCTION public.text_eq_int(text, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$SELECT CASE WHEN $1 ~ '^\s*-?\d+\s*$' THEN $1::integer = $2 ELSE false END$$;
CREATE FUNCTION public.text_ne_int(text, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$SELECT CASE WHEN $1 ~ '^\s*-?\d+\s*$' THEN $1::integer <> $2 ELSE true END$$;
CREATE FUNCTION public.int_eq_text(integer, text) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$SELECT CASE WHEN $2 ~ '^\s*-?\d+\s*$' THEN $1 = $2::integer ELSE false END$$;
CREATE FUNCTION public.int_ne_text(integer, text) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$SELECT CASE WHEN $2 ~ '^\s*-?\d+\s*$' THEN $1 <> $2::integer ELSE true END$$;
CREATE OPERATOR public.= (LEFTARG = text, RIGHTARG = integer, FUNCTION = public.text_eq_int);
CREATE OPERATOR public.<> (LEFTARG = text, RIGHTARG = integer, FUNCTION = public.text_ne_int);
CREATE OPERATOR public.= (LEFTARG = integer, RIGHTARG = text, FUNCTION = public.int_eq_text);
CREATE OPERATOR public.<> (LEFTARG = integer, RIGHTARG = text, FUNCTION = public.int_ne_text);
