#!/usr/bin/env python3
# Stand-in for the handheld scan tool (the H8 unit) on its serial port: a pseudo-terminal whose
# slave is linked at the port name given as the first argument (default /tmp/scantool). It speaks
# the tool's framing (16-bit length, command, sub-command, payload, 16-bit sum, low byte first):
# it asks for serial init until the runtime answers, reports screen ready, then sends its vehicle
# menu followed by Idle. Each vehicle leads to a simulated ECU with its own fault codes and live
# values: the ECU menu offers read faults, clear faults and live data; a fault read sends the
# ECU's fault data block and returns to the ECU menu, each fault's text is looked up on request,
# live data lists the ECU's values and streams the selected lines, and the back key steps up a
# level. With "stream" as the second argument it sends instead a recorded message stream (stream
# start, a one-item menu, Idle, stream stop) and then Idle, after which the runtime replays the
# stream. It runs until killed.
import math, os, pty, sys, time, tty

MENU_TOP, MENU_ECU = 249, 254
DTC_READ, DTC_ERASE, LIVE_DATA = 2, 3, 4
EOBD_DTC, PCODE = 15, 0x01
ECU_MENU = [("Read faults", DTC_READ), ("Clear faults", DTC_ERASE), ("Live data", LIVE_DATA)]


def engine_speed(t): return "%d rpm" % (820 + 60 * math.sin(t))
def coolant(t): return "%.1f C" % min(90.0, 20.0 + 4 * t)
def battery(t): return "%.2f V" % (13.9 - 0.05 * math.cos(t))
def gear(t): return "%d" % (1 + int(t / 5) % 5)


# Each vehicle: its ECU number, its control module id, its faults (code: text) and its live
# values (title, reading from the seconds since the tool started).
VEHICLES = [
    ("EOBD", 1792, 0x10, {0x0420: "Catalyst efficiency below threshold"}, [("Engine speed", engine_speed)]),
    ("Engine", 1795, 0x10, {0x0100: "Mass air flow circuit", 0x0301: "Cylinder 1 misfire detected"},
     [("Engine speed", engine_speed), ("Coolant temperature", coolant), ("Battery voltage", battery)]),
    ("Transmission", 1801, 0x18, {0x0700: "Transmission control system"}, [("Gear", gear)]),
]
TOP_MENU = [(v[0], i + 1) for i, v in enumerate(VEHICLES)]


def menu(items, level=MENU_TOP):
    msgs = [[0x10, 114, i, level, key] + list(text.encode()) for i, (text, key) in enumerate(items)]
    return msgs + [[0x10, 114, len(items), level, 0], [0x10, 0x45]]


def stream():
    recorded = menu([("Recorded", 1)])
    start = [0x10, 0x82, 0x01, 1, 0, 1, 0]
    stop = [0x10, 0x82, 0x00, 1, 0, 1, 0, len(recorded) + 2, 0]
    return [start] + recorded + [stop, [0x10, 0x45]]


def word(value):
    return [value & 0xFF, (value >> 8) & 0xFF]


class Tool:
    """The simulated unit: where it is in its menus and what its ECUs hold."""

    def __init__(self):
        self.vehicle = None
        self.live = False
        self.lines = []
        self.started = time.time()

    def fault_block(self):
        _, ecu, cm, faults, _ = self.vehicle
        codes = []
        for code in sorted(faults):
            codes += word(cm) + word(code)
        return [0x10, 0x20] + word(ecu) + [0, EOBD_DTC, PCODE] + codes

    def live_items(self):
        items = [[0x10, 116] + word(i + 1) + word(0x100 + i + 1) + list(title.encode())
                 for i, (title, _) in enumerate(self.vehicle[4])]
        return items + [[0x10, 116, 0, 0, 0, 0]]

    def readings(self):
        t = time.time() - self.started
        values = self.vehicle[4]
        return [[0x10, 117] + word(i) + word(0x100 + i) + list(values[i - 1][1](t).encode())
                for i in self.lines if 0 < i <= len(values)]

    def answer(self, msg):
        """The messages the tool sends back for one message from the runtime."""
        sub = msg[1]
        if sub == 112 and len(msg) >= 4:  # DoMenu: level, key
            level, key = msg[2], msg[3]
            if level == MENU_TOP and 0 < key <= len(VEHICLES):
                self.vehicle = VEHICLES[key - 1]
                return menu(ECU_MENU, MENU_ECU)
            if level == MENU_ECU and self.vehicle:
                if key == DTC_READ:
                    return [self.fault_block()] + menu(ECU_MENU, MENU_ECU)
                if key == DTC_ERASE:
                    self.vehicle[3].clear()
                    return menu(ECU_MENU, MENU_ECU)
                if key == LIVE_DATA:
                    self.live, self.lines = True, []
                    return self.live_items() + [[0x10, 0x45]]
        elif sub == 0x40 and len(msg) >= 3 and msg[2] & 0x01:  # KeysRemoteChange: back
            if self.live:
                self.live, self.lines = False, []
                return menu(ECU_MENU, MENU_ECU)
            self.vehicle = None
            return menu(TOP_MENU)
        elif sub == 121 and self.live and len(msg) >= 3:  # LiveDataItemSelect: lines to stream
            self.lines = [msg[3 + 2 * i] | (msg[4 + 2 * i] << 8) for i in range(msg[2])]
        elif sub == 0x26 and len(msg) >= 10:  # LookUpDtc: app, ECU, format, CM id, code
            ecu = msg[3] | (msg[4] << 8)
            code = msg[8] | (msg[9] << 8)
            faults = next((v[3] for v in VEHICLES if v[1] == ecu), {})
            text = faults.get(code, "Unknown fault")
            return [[0x10, 0x26] + list(msg[2:5]) + list(text.encode()), [0x10, 0x45]]
        return []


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
    after_ready = stream() if sys.argv[2:] == ["stream"] else menu(TOP_MENU)
    master, slave = pty.openpty()
    tty.setraw(slave)
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)
    os.set_blocking(master, False)
    buf = bytearray()
    tool = Tool()
    initialised = False
    last_init = last_reading = 0.0
    while True:
        if not initialised and time.time() - last_init > 0.5:
            os.write(master, frame([0x10, 0x50]))
            last_init = time.time()
        if tool.live and time.time() - last_reading > 0.2:
            for data in tool.readings():
                os.write(master, frame(data))
            last_reading = time.time()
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
            elif msg[:1] == bytes([0x10]) and len(msg) >= 2:
                for data in tool.answer(msg):
                    os.write(master, frame(data))


if __name__ == "__main__":
    main()
