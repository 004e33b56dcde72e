# -*- coding: utf-8 -*-
# Check item "NTP时钟同步" of the security check (SecurityCheck.xml): logs and alarms can only be traced when the
# device's clock is synchronised with an NTP server.
PASS = u"合格"
FAIL = u"不合格"


def callPython(name, param):
    return globals()[name](param)


def analysis(echos):
    lines = [l.strip() for e in echos for l in str(e).splitlines()]
    if any(l.startswith("ntp-service unicast-server") for l in lines):
        return [PASS, ""]
    return [FAIL, u"未配置NTP服务器，建议执行\"ntp-service enable\"和\"ntp-service unicast-server <地址>\"同步设备时钟"]
