#!/usr/bin/env python3
"""Stand-in for the account server, which can't be had here.

Serves, on 127.0.0.1, what the app asks of the real one: login (op=oauth, op=oauthalt), the
user's citation styles and items (the User class), the template tree (TemplatesControlDialog)
and the version check (MainWindow). Its data are the files in data/ beside it.

Usage: python3 stubs/account_server.py [port]   (default 18080, the port the app's settings name)
"""
import json
import os
import re
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, unquote, urlsplit

DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), "data")
TEMPLATES = os.path.join(DATA, "templates")


def load(name):
    with open(os.path.join(DATA, name), encoding="utf-8") as f:
        return json.load(f)


def numbered(names):
    """The template lists are JSON objects {"1": name, "2": name, ...}."""
    return {str(i + 1): n for i, n in enumerate(names)}


class Handler(BaseHTTPRequestHandler):
    def send(self, body, status=200, kind="application/json"):
        data = body if isinstance(body, bytes) else body.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        url = urlsplit(self.path)
        path = re.sub("/+", "/", unquote(url.path))
        query = {k: v[0] for k, v in parse_qs(url.query, keep_blank_values=True).items()}
        if path == "/login":
            return self.login(query)
        if path == "/api/":
            return self.api(query)
        if path.startswith("/templates/"):
            return self.templates(path[len("/templates/"):].strip("/").split("/"))
        if path == "/version.xml":
            with open(os.path.join(DATA, "version.xml"), "rb") as f:
                return self.send(f.read(), kind="text/xml")
        self.send("not found", 404, "text/plain")

    def login(self, query):
        accounts = load("accounts.json")
        if query.get("op") == "oauth":
            found = [a for a in accounts if a["Email"] == query.get("email", "").lower()
                     and a["Password"] == query.get("password")]
        elif query.get("op") == "oauthalt":
            found = [a for a in accounts if a["Authentication"] == query.get("authstr")]
        else:
            found = []
        reply = {"Result": "0"}
        if found:
            account = found[0]
            host, port = self.server.server_address[:2]
            reply = {"Result": "1", "ServerAddress": "http://%s:%d/api/" % (host, port)}
            for key in ("UserID", "LastName", "ForeName", "Authentication", "AccountType",
                        "InstitutionID", "iThenticate"):
                reply[key] = account[key]
        self.send("(" + json.dumps(reply) + ")")

    def api(self, query):
        account = [a for a in load("accounts.json") if a["Authentication"] == query.get("auth")]
        if not account:
            return self.send("not signed in", 403, "text/plain")
        user = account[0]["UserID"]
        styles = load("styles.json")
        own = styles["user"].get(user, {})
        op, name = query.get("op"), query.get("name", "")
        if op == "userstyles":
            return self.send(json.dumps(sorted(own)))
        if op == "commonstyles":
            return self.send(json.dumps(styles["common"]))
        if op == "officialstyles":
            return self.send(json.dumps(sorted(styles["official"])))
        if op == "style":
            style = (styles["official"] if query.get("owner") == "official" else own).get(name)
            if style is None:
                return self.send("no such style", 404, "text/plain")
            return self.send(json.dumps(dict(style, Name=name)))
        if op == "styleaccess":
            return self.send("1" if name in styles["official"] or name in own else "0", kind="text/plain")
        if op == "items":
            return self.send(json.dumps(load("items.json").get(user, [])))
        self.send("unknown op", 400, "text/plain")

    def templates(self, parts):
        def folders(path):
            return sorted(d for d in os.listdir(path) if os.path.isdir(os.path.join(path, d)))

        root = os.path.realpath(TEMPLATES)
        target = os.path.realpath(os.path.join(root, *parts[:min(len(parts) - 1, 2)]))
        if not target.startswith(root) or not os.path.isdir(target):
            return self.send(json.dumps({"1": "An error has occurred."}), 404)
        if parts == ["all"] or len(parts) == 2 and parts[1] == "allclass":
            return self.send(json.dumps(numbered(folders(target))))
        if len(parts) == 3 and parts[2] == "all":
            return self.send(json.dumps(numbered(sorted(f for f in os.listdir(target) if f.endswith(".dotx")))))
        if len(parts) == 4 and parts[2] in ("png", "dotx"):
            file = os.path.join(target, os.path.basename(parts[3]) + "." + parts[2])
            if os.path.isfile(file):
                with open(file, "rb") as f:
                    return self.send(f.read(), kind="application/octet-stream")
        self.send(json.dumps({"1": "An error has occurred."}), 404)

    def log_message(self, fmt, *args):
        sys.stderr.write("stub: " + fmt % args + "\n")


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 18080
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    print("account server stand-in on http://127.0.0.1:%d/" % port, flush=True)
    server.serve_forever()
