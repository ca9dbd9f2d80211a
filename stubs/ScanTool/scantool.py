#!/usr/bin/env python3
# Stand-in for the handheld scan tool (the H8 unit) on its serial port: a pseudo-terminal whose
# slave is linked at the port name given as the first argument (default /tmp/scantool). It speaks
# the tool's framing (16-bit length, command, sub-command, payload, 16-bit sum, low byte first):
# it asks for serial init until the runtime answers, reports screen ready, then sends its vehicle
# menu followed by Idle. With "stream" as the second argument it sends instead a recorded message
# stream (stream start, a one-item menu, Idle, stream stop) and then Idle, after which the runtime
# replays the stream. It runs until killed.
import os, pty, sys, time, tty

MENU = ["EOBD", "Engine", "Transmission"]


def menu(items):
    msgs = [[0x10, 114, i, 1, i + 1] + list(text.encode()) for i, text in enumerate(items)]
    return msgs + [[0x10, 114, len(items), 1, 0], [0x10, 0x45]]


def stream():
    recorded = menu(["Recorded"])
    start = [0x10, 0x82, 0x01, 1, 0, 1, 0]
    stop = [0x10, 0x82, 0x00, 1, 0, 1, 0, len(recorded) + 2, 0]
    return [start] + recorded + [stop, [0x10, 0x45]]


def frame(data):
    body = bytes([(len(data) + 4) & 0xFF, (len(data) + 4) >> 8]) + bytes(data)
    total = sum(body)
    return body + bytes([total & 0xFF, (total >> 8) & 0xFF])


def messages(buf):
    out = []
    while len(buf) >= 6:
        length = buf[0] | (buf[1] << 8)
        if length < 6 or length > 4128:
            del buf[0]
            continue
        if len(buf) < length:
            break
        if sum(buf[:length - 2]) & 0xFFFF == buf[length - 2] | (buf[length - 1] << 8):
            out.append(bytes(buf[2:length - 2]))
            del buf[:length]
        else:
            del buf[0]
    return out


def main():
    link = sys.argv[1] if len(sys.argv) > 1 else "/tmp/scantool"
    after_ready = stream() if sys.argv[2:] == ["stream"] else menu(MENU)
    master, slave = pty.openpty()
    tty.setraw(slave)
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)
    os.set_blocking(master, False)
    buf = bytearray()
    initialised = False
    last_init = 0.0
    while True:
        if not initialised and time.time() - last_init > 0.5:
            os.write(master, frame([0x10, 0x50]))
            last_init = time.time()
        try:
            buf.extend(os.read(master, 4096))
        except (BlockingIOError, OSError):
            time.sleep(0.02)
            continue
        for msg in messages(buf):
            if msg[:2] == bytes([0x90, 0x50]) and not initialised:
                initialised = True
                os.write(master, frame([0x10, 0x37]))
                for data in after_ready:
                    os.write(master, frame(data))


if __name__ == "__main__":
    main()
