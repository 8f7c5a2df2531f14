#!/usr/bin/env python3
"""Stand-in for a remote DDA unit and for the host's GallaDor DDA service that keeps track of it.

The unit answers RemoteDeviceUtility's requests (one JSON object {RequestType, Command, Param}
POSTed to http://127.0.0.1:18063/, Constants.HttpPort) from its own state in
stubs/run/dda-unit/state.json, first made from unit.json beside this script: properties (comment,
clock and time zones, resources of this machine, time-sync settings, PTP ports), the network
configuration, the startup applications (run here as processes), VerifyPasswd/ChangePasswd
against its user table (ChangePasswd also sets the password sshd checks for that user),
Reboot (the unit stops answering for RebootSeconds, then comes back), and UpgradeFirmware (programs
its flash from a firmware package uploaded over SFTP).

The DDA service reads the units added by address in <ProgramData>/GallaDor/DDA/DDAConfig.json
every 2 s, asks each who it is (RequestQueryDeviceInfo) and keeps its DeviceInfo row in
/etc/GallaDor/DeviceInfo.db (CONNECTED while it answers) and its host details in DeviceStatus.json beside
DDAConfig.json, which is what RemoteGallaDorDevice.GetDeviceList reads.
"""
import datetime
import json
import os
import shlex
import shutil
import sqlite3
import subprocess
import threading
import time
import urllib.request
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

HERE = os.path.dirname(os.path.abspath(__file__))
RUN = os.path.join(HERE, '..', 'run', 'dda-unit')
STATE_FILE = os.path.join(RUN, 'state.json')
PROGRAMDATA = os.environ.get('DDA_PROGRAMDATA', '/usr/share')
DDA_DIR = os.path.join(PROGRAMDATA, 'GallaDor', 'DDA')
DB_FILE = '/etc/GallaDor/DeviceInfo.db'
PORT = 18063
LOCK = threading.RLock()
PROCS = {}
CPU = [None]
state = {}


def save():
    tmp = STATE_FILE + '.tmp'
    with open(tmp, 'w') as f:
        json.dump(state, f, indent=1)
    os.replace(tmp, STATE_FILE)


def ok():
    return {'Result': 'Success'}


def failed(msg):
    return {'Result': 'Failed', 'Message': msg}


# ---- the unit: properties ----

def unit_now():
    tz = state['TimeZones'][state['TimeZone']]
    return datetime.datetime.utcnow() + datetime.timedelta(minutes=tz[1], seconds=state['ClockOffsetSeconds'])


def parse_time(s):
    return datetime.datetime.strptime(s, '%Y-%m-%d %H:%M:%S')


def resources():
    mem = {}
    with open('/proc/meminfo') as f:
        for line in f:
            k, v = line.split(':')
            mem[k] = int(v.split()[0]) * 1024
    disk = shutil.disk_usage('/')
    with open('/proc/stat') as f:
        ticks = [int(x) for x in f.readline().split()[1:]]
    idle, total = ticks[3] + ticks[4], sum(ticks)
    last, CPU[0] = CPU[0], (idle, total)
    if last is None or total == last[1]:
        last = (0, 0)
    usage = 100.0 * (1 - (idle - last[0]) / (total - last[1]))
    return {'TotalPhysicMemeory': str(mem['MemTotal']), 'AvailablePhysicMemory': str(mem['MemAvailable']),
            'TotalDiskSpace': str(disk.total), 'AvailableDiskSpace': str(disk.free), 'CPUUsage': '%.1f%%' % usage}


def clock_id(mac):
    return '%s.fffe.%s' % (mac[:6].lower(), mac[6:].lower())


def ptp_port(index):
    names = sorted(state['Network'])
    sync = state['TimeSync']
    cfg = state['Network'][names[index]]
    own = clock_id(state['Network'][names[0]]['MACAddr'])
    if sync['PTPEnabled'] != 'True' or not cfg['AdapterEnabled']:
        port_state = 'Disabled'
    else:
        port_state = 'Listening' if sync['PTPMode'] == 'SlaveOnly' else 'Master'
    return {'PortIdentity': '%s-%d' % (own, index + 1), 'PortState': port_state, 'LogMinDelayReqInterval': 0,
            'PeerMeanPathDelay': 0, 'LogAnnounceInterval': 1, 'AnnounceReceiptTimeout': 3, 'LogSyncInterval': 0,
            'DelayMechanism': 'E2E' if sync['DelayMechanism'] == 'Auto' else sync['DelayMechanism'],
            'MasterOffset': 0, 'MasterIdentity': own if port_state == 'Master' else '',
            'MasterPresent': port_state == 'Master', 'VersionNumber': 2, 'IPAddress': cfg['IPAddr'][0] if cfg['IPAddr'] else ''}


def get_property(name, p):
    zones = state['TimeZones']
    if name == 'SysRes':
        return resources()
    if name == 'GetComment':
        return {'Comment': state['Comment']}
    if name == 'GetSysTime':
        return {'SysTime': unit_now().strftime('%Y-%m-%d %H:%M:%S'), 'TZ': '%s|%s' % (state['TimeZone'], zones[state['TimeZone']][0])}
    if name == 'GetAllTZs':
        return {k: v[0] for k, v in zones.items()}
    if name == 'GetTimeByTimezone':
        if p['FromTZ'] not in zones or p['ToTZ'] not in zones:
            return failed('unknown time zone')
        t = parse_time(p['Time']) + datetime.timedelta(minutes=zones[p['ToTZ']][1] - zones[p['FromTZ']][1])
        return {'Time': t.strftime('%Y-%m-%d %H:%M:%S')}
    if name == 'GetTimeSyncSettings':
        return state['TimeSync']
    if name == 'GetPTPPortCount':
        return {'PTPPortCount': str(len(state['Network']))}
    if name == 'GetPTPPortInfo':
        return ptp_port(int(p['PortIndex']))
    return None


def set_property(name, p):
    if name == 'SetComment':
        state['Comment'] = p['Comment']
    elif name == 'SetSysTime':
        if p['TZ'] not in state['TimeZones']:
            return failed('unknown time zone')
        state['TimeZone'] = p['TZ']
        state['ClockOffsetSeconds'] = 0
        state['ClockOffsetSeconds'] = (parse_time(p['Time']) - unit_now()).total_seconds()
    elif name == 'SetTimeSync':
        state['TimeSync'].update({k: str(v) for k, v in p.items()})
    else:
        return None
    return ok()


# ---- the unit: startup applications ----

def app_info(guid):
    info = dict(state['Apps'][guid])
    proc = PROCS.get(guid)
    running = proc is not None and proc.poll() is None
    info['IsRunning'], info['PID'] = running, proc.pid if running else 0
    return info


def kill(proc):
    proc.kill()
    proc.wait()


def app_operation(cmd, p):
    apps = state['Apps']
    if cmd == 'GetAppList':
        return sorted(apps, key=lambda g: apps[g]['StartPriority'])
    if cmd == 'AddApp':
        apps[p['GUID']] = {k: p[k] for k in ('GUID', 'Path', 'Args', 'StartPriority', 'Enabled', 'UsingMono')}
        return ok()
    guid = p['GUID']
    if guid not in apps:
        return '' if cmd == 'GetAppInfo' else failed('no such application')
    if cmd == 'GetAppInfo':
        return app_info(guid)
    if cmd in ('Kill', 'DeleteApp'):
        running = app_info(guid)['IsRunning']
        if running:
            kill(PROCS.pop(guid))
        if cmd == 'DeleteApp':
            del apps[guid]
        return ok() if running or cmd == 'DeleteApp' else failed('application is not running')
    if cmd == 'Start':
        app = apps[guid]
        if not app['Enabled'] or not os.path.isfile(app['Path']):
            return failed('application is disabled or missing')
        args = ([shutil.which('mono') or 'mono'] if app['UsingMono'] else []) + [app['Path']] + shlex.split(app['Args'] or '')
        PROCS[guid] = subprocess.Popen(args, cwd=os.path.dirname(app['Path']), stdin=subprocess.PIPE,
                                       stdout=subprocess.DEVNULL, stderr=subprocess.DEVNULL)
        return ok()
    return None


# ---- the unit: commands ----

def reboot():
    time.sleep(0.5)
    with LOCK:
        for guid in list(PROCS):
            kill(PROCS.pop(guid))
    SERVER[0].shutdown()


def command(cmd, p):
    users = state['Users']
    if cmd == 'VerifyPasswd':
        return ok() if users.get(p['user']) == p['passwd'] else failed('invalid user or password')
    if cmd == 'ChangePasswd':
        if users.get(p['user']) != p['old_passwd']:
            return failed('invalid user or password')
        if subprocess.run(['chpasswd'], input='%s:%s' % (p['user'], p['new_passwd']), text=True).returncode != 0:
            return failed('the system refused the password')
        users[p['user']] = p['new_passwd']
        return ok()
    if cmd == 'Reboot':
        threading.Thread(target=reboot).start()
        return ok()
    if cmd == 'UpgradeFirmware':
        return upgrade_firmware(p['path'])
    return None


def upgrade_firmware(path):
    """Programs the unit's flash from a .fdf package uploaded to it (DDAUpgradeTask): its header,
    the JSON before the NUL padding of the first 4096 bytes, must name this unit's VID and PID. The
    package becomes run/dda-unit/flash.fdf; the unit reports its revision (FWREV) from then on."""
    try:
        with open(path, 'rb') as f:
            head = json.loads(f.read(4096).split(b'\0')[0])
        if head['TargetVID'] != state['VID'] or head['TargetPID'] != state['PID']:
            return failed('the firmware is not made for this unit')
        shutil.copyfile(path, os.path.join(RUN, 'flash.fdf'))
    except (OSError, ValueError, KeyError) as e:
        return failed('cannot program the firmware: %s' % e)
    state['FWREV'] = 'R%d' % head['Rev']
    return ok()


def set_network(p):
    for name, cfg in p.items():
        if name not in state['Network']:
            return failed('no such adapter: ' + name)
        state['Network'][name].update({k: v for k, v in cfg.items() if v is not None})
    return ok()


def device_info():
    keys = ('UUID', 'Vendor', 'Model', 'SerialNumber', 'VID', 'PID', 'FWREV', 'HWREV', 'AliasName', 'HostName',
            'OSVersion', 'TargetDriverVersion', 'Comment')
    info = {k: state[k] for k in keys}
    # A driver package installed on the unit (its install.sh, run as the unit's user) records its
    # version; the unit reports that one.
    try:
        with open(os.path.expanduser('~%s/ZALBERIO/driver/VERSION' % next(iter(state['Users'])))) as f:
            info['TargetDriverVersion'] = f.read().strip()
    except OSError:
        pass
    return info


def handle(req_type, cmd, p):
    if req_type == 'RequestGetProperty':
        return get_property(cmd, p)
    if req_type == 'RequestSetProperty':
        return set_property(cmd, p)
    if req_type == 'RequestQueryNetwork':
        if cmd == 'GetInterfaceList':
            return sorted(state['Network'])
        if cmd == 'GetIPConfig':
            return state['Network'].get(p['InterfaceName'], '')
    if req_type == 'RequestSetNetwork' and cmd == 'SetIPConfig':
        return set_network(p)
    if req_type == 'RequestAppOperation':
        return app_operation(cmd, p)
    if req_type == 'RequestCommandExcution':
        return command(cmd, p)
    if req_type == 'RequestQueryDeviceInfo':
        return device_info()
    return None


class Handler(BaseHTTPRequestHandler):
    protocol_version = 'HTTP/1.1'

    def do_POST(self):
        req = json.loads(self.rfile.read(int(self.headers['Content-Length'])))
        with LOCK:
            try:
                reply = handle(req.get('RequestType'), req.get('Command'), req.get('Param'))
            except (KeyError, TypeError, ValueError) as e:
                reply = failed('bad parameter: %s' % e)
            if reply is None:
                reply = 'Invalid command'
            save()
        body = (reply if isinstance(reply, str) else json.dumps(reply)).encode()
        self.send_response(200)
        self.send_header('Content-Type', 'application/json')
        self.send_header('Content-Length', str(len(body)))
        self.send_header('Connection', 'close')
        self.end_headers()
        self.wfile.write(body)
        self.close_connection = True

    def log_message(self, *args):
        pass


# ---- the host's DDA service ----

TABLE = ('CREATE TABLE IF NOT EXISTS DeviceInfo (ID integer primary key autoincrement not null, SERIALNUMBER varchar,'
         ' PID integer, VID integer, SLOTNUMBER integer, CONNECTED integer, RENAMED integer, DEVICEBASEPATH varchar,'
         ' REGISTRYCFGPATH varchar, CARDNUMBER integer, VENDOR varchar, MODEL varchar, ALIASNAME varchar,'
         ' PLATFORMTYPE varchar, FWREV varchar, HWREV varchar, FRAMEWORKREV varchar, DRIVERSETVER varchar,'
         ' PRODUCTIONDATE varchar, CREATETIME datetime, UPDATETIME datetime, DESCRIPTION varchar)')


def query(address):
    body = json.dumps({'RequestType': 'RequestQueryDeviceInfo', 'Command': '', 'Param': None}).encode()
    req = urllib.request.Request('http://%s:%d/' % (address, PORT), body, {'Content-Type': 'application/json'})
    try:
        with urllib.request.urlopen(req, timeout=2) as r:
            return json.loads(r.read())
    except (OSError, ValueError):
        return None


def write_row(info, online):
    now = datetime.datetime.now().strftime('%Y-%m-%dT%H:%M:%S.0000000')
    os.makedirs(os.path.dirname(DB_FILE), exist_ok=True)
    db = sqlite3.connect(DB_FILE)
    with db:
        db.execute(TABLE)
        key = (info['VID'], info['PID'], info['SerialNumber'])
        if not db.execute('SELECT ID FROM DeviceInfo WHERE VID = ? AND PID = ? AND SERIALNUMBER = ?', key).fetchone():
            db.execute('INSERT INTO DeviceInfo (VID, PID, SERIALNUMBER, SLOTNUMBER, CARDNUMBER, RENAMED, CREATETIME, ALIASNAME)'
                       ' VALUES (?, ?, ?, 0, 0, 0, ?, ?)', key + (now, info['AliasName']))
        db.execute('UPDATE DeviceInfo SET CONNECTED = ?, UPDATETIME = ?, DEVICEBASEPATH = ?, REGISTRYCFGPATH = ?,'
                   ' PLATFORMTYPE = ?, VENDOR = ?, MODEL = ?, FWREV = ?, HWREV = ?, DRIVERSETVER = ?'
                   ' WHERE VID = ? AND PID = ? AND SERIALNUMBER = ?',
                   (int(online), now, info['UUID'], 'DDA', 'DDA', info['Vendor'], info['Model'], info['FWREV'],
                    info['HWREV'], info['TargetDriverVersion']) + key)
    db.close()


def service_once(known):
    try:
        with open(os.path.join(DDA_DIR, 'DDAConfig.json')) as f:
            units = json.load(f).get('DeviceList') or {}
    except (OSError, ValueError):
        units = {}
    status_file = os.path.join(DDA_DIR, 'DeviceStatus.json')
    try:
        with open(status_file) as f:
            status = json.load(f)
    except (OSError, ValueError):
        status = {}
    status = {uid: status.get(uid, {'IPAddressList': [address]}) for uid, address in units.items()}
    for uid, address in units.items():
        info = query(address)
        online = info is not None and info.get('UUID') == uid
        if online:
            known[uid] = info
            status[uid].update({k: info[k] for k in ('HostName', 'OSVersion', 'Comment', 'TargetDriverVersion')})
            status[uid]['IPAddressList'] = [address]
        if uid in known:
            write_row(known[uid], online)
    os.makedirs(DDA_DIR, exist_ok=True)
    with open(status_file + '.tmp', 'w') as f:
        json.dump(status, f, indent=1)
    os.replace(status_file + '.tmp', status_file)


def service():
    known = {}
    while True:
        try:
            service_once(known)
        except Exception as e:
            print('dda service: %s' % e, flush=True)
        time.sleep(2)


SERVER = [None]


def main():
    global state
    os.makedirs(RUN, exist_ok=True)
    if not os.path.exists(STATE_FILE):
        shutil.copy(os.path.join(HERE, 'unit.json'), STATE_FILE)
    with open(STATE_FILE) as f:
        state = json.load(f)
    threading.Thread(target=service, daemon=True).start()
    while True:
        SERVER[0] = ThreadingHTTPServer(('127.0.0.1', PORT), Handler)
        SERVER[0].daemon_threads = True
        SERVER[0].serve_forever()
        SERVER[0].server_close()
        time.sleep(state['RebootSeconds'])


if __name__ == '__main__':
    main()
