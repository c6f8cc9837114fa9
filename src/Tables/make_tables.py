#!/usr/bin/env python3
"""Writes the game's config tables: src/Tables/<Name>.tsv -> src/Resources/Tables/<Name>.bytes.

Each .tsv is UTF-8, tab-separated:
  line 1: the field names, in the order the table's *Reader reads them
  line 2: the field types: int (ReadInt32), float (ReadSingle), string (ReadString), bool, long, double
  then one row per line. Blank lines and lines starting with '#' are comments.
  In a string cell, \\n, \\t and \\\\ stand for a newline, a tab and a backslash; an empty cell is "" (or 0 for numbers).
The .bytes file is what the reader reads: int32 row count, then each row's fields (BinaryWriter layout:
little-endian numbers, strings as a 7-bit-encoded length + UTF-8 bytes).

  python3 src/Tables/make_tables.py           rewrite every .bytes
  python3 src/Tables/make_tables.py --check   also compare each header with its reader's Read calls in src/
"""
import os
import re
import struct
import sys

HERE = os.path.dirname(os.path.abspath(__file__))
SRC = os.path.dirname(HERE)
OUT = os.path.join(SRC, "Resources", "Tables")
READ = {"int": "Int32", "float": "Single", "string": "String", "bool": "Boolean", "long": "Int64", "double": "Double"}


def string_bytes(s):
    data = s.encode("utf-8")
    n, out = len(data), bytearray()
    while n >= 0x80:
        out.append((n & 0x7F) | 0x80)
        n >>= 7
    out.append(n)
    return bytes(out) + data


def unescape(s):
    return re.sub(r"\\(.)", lambda m: {"n": "\n", "t": "\t", "\\": "\\"}.get(m.group(1), "\\" + m.group(1)), s)


def cell(t, v):
    v = v.strip() if t != "string" else v
    if t == "int":
        return struct.pack("<i", int(v or 0))
    if t == "long":
        return struct.pack("<q", int(v or 0))
    if t == "float":
        return struct.pack("<f", float(v or 0))
    if t == "double":
        return struct.pack("<d", float(v or 0))
    if t == "bool":
        return b"\x01" if v.lower() in ("1", "true") else b"\x00"
    if t == "string":
        return string_bytes(unescape(v))
    raise ValueError("unknown type " + t)


def read_tsv(path):
    lines = [l.rstrip("\r\n") for l in open(path, encoding="utf-8")]
    lines = [l for l in lines if l.strip() and not l.startswith("#")]
    names, types = lines[0].split("\t"), lines[1].split("\t")
    if len(names) != len(types):
        raise ValueError("%s: %d names, %d types" % (path, len(names), len(types)))
    rows = []
    for i, l in enumerate(lines[2:]):
        cells = l.split("\t")
        if len(cells) > len(names):
            raise ValueError("%s: row %d has %d cells, header %d" % (path, i + 1, len(cells), len(names)))
        rows.append(cells + [""] * (len(names) - len(cells)))
    keys = [r[0].strip() for r in rows]
    if len(set(keys)) != len(keys):
        raise ValueError("%s: a key stands twice" % path)
    return names, types, rows


def reader_fields(table):
    """(field, ReadX) pairs of the reader that loads `table`, from its source in src/."""
    for root, _, files in os.walk(SRC):
        for f in files:
            if not f.endswith(".cs"):
                continue
            text = open(os.path.join(root, f), encoding="utf-8-sig", errors="replace").read()
            m = re.search(r'TableBytesLoader\.Load\("%s"\)' % table, text)
            if m:
                return re.findall(r"\w+\.(\w+)\s*=\s*\w+\.Read(\w+)\(\)", text[m.end():])
    return None


def main():
    check = "--check" in sys.argv
    os.makedirs(OUT, exist_ok=True)
    bad = 0
    for f in sorted(os.listdir(HERE)):
        if not f.endswith(".tsv"):
            continue
        table = f[:-4]
        names, types, rows = read_tsv(os.path.join(HERE, f))
        if check and reader_fields(table) != [(n, READ[t]) for n, t in zip(names, types)]:
            print("%s: header differs from the reader: %s" % (f, reader_fields(table)))
            bad += 1
        data = struct.pack("<i", len(rows)) + b"".join(cell(t, v) for r in rows for t, v in zip(types, r))
        with open(os.path.join(OUT, table + ".bytes"), "wb") as out:
            out.write(data)
        print("%-24s %4d rows %7d bytes" % (table, len(rows), len(data)))
    sys.exit(1 if bad else 0)


if __name__ == "__main__":
    main()
