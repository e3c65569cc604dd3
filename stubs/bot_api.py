# Stands in for Telegram's Bot API server. Stdin lines "username text" are messages, " text" a group's; replies print "username <- text".
import json, sys, threading, time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

updates, chats, cond = [], {}, threading.Condition()


def message(chat, text):
    return {"message_id": len(updates), "date": int(time.time()), "chat": chat, "text": text}


def read_input():
    for line in sys.stdin:
        name, _, text = line.rstrip("\n").partition(" ")
        with cond:
            chat = chats.setdefault(name, {"id": 1000 + len(chats), "type": "private" if name else "group", "username": name, "first_name": name or None})
            updates.append({"update_id": len(updates), "message": message(chat, text)})
            cond.notify_all()


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = json.loads(self.rfile.read(int(self.headers["Content-Length"])))
        with cond:
            if self.path.endswith("/getUpdates"):
                cond.wait_for(lambda: len(updates) > body["offset"], body["timeout"])
                result = updates[body["offset"]:]
            else:
                chat = next(c for c in chats.values() if c["id"] == int(body["chat_id"]))
                print(chat["username"], "<-", body["text"], flush=True)
                result = message(chat, body["text"])
        self.send_response(200)
        self.send_header("Connection", "close")
        self.end_headers()
        self.wfile.write(json.dumps({"ok": True, "result": result}).encode())


threading.Thread(target=read_input, daemon=True).start()
ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
