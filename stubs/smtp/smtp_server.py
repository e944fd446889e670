#!/usr/bin/python3
"""Stand-in for the site's SMTP server, for this project only (GardeTro's tests and example).

Built on Debian's python3-aiosmtpd, on 127.0.0.1 only:
  port 25:  plain SMTP, no AUTH offered (Mail.SendEmail sends without TLS there);
  port 587: STARTTLS, then AUTH, accepting only the user and password given at start (Mail.SendEmailByGmail).
Every accepted message is written to the Maildir given at start.
Usage: smtp_server.py MAILDIR USER PASSWORD CERT KEY
"""
import asyncio
import os
import ssl
import sys
import warnings

from aiosmtpd.controller import Controller
from aiosmtpd.handlers import Mailbox
from aiosmtpd.smtp import AuthResult, LoginPassword


def main():
    maildir, user, password, cert, key = sys.argv[1:6]
    for folder in ("tmp", "new", "cur"):
        os.makedirs(os.path.join(maildir, folder), exist_ok=True)

    def authenticator(server, session, envelope, mechanism, auth_data):
        ok = (isinstance(auth_data, LoginPassword)
              and auth_data.login.decode() == user and auth_data.password.decode() == password)
        return AuthResult(success=ok, handled=False)  # handled=False: aiosmtpd answers 535 itself

    # Mono's SmtpClient offers only old TLS signature algorithms: allow them.
    context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    context.load_cert_chain(cert, key)
    context.set_ciphers("DEFAULT@SECLEVEL=0")
    with warnings.catch_warnings():
        warnings.simplefilter("ignore", DeprecationWarning)
        context.minimum_version = ssl.TLSVersion.TLSv1

    plain = Controller(Mailbox(maildir), hostname="127.0.0.1", port=25)
    secure = Controller(Mailbox(maildir), hostname="127.0.0.1", port=587, tls_context=context,
                        require_starttls=True, authenticator=authenticator, auth_required=True)
    plain.start()
    secure.start()
    print("SMTP stand-in listening on 127.0.0.1:25 and 127.0.0.1:587, mail in " + maildir, flush=True)
    try:
        asyncio.new_event_loop().run_forever()
    finally:
        plain.stop()
        secure.stop()


if __name__ == "__main__":
    main()
