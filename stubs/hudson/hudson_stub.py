#!/usr/bin/env python3
"""Stand-in for a Hudson/Jenkins server, for trying the Hudson plug-in where no such server can be had.

It is not Hudson: it only serves an Atom feed file at /rssAll on 127.0.0.1, reading the file on
every request so that editing it changes what the monitor sees. Any other path answers 404.
Given a user name and password, it answers 401 with a Basic challenge until a request carries them.

    python3 hudson_stub.py FEED_FILE [--port 8080] [--user NAME --password SECRET]
"""
import argparse
import base64
from http.server import BaseHTTPRequestHandler, HTTPServer


def main():
    parser = argparse.ArgumentParser(description="Serve an Atom feed file at /rssAll.")
    parser.add_argument("feed", help="the Atom feed file to serve")
    parser.add_argument("--port", type=int, default=8080)
    parser.add_argument("--user")
    parser.add_argument("--password", default="")
    args = parser.parse_args()
    expected = None
    if args.user:
        expected = "Basic " + base64.b64encode((args.user + ":" + args.password).encode()).decode()

    class Handler(BaseHTTPRequestHandler):
        def do_GET(self):
            if self.path != "/rssAll":
                self.send_error(404)
            elif expected and self.headers.get("Authorization") != expected:
                self.send_response(401)
                self.send_header("WWW-Authenticate", 'Basic realm="Hudson"')
                self.send_header("Content-Length", "0")
                self.end_headers()
            else:
                with open(args.feed, "rb") as feed:
                    body = feed.read()
                self.send_response(200)
                self.send_header("Content-Type", "application/atom+xml; charset=utf-8")
                self.send_header("Content-Length", str(len(body)))
                self.end_headers()
                self.wfile.write(body)

    server = HTTPServer(("127.0.0.1", args.port), Handler)
    print("Serving %s at http://127.0.0.1:%d/rssAll" % (args.feed, args.port), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
