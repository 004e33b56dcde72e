# -*- coding: utf-8 -*-
# Check item "Telnet服务安全" of the security check (SecurityCheck.xml): the Telnet service sends passwords
# in clear text, so it should be off where SSH can be used.
PASS = u"合格"
FAIL = u"不合格"


def callPython(name, param):
    return globals()[name](param)


def analysis(echos):
    config = "\n".join([str(e) for e in echos])
    for line in config.splitlines():
        if line.strip() == "telnet server enable":
            return [FAIL, u"设备开启了Telnet服务，建议执行\"undo telnet server enable\"关闭Telnet服务，改用SSH登录"]
    return [PASS, ""]
