#!/usr/bin/env python3
"""A small stand-in for SQL Server, written for this project's tests and runs.

It speaks enough TDS (7.4) for Mono's System.Data.SqlClient -- PRELOGIN, LOGIN7, SQL batches,
sp_executesql calls (how the client sends a statement with parameters) and Transaction Manager
requests -- and executes the statements on a SQLite database file, after rewriting the few T-SQL
forms this project sends that SQLite lacks. Parameters are taken as text; every result column is
sent as NVARCHAR.

Usage: python3 stubs/SqlServer/tds_sqlite.py --port 14330 --db /path/file.db
"""
import argparse
import itertools
import re
import socketserver
import sqlite3
import struct

SQL_BATCH, RPC, ATTENTION, LOGIN7, TRANS_MGR, PRELOGIN = 0x01, 0x03, 0x06, 0x10, 0x0E, 0x12  # packet types
DONE_MORE, DONE_ERROR, DONE_COUNT, DONE_ATTN = 0x01, 0x02, 0x10, 0x20             # DONE status bits
COLLATION = bytes.fromhex('0904d00034')  # Latin1_General_CI_AS; NVARCHAR needs one
txn_ids = itertools.count(1)

# ---- T-SQL -> SQLite (applied with string literals masked out) ----
HINT = re.compile(r'\s*\bwith\s*\(\s*(?:rowlock|nolock)\s*\)', re.I)
DELETE = re.compile(r'^(\s*)delete\s+(?!from\b)([\w.\[\]]+)(?:\s+from\s+\2(?![\w.\]]))?', re.I)
UPDATE = re.compile(r'^(\s*update\s+([\w.\[\]]+)\s+set\s.*?)\s+from\s+\2(?![\w.\]])', re.I | re.S)
IDENTITY = re.compile(r'\bint\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)\s*(?:not\s+null\s+)?primary\s+key', re.I)
LITERAL = re.compile(r"'(?:[^']|'')*'")


def statements(batch):
    """Split a batch on ';' outside quotes, rewrite each statement, skip empty ones."""
    literals = []

    def mask(m):
        literals.append(m.group())
        return '\0%d\0' % (len(literals) - 1)
    for part in LITERAL.sub(mask, batch).split(';'):
        if part.strip():
            part = HINT.sub('', part)
            part = DELETE.sub(r'\1delete from \2', part)
            part = UPDATE.sub(r'\1', part)
            part = IDENTITY.sub('INTEGER PRIMARY KEY AUTOINCREMENT', part)
            yield re.sub('\0(\\d+)\0', lambda m: literals[int(m.group(1))], part)


# ---- TDS tokens (little-endian; DONE row counts are 8 bytes since TDS 7.2) ----
def ucs2(s):
    return s.encode('utf-16-le')


def b_varchar(s):  # 1-byte length in characters
    return bytes([len(ucs2(s)) // 2]) + ucs2(s)


def token(kind, body):  # tokens with a 2-byte length
    return struct.pack('<BH', kind, len(body)) + body


def done(status=0, count=0, curcmd=0, kind=0xFD):  # kind: DONE, or DONEINPROC 0xFF / DONEPROC 0xFE
    return struct.pack('<BHHQ', kind, status, curcmd, count)


def envchange(kind, new=b'', old=b''):
    return token(0xE3, bytes([kind, len(new)]) + new + bytes([len(old)]) + old)


def error(msg):  # number, state, class 16, message, server, procedure, line
    text = ucs2(msg)
    return token(0xAA, struct.pack('<iBBH', 50000, 1, 16, len(text) // 2) + text
                 + b_varchar('tds_sqlite') + b_varchar('') + struct.pack('<i', 1))


def result_set(names, rows):
    out = [struct.pack('<BH', 0x81, len(names))]  # COLMETADATA
    for name in names:  # user type, flags (nullable), NVARCHAR(4000), collation, name
        out.append(struct.pack('<IHBH', 0, 1, 0xE7, 8000) + COLLATION + b_varchar(name))
    for row in rows:
        out.append(b'\xD1')  # ROW: each value with a 2-byte byte length, NULL = 0xFFFF
        for v in row:
            data = None if v is None else ucs2(str(v))
            out.append(b'\xff\xff' if data is None else struct.pack('<H', len(data)) + data)
    return b''.join(out)


def rpc_params(data):
    """The parameters of an RPC request (after ALL_HEADERS): [(name, text or None)]. Character
    types only: NVARCHAR/NCHAR, also as (max) in PLP chunks, and NTEXT (long statements)."""
    name_len, = struct.unpack_from('<H', data)
    pos = 4 if name_len == 0xFFFF else 2 + 2 * name_len  # proc id, or its name
    pos += 2  # option flags
    out = []
    while pos < len(data):
        n = data[pos]
        name = data[pos + 1:pos + 1 + 2 * n].decode('utf-16-le')
        pos += 1 + 2 * n + 1  # name, status flags
        kind = data[pos]
        if kind in (0xE7, 0xEF):  # NVARCHAR, NCHAR: max length, collation
            size, = struct.unpack_from('<H', data, pos + 1)
            pos += 3 + 5
            if size == 0xFFFF:  # (max): total length, then chunks up to a 0 chunk
                total, = struct.unpack_from('<Q', data, pos)
                pos += 8
                value = None if total == 0xFFFFFFFFFFFFFFFF else b''
                while value is not None:
                    chunk, = struct.unpack_from('<I', data, pos)
                    pos += 4
                    if not chunk:
                        break
                    value += data[pos:pos + chunk]
                    pos += chunk
            else:
                length, = struct.unpack_from('<H', data, pos)
                pos += 2
                value = None if length == 0xFFFF else data[pos:pos + length]
                pos += 0 if value is None else length
        elif kind == 0x63:  # NTEXT: max length, collation, 4-byte length
            pos += 5 + 5
            length, = struct.unpack_from('<i', data, pos)
            pos += 4
            value = None if length < 0 else data[pos:pos + length]
            pos += max(length, 0)
        else:
            raise sqlite3.NotSupportedError('tds_sqlite: parameter type 0x%02X not supported' % kind)
        out.append((name, None if value is None else value.decode('utf-16-le')))
    return out


# PRELOGIN reply: option list (VERSION, ENCRYPTION) then data; encryption 2 = not supported
PRELOGIN_REPLY = struct.pack('>BHHBHHB', 0, 11, 6, 1, 17, 1, 0xFF) + bytes([10, 0, 0, 0, 0, 0, 2])
# LOGINACK: interface 1, TDS 7.4 (74 00 00 04), program name, server version 10.0; then the
# server's collation (ENVCHANGE 7), which the client writes into every text parameter
LOGIN_REPLY = token(0xAD, b'\x01\x74\x00\x00\x04' + b_varchar('Microsoft SQL Server')
                    + bytes([10, 0, 0, 0])) + envchange(7, COLLATION) + done()


class Handler(socketserver.BaseRequestHandler):
    def setup(self):
        self.db = sqlite3.connect(self.server.db_path, isolation_level=None, timeout=30)
        self.txn = bytes(8)

    def finish(self):
        self.db.close()

    def recv(self, n):
        buf = b''
        while len(buf) < n:
            chunk = self.request.recv(n - len(buf))
            if not chunk:
                raise EOFError
            buf += chunk
        return buf

    def read_message(self):
        """Reassemble one client message; status bit 1 marks its last packet."""
        kind, data = None, b''
        while True:
            ptype, status, length = struct.unpack('>BBH', self.recv(8)[:4])
            kind = kind or ptype
            data += self.recv(length - 8)
            if status & 1:  # (bit 8 is the pooled connection's reset: nothing to answer)
                return kind, data

    def send(self, payload):
        """Send a reply as tabular-result packets of at most 4096 bytes."""
        size = 4096 - 8
        chunks = [payload[i:i + size] for i in range(0, len(payload), size)] or [b'']
        for i, chunk in enumerate(chunks):
            last = 1 if i == len(chunks) - 1 else 0
            self.request.sendall(struct.pack('>BBHHBB', 0x04, last, len(chunk) + 8, 0, (i + 1) % 256, 0) + chunk)

    def handle(self):
        try:
            while True:
                kind, data = self.read_message()
                if kind == PRELOGIN:
                    self.send(PRELOGIN_REPLY)
                elif kind == LOGIN7:
                    self.send(LOGIN_REPLY)
                elif kind == ATTENTION:
                    self.send(done(DONE_ATTN))
                elif kind in (SQL_BATCH, RPC, TRANS_MGR):
                    body = data[struct.unpack('<I', data[:4])[0]:]  # skip ALL_HEADERS
                    try:
                        if kind == SQL_BATCH:
                            self.send(self.batch(body.decode('utf-16-le')))
                        elif kind == RPC:
                            self.send(self.execute_sql(rpc_params(body)))
                        else:
                            self.send(self.transaction(struct.unpack('<H', body[:2])[0]))
                    except sqlite3.Error as e:
                        self.send(error(str(e)) + done(DONE_ERROR))
                else:
                    self.send(error('tds_sqlite: packet type %d not supported' % kind) + done(DONE_ERROR))
        except (EOFError, ConnectionError):
            pass

    def batch(self, text, args=(), kind=0xFD):
        """Run statement by statement; DONE_MORE between, stop at the first error."""
        out, last = [], (0, 0, 0)
        for i, sql in enumerate(statements(text)):
            if i:
                out.append(done(DONE_MORE | last[0], *last[1:], kind=kind))
            try:
                cur = self.db.execute(sql, args)
            except sqlite3.Error as e:
                out.append(error(str(e)))
                last = (DONE_ERROR, 0, 0)
                break
            if cur.description:  # 0xC1 = SELECT: the client leaves RecordsAffected alone
                rows = cur.fetchall()
                out.append(result_set([d[0] for d in cur.description], rows))
                last = (DONE_COUNT, len(rows), 0xC1)
            else:
                last = (DONE_COUNT, cur.rowcount, 0) if cur.rowcount >= 0 else (0, 0, 0)
        return b''.join(out) + done(*last, kind=kind)

    def execute_sql(self, params):
        """sp_executesql: the statement, the declarations, then the values, bound by name (@p0).
        Each statement ends in DONEINPROC, then come RETURNSTATUS and DONEPROC."""
        values = {name.lstrip('@'): value for name, value in params[2:]}
        out = self.batch(params[0][1], values, 0xFF)
        failed = out[-12] & DONE_ERROR  # the last DONEINPROC's status
        return out + struct.pack('<Bi', 0x79, 1 if failed else 0) + done(failed, kind=0xFE)

    def transaction(self, request):
        """Transaction Manager request: 5 begin, 7 commit, 8 rollback."""
        if request == 5:
            if not self.db.in_transaction:
                self.db.execute('BEGIN')
            self.txn = struct.pack('<Q', next(txn_ids))
            return envchange(8, self.txn) + done()
        if request in (7, 8):
            if self.db.in_transaction:
                self.db.execute('COMMIT' if request == 7 else 'ROLLBACK')
            return envchange(9 if request == 7 else 10, b'', self.txn) + done()
        return done()


class Server(socketserver.ThreadingTCPServer):
    daemon_threads = True
    allow_reuse_address = True


def main():
    parser = argparse.ArgumentParser(description='TDS stand-in for SQL Server over SQLite')
    parser.add_argument('--port', type=int, required=True)
    parser.add_argument('--db', required=True, help='SQLite database file')
    args = parser.parse_args()
    server = Server(('127.0.0.1', args.port), Handler)
    server.db_path = args.db
    print('listening on 127.0.0.1:%d' % server.server_address[1], flush=True)
    server.serve_forever()


if __name__ == '__main__':
    main()
