# Builds the runtime's SQLite database file from the SQL text files of this folder, in name order.
# Usage: python3 build_db.py <output .db file> <sql file>...
import os
import sqlite3
import sys

output = sys.argv[1]
partial = output + ".partial"
if os.path.exists(partial):
    os.remove(partial)
os.makedirs(os.path.dirname(os.path.abspath(output)), exist_ok=True)
connection = sqlite3.connect(partial)
for script in sorted(sys.argv[2:]):
    with open(script, encoding="utf-8") as f:
        connection.executescript(f.read())
connection.commit()
connection.close()
os.replace(partial, output)
