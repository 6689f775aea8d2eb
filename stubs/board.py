#!/usr/bin/env python3
"""Board stand-in: plays the embedded board that these machines lack.

It answers on a pseudo-terminal as the board's ROM UART download mode and its RAM flash loader
do, from what the program sends (XModem.cs, ImageTool.Download.cs), and keeps the flash contents in a
file. Every answer comes from the board's state.

    python3 stubs/board.py LINK FLASHFILE

LINK is made a link to the pty's slave end (e.g. COM3 in the program's working directory).
FLASHFILE holds 2 MiB of flash, created 0xFF-filled when missing, and is written on every change.
"""
import fcntl
import os
import pty
import select
import signal
import struct
import sys
import termios
import time
import tty

STX, EOT, ACK, NAK = 0x02, 0x04, 0x06, 0x15
BAUDSET, BAUDCHK = 0x05, 0x07
XMERASE, XMREADV2, READSTATUS, WRITESTATUS = 0x17, 0x20, 0x21, 0x26
CHECKSUM, TXREG, RXREG, XM_REDOWNLOAD = 0x27, 0x29, 0x31, 0x35
FLASH_SIZE = 2 * 1024 * 1024
SECTOR = 4096
BLOCK = 1024
IDLE_NAK_SECONDS = 0.05
STATUS_READ = {0x05: 1, 0x35: 2, 0x15: 3}


class Board:
    def __init__(self, master, slave, flash_path):
        self.master, self.slave = master, slave
        self.flash_path = flash_path
        if not os.path.exists(flash_path):
            with open(flash_path, "wb") as f:
                f.write(b"\xff" * FLASH_SIZE)
        with open(flash_path, "rb") as f:
            self.flash = bytearray(f.read().ljust(FLASH_SIZE, b"\xff")[:FLASH_SIZE])
        self.mode = "application"
        self.loader = False        # the RAM flash loader is running
        self.ram_frames = False    # loader frames arrived since the last EOT
        self.quiet = False         # after BAUDCHK, no idle NAKs until EOT
        self.status = {1: 0, 2: 0, 3: 0}
        self.regs = {}
        self.text = b""
        self.idle_tail = 0         # idle NAKs at the end of what was sent
        self.buf = bytearray()

    # ---- serial line
    def send(self, data, idle=False):
        os.write(self.master, bytes(data))
        self.idle_tail = self.idle_tail + len(data) if idle else 0

    def fill(self, timeout):
        r, _, _ = select.select([self.master], [], [], timeout)
        if r:
            self.buf += os.read(self.master, 4096)
        return bool(r)

    def read(self, n, timeout=2.0):
        end = time.monotonic() + timeout
        while len(self.buf) < n:
            left = end - time.monotonic()
            if left <= 0 or not self.fill(left):
                self.buf.clear()
                return None
        data = bytes(self.buf[:n])
        del self.buf[:n]
        return data

    def idle_nak(self):
        pending = struct.unpack("i", fcntl.ioctl(self.slave, termios.FIONREAD, b"\0\0\0\0"))[0]
        # Only idle NAKs that nobody read are dropped: a reply still waiting is left alone.
        if 0 < pending <= self.idle_tail:
            termios.tcflush(self.slave, termios.TCIFLUSH)
            pending = 0
        if pending < BLOCK:
            self.send([NAK], idle=True)

    def serve(self):
        next_nak = time.monotonic()
        while True:
            if self.buf:
                self.handle(self.buf.pop(0))
                continue
            idle = self.mode == "download" and not self.quiet
            wait = max(0.0, next_nak - time.monotonic()) if idle else None
            if self.fill(wait):
                continue
            if idle:
                self.idle_nak()
                next_nak = time.monotonic() + IDLE_NAK_SECONDS

    # ---- flash
    def store(self, offset, data):
        data = data[:max(0, FLASH_SIZE - offset)]
        self.flash[offset:offset + len(data)] = data
        with open(self.flash_path, "r+b") as f:
            f.seek(offset)
            f.write(data)

    def checksum(self, offset, length):
        data = self.flash[offset:offset + length]
        words = len(data) // 4
        total = sum(struct.unpack("<%dI" % words, data[:words * 4]))
        for i, b in enumerate(data[words * 4:]):
            total += b << (8 * i)
        return total & 0xFFFFFFFF

    # ---- protocol
    def handle(self, b):
        if self.mode == "application":
            self.text = (self.text + bytes([b]))[-64:]
            if b"reboot uartburn" in self.text:
                self.mode, self.text, self.loader = "download", b"", False
            return
        if b == BAUDSET:
            if self.read(3) is not None:
                self.send([ACK])
        elif b == BAUDCHK:
            self.quiet = True
            self.send([ACK])
        elif b == STX:
            self.frame()
        elif b == EOT:
            self.quiet = False
            self.loader = self.loader or self.ram_frames
            self.ram_frames = False
            self.send([ACK])
        elif self.loader:
            self.flash_command(b)

    def frame(self):
        rest = self.read(2 + 4 + BLOCK + 1)
        if rest is None:
            return
        body = rest[2:2 + 4 + BLOCK]
        if rest[0] ^ rest[1] != 0xFF or sum(body) & 0xFF != rest[-1]:
            self.send([NAK])
            return
        addr = int.from_bytes(body[:4], "little")
        if addr >> 24 == 0x10:
            self.ram_frames = True
        elif addr >> 24 == 0x08 and self.loader:
            offset = addr & 0xFFFFFF
            old = self.flash[offset:offset + BLOCK]
            self.store(offset, bytes(o & d for o, d in zip(old, body[4:])))
        else:
            self.send([NAK])
            return
        self.send([ACK])

    def flash_command(self, b):
        if b == XMERASE:
            a = self.read(5)
            if a is None:
                return
            offset = int.from_bytes(a[:3], "little") & ~(SECTOR - 1)
            count = int.from_bytes(a[3:5], "little")
            self.store(offset, b"\xff" * (count * SECTOR))
            self.send([ACK])
        elif b == XMREADV2:
            a = self.read(5)
            if a is not None:
                self.send_flash(int.from_bytes(a[:3], "little"), int.from_bytes(a[3:5], "little") * 4)
        elif b == READSTATUS:
            a = self.read(2)
            if a is not None and a[0] in STATUS_READ:
                self.send([READSTATUS, self.status[STATUS_READ[a[0]]]])
        elif b == WRITESTATUS:
            a = self.read(2)
            vals = a and self.read(1 if a[1] == 1 else 2)
            if vals is None:
                return
            if a[0] == 0x01:
                self.status[1] = vals[0]
                if a[1] == 2:
                    self.status[2] = vals[1]
            elif a[0] == 0x31:
                self.status[2] = vals[0]
            elif a[0] == 0x11:
                self.status[3] = vals[0]
            else:
                return
            self.send([ACK])
        elif b == CHECKSUM:
            a = self.read(6)
            if a is not None:
                total = self.checksum(int.from_bytes(a[:3], "little"), int.from_bytes(a[3:6], "little"))
                self.send(bytes([CHECKSUM]) + total.to_bytes(4, "little"))
        elif b == RXREG:
            a = self.read(4)
            if a is not None:
                value = self.regs.get(int.from_bytes(a, "little"), 0)
                self.send(bytes([RXREG]) + value.to_bytes(4, "little"))
        elif b == TXREG:
            a = self.read(8)
            if a is not None:
                self.regs[int.from_bytes(a[:4], "little")] = int.from_bytes(a[4:], "little")
                self.send([ACK])
        elif b == XM_REDOWNLOAD:
            self.loader = False
            self.quiet = False

    def send_flash(self, offset, length):
        """XModem blocks of 1024 flash bytes with a 1-byte sum, each after the last one's ACK."""
        blocks = (length + BLOCK - 1) // BLOCK
        for n in range(blocks):
            data = bytes(self.flash[offset + n * BLOCK:offset + (n + 1) * BLOCK]).ljust(BLOCK, b"\xff")
            packet = bytes([STX, (n + 1) & 0xFF, ~(n + 1) & 0xFF]) + data + bytes([sum(data) & 0xFF])
            for _ in range(10):
                self.send(packet)
                reply = self.read(1, 5.0)
                if reply is None:
                    return
                if reply[0] == ACK:
                    break
            else:
                return
        self.send([EOT])


def main():
    link, flash_path = sys.argv[1], sys.argv[2]
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    master, slave = pty.openpty()
    tty.setraw(slave)
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)
    try:
        Board(master, slave, flash_path).serve()
    except KeyboardInterrupt:
        pass
    finally:
        if os.path.islink(link):
            os.remove(link)


if __name__ == "__main__":
    main()
