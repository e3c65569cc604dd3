import os, re, signal, socket, sys, threading, time
from subprocess import PIPE, Popen
import pytest

ROOT = os.path.abspath(f"{__file__}/../..")


def start(*args, **kw):
    p = Popen(args, stdin=PIPE, stdout=PIPE, text=True, bufsize=1, start_new_session=True, **kw)
    p.out = []
    threading.Thread(target=lambda: p.out.extend(line.rstrip("\n") for line in p.stdout), daemon=True).start()
    return p


def wait(p, prefix):
    for _ in range(300):
        for line in p.out:
            if line.startswith(prefix):
                return line
        time.sleep(0.1)
    raise AssertionError(prefix, p.out)


@pytest.fixture(scope="module")
def bot(tmp_path_factory):
    with socket.socket() as s:
        s.bind(("127.0.0.1", 0))
        port = s.getsockname()[1]
    folder = tmp_path_factory.mktemp("bot")
    (folder / "Token.tkn").write_text("123:ABC")
    stub = start(sys.executable, f"{ROOT}/stubs/bot_api.py", str(port))
    prog = start("dotnet", "run", "--no-build", "--project", ROOT, cwd=folder, env={**os.environ, "BOT_API_URL": f"http://127.0.0.1:{port}"})
    wait(prog, "Enter Caption:")
    prog.stdin.write("CAP:\n")
    wait(prog, "Bot Started.")
    yield stub, prog
    for p in (stub, prog):
        os.killpg(p.pid, signal.SIGKILL)


@pytest.mark.parametrize("user, text, reply", [
    ("alice", "/hello", "Hello!"),
    ("bob", "/info", "Your Id:'{id}',Your Username:'bob',Your Name:'bob'"),
    ("", "/info", "Your Id:'{id}',Your Username:'',Your Name:''"),
    ("carol", "/helo", "/start The Bot Again,/hello,/HowAreyou,/help,/info Get Your Information."),
])
def test_commands_are_answered(bot, user, text, reply):
    stub, prog = bot
    stub.stdin.write(f"{user} {text}\n")
    chat_id = re.fullmatch(rf"{user},(\d+):{text}", wait(prog, f"{user},"))[1]
    assert wait(stub, f"{user} <- ") == f"{user} <- " + reply.format(id=chat_id)
    if text == "/info":
        wait(prog, f"{user} Used The Bot.")


def test_typed_line_goes_to_prompted_chat(bot):
    stub, prog = bot
    stub.stdin.write("dave /hello\n")
    name = wait(prog, "Enter Message To Send For'")[26:-2]
    prog.stdin.write("typed\n")
    wait(stub, f"{name} <- CAP:typed")
