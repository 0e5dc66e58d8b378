#!/usr/bin/env python3
"""Stand-in for the Watchdog24 server that ZaldaTor's WDS24ServerConnector talks to.

A small working replacement written from the connector's use: XML over HTTP POST on 127.0.0.1,
one user with one password, sessions, transactions kept as files in a folder, error reports
stored as files there too.

    python3 wds24_server.py --port 8024 --user NAME --password SECRET --data DIR
"""
import argparse
import datetime
import json
import os
import threading
import uuid
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

OK, UNKNOWN_COMMAND, WRONG_PARAMETER, SESSION_INVALID, AUTHORIZATION_FAILED = 100, 200, 210, 220, 301
FIELDS = ('id', 'name', 'run', 'edited', 'created', 'steps')


class Failure(Exception):
    def __init__(self, errno, errmsg):
        Exception.__init__(self, errmsg)
        self.errno, self.errmsg = errno, errmsg


class Store:
    """The transactions (one JSON file each) and the error reports of the data folder."""

    def __init__(self, folder):
        self.folder = folder
        self.lock = threading.Lock()
        os.makedirs(folder, exist_ok=True)

    def _path(self, transaction_id):
        if not transaction_id.isdigit():
            raise Failure(WRONG_PARAMETER, 'invalid id')
        return os.path.join(self.folder, transaction_id + '.json')

    def load(self, transaction_id):
        path = self._path(transaction_id)
        if not os.path.exists(path):
            raise Failure(WRONG_PARAMETER, 'no transaction with id ' + transaction_id)
        with open(path, encoding='utf-8') as f:
            return json.load(f)

    def all(self):
        ids = sorted(int(n[:-5]) for n in os.listdir(self.folder) if n.endswith('.json'))
        return [self.load(str(i)) for i in ids]

    def save(self, transaction_id, name, definition):
        now = datetime.datetime.now().strftime('%Y-%m-%d %H:%M:%S')
        with self.lock:
            if transaction_id:
                transaction = self.load(transaction_id)
            else:
                ids = [int(t['id']) for t in self.all()]
                transaction = {'id': str(max(ids, default=0) + 1), 'run': 'false', 'created': now}
            transaction.update(name=name, definition=definition, edited=now, steps=str(count_steps(definition)))
            with open(self._path(transaction['id']), 'w', encoding='utf-8') as f:
                json.dump(transaction, f)

    def delete(self, transaction_id):
        self.load(transaction_id)
        os.remove(self._path(transaction_id))

    def save_errorlog(self, log):
        name = 'errorlog-%s-%s.txt' % (datetime.datetime.now().strftime('%Y%m%d-%H%M%S'), uuid.uuid4().hex[:8])
        with open(os.path.join(self.folder, name), 'w', encoding='utf-8') as f:
            f.write(log)


def count_steps(definition):
    try:
        return len(ET.fromstring(definition.encode('utf-8')).findall('.//TransactionStep'))
    except ET.ParseError:
        raise Failure(WRONG_PARAMETER, 'definition is no valid XML')


def transaction_xml(transaction, with_definition):
    parts = ['<%s>%s</%s>' % (f, escape(transaction[f]), f) for f in FIELDS]
    if with_definition:
        parts.append('<definition><![CDATA[%s]]></definition>' % transaction['definition'].replace(']]>', ']]]]><![CDATA[>'))
    return '<transaction>%s</transaction>' % ''.join(parts)


class Server:
    def __init__(self, user, password, store):
        self.user, self.password, self.store = user, password, store
        self.sessions = set()

    def answer(self, body):
        """Answers one request document with the response document."""
        try:
            root = ET.fromstring(body)
            request = root.find('request')
            if root.tag != 'interface' or request is None:
                raise Failure(WRONG_PARAMETER, 'no request')
            action = request.get('action')
            params = {child.tag: child.text or '' for child in request}
            if action == 'login':
                response = self.login(params)
            else:
                if root.findtext('header/sid') not in self.sessions:
                    raise Failure(SESSION_INVALID, 'session invalid')
                response = self.act(action, params)
            return '<interface><header><errno>%d</errno></header><response>%s</response></interface>' % (OK, response)
        except ET.ParseError:
            failure = Failure(WRONG_PARAMETER, 'request is no valid XML')
        except Failure as raised:
            failure = raised
        return '<interface><header><errno>%d</errno><errmsg>%s</errmsg></header><response/></interface>' % (
            failure.errno, escape(failure.errmsg))

    def login(self, params):
        if params.get('login') != self.user or params.get('password') != self.password:
            raise Failure(AUTHORIZATION_FAILED, 'authorization failed')
        sid = uuid.uuid4().hex
        self.sessions.add(sid)
        return '<sid>%s</sid>' % sid

    def act(self, action, params):
        if action == 'get_transactions':
            return '<transactions>%s</transactions>' % ''.join(transaction_xml(t, False) for t in self.store.all())
        if action == 'get_transaction':
            return transaction_xml(self.store.load(params.get('id', '')), True)
        if action == 'save_transaction':
            if not params.get('name'):
                raise Failure(WRONG_PARAMETER, 'name missing')
            self.store.save(params.get('id'), params['name'], params.get('definition', ''))
            return ''
        if action == 'delete_transaction':
            self.store.delete(params.get('id', ''))
            return ''
        if action == 'save_errorlog':
            self.store.save_errorlog(params.get('log', ''))
            return ''
        raise Failure(UNKNOWN_COMMAND, 'unknown command ' + str(action))


def main():
    parser = argparse.ArgumentParser(description='Watchdog24 server stand-in for ZaldaTor')
    parser.add_argument('--port', type=int, default=8024)
    parser.add_argument('--user', required=True)
    parser.add_argument('--password', required=True)
    parser.add_argument('--data', required=True, help='folder for the transactions and error reports')
    args = parser.parse_args()
    server = Server(args.user, args.password, Store(args.data))

    class Handler(BaseHTTPRequestHandler):
        def do_POST(self):
            body = self.rfile.read(int(self.headers.get('Content-Length', 0)))
            answer = server.answer(body).encode('utf-8')
            self.send_response(200)
            self.send_header('Content-Type', 'application/xml; charset=utf-8')
            self.send_header('Content-Length', str(len(answer)))
            self.end_headers()
            self.wfile.write(answer)

        def log_message(self, format, *args):
            pass

    ThreadingHTTPServer(('127.0.0.1', args.port), Handler).serve_forever()


if __name__ == '__main__':
    main()
