#!/usr/bin/env python3
"""Stand-in for the GallaDor Daemon, the host service that does for BELDEVIA what needs the
system's rights (GallaDorFunctionServiceInterface). Listens on 127.0.0.1:18065; a connection
carries one request line, a JSON array [operation, arguments...], and gets one reply line, the
status code.

["DisableAndEnableDevice", instanceId]: the device must be in the PCI list ($STUB_HOST/pci.txt).
  A GallaDor board at that instance (galladorboards.txt) that dropped off the bus when its FPGA was
  reloaded is enumerated again: its marker /run/GallaDor/offline/<serial> is removed. 0, or -1 for
  a device that is not present.
["XvcOp", deviceName, open, configFile]: starts (true) or stops the device's XVC server, a TCP
  listener on 127.0.0.1 at the device's XVCPort in the program's XvcDebugConfig.json (configFile)
  that answers the XVC protocol (getinfo:, settck:, shift: with TDO looped back from TDI);
  XVCRunning and LastErrorMsg are written back. 0, or -1 on failure.
"""
import json
import os
import socket
import socketserver
import struct
import threading

HERE = os.path.dirname(os.path.abspath(__file__))
STUBS = os.path.dirname(HERE)
HOST = os.environ.get('STUB_HOST', os.path.join(STUBS, 'host'))
PORT = 18065
XVC = {}
LOCK = threading.Lock()


def rows(name):
    with open(os.path.join(HOST, name)) as f:
        return [[c.strip() for c in line.rstrip('\n').split('|')] for line in f if line.strip() and not line.startswith('#')]


def disable_and_enable(instance):
    if not any(r[0].lower() == instance.lower() for r in rows('pci.txt')):
        return -1
    for b in rows('galladorboards.txt'):
        if ('\\enum\\' + instance + '\\device').lower() in b[12].lower():
            marker = os.path.join('/run/GallaDor/offline', b[3])
            if os.path.exists(marker):
                os.remove(marker)
    return 0


def recv(conn, n):
    data = b''
    while len(data) < n:
        chunk = conn.recv(n - len(data))
        if not chunk:
            raise EOFError
        data += chunk
    return data


def xvc_session(conn):
    with conn:
        try:
            while True:
                cmd = recv(conn, 2)
                if cmd == b'ge':
                    recv(conn, 6)
                    conn.sendall(b'xvcServer_v1.0:2048\n')
                elif cmd == b'se':
                    recv(conn, 5)
                    conn.sendall(recv(conn, 4))
                elif cmd == b'sh':
                    recv(conn, 4)
                    nbytes = (struct.unpack('<I', recv(conn, 4))[0] + 7) // 8
                    recv(conn, nbytes)
                    conn.sendall(recv(conn, nbytes))
                else:
                    return
        except (EOFError, OSError):
            pass


def xvc_serve(listener):
    while True:
        try:
            conn, _ = listener.accept()
        except OSError:
            return
        threading.Thread(target=xvc_session, args=(conn,), daemon=True).start()


def xvc_op(name, open_, path):
    with LOCK:
        try:
            with open(path, encoding='utf-8-sig') as f:
                cfg = json.load(f)
            dev = cfg['DeviceList'][name]
        except (OSError, ValueError, KeyError):
            return -1
        result, error = 0, ''
        if name in XVC:
            listener = XVC.pop(name)
            # A close alone does not wake the accept of xvc_serve on Linux; a shutdown does.
            listener.shutdown(socket.SHUT_RDWR)
            listener.close()
        if open_:
            try:
                listener = socket.socket()
                listener.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
                listener.bind(('127.0.0.1', int(dev['XVCPort'])))
                listener.listen()
                XVC[name] = listener
                threading.Thread(target=xvc_serve, args=(listener,), daemon=True).start()
            except (OSError, ValueError) as e:
                result, error = -1, str(e)
        running = name in XVC
        dev['XVCRunning'] = 'true' if running else 'false'
        dev['LastErrorMsg'] = error
        names = cfg.setdefault('XVCRunningDevices', [])
        if running and name not in names:
            names.append(name)
        if not running and name in names:
            names.remove(name)
        with open(path, 'w', encoding='utf-8') as f:
            json.dump(cfg, f, indent=2)
        return result


class Handler(socketserver.StreamRequestHandler):
    def handle(self):
        try:
            req = json.loads(self.rfile.readline())
            if req[0] == 'DisableAndEnableDevice':
                rc = disable_and_enable(req[1])
            elif req[0] == 'XvcOp':
                rc = xvc_op(req[1], bool(req[2]), req[3])
            else:
                rc = -1
        except (ValueError, IndexError, TypeError, OSError):
            rc = -1
        self.wfile.write(b'%d\n' % rc)


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == '__main__':
    Server(('127.0.0.1', PORT), Handler).serve_forever()
