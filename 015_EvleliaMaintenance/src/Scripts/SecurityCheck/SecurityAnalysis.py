# -*- coding: utf-8 -*-
# Fixed check items of the device security check (SecurityCheckService): each function judges the output of
# the display commands it is given and returns [result, advice].
import re

PASS = u"合格"
FAIL = u"不合格"


def _ok():
    return [PASS, ""]


def _lines(text):
    return [l.strip() for l in (text or "").splitlines()]


def _sections(config, head):
    """The configuration blocks whose first line starts with head (e.g. "line vty", "local-user")."""
    blocks, cur = [], None
    for raw in (config or "").splitlines():
        line = raw.strip()
        if line.startswith(head):
            cur = [line]
            blocks.append(cur)
        elif cur is not None and raw.startswith(" ") and line != "#":
            cur.append(line)
        else:
            cur = None
    return blocks


def _lineHead(version, kind):
    return ("user-interface " if version == "CMW5" else "line ") + kind


def analysisUserPasswordSecurity(config, version):
    plain = [b[0] for b in _sections(config, "local-user") if any(l.startswith("password simple") for l in b)]
    if plain:
        return [FAIL, u"以下用户的口令以明文保存：%s，建议使用\"password hash\"或\"password cipher\"" % ", ".join(plain)]
    return _ok()


def analysisSnmpSecurity(config, writeEcho, readEcho):
    for name in ("public", "private"):
        if re.search(r"community (read|write)( simple| cipher)? %s\b" % name, config or "") or \
                re.search(r"Community name\s*:\s*%s\b" % name, (writeEcho or "") + (readEcho or "")):
            return [FAIL, u"SNMP使用了默认团体名%s，建议修改为复杂的团体名" % name]
    return _ok()


def analysisConsolePasswordProtectResult(config, userInterfaceEcho, version):
    for block in _sections(config, _lineHead(version, "aux")) + _sections(config, _lineHead(version, "con")):
        if any(re.match(r"authentication-mode (password|scheme)", l) for l in block):
            return _ok()
    return [FAIL, u"Console口未配置认证，建议配置\"authentication-mode password\"或\"authentication-mode scheme\""]


def analysisPasswordAuthenticationSecurity(config, version):
    for block in _sections(config, _lineHead(version, "vty")):
        if "authentication-mode none" in block:
            return [FAIL, u"%s未要求认证，建议配置\"authentication-mode scheme\"" % block[0]]
    return _ok()


def analysisGatherLevelAccessSwitchResult(config):
    if any(l.startswith("super password") for l in _lines(config)):
        return _ok()
    return [FAIL, u"未配置访问级别切换密码，建议配置\"super password\""]


def analysisGatherDelUnCorrelateAccountResult(config):
    idle = [b[0] for b in _sections(config, "local-user") if not any(l.startswith("service-type") for l in b)]
    if idle:
        return [FAIL, u"以下账号未配置任何服务类型，建议删除：%s" % ", ".join(idle)]
    return _ok()


def analysisGatherRemoteLogServerDecResult(config):
    if any(l.startswith("info-center loghost") and not l.startswith("info-center loghost source") for l in _lines(config)):
        return _ok()
    return [FAIL, u"未配置远程日志服务器，建议配置\"info-center loghost\""]


def analysisSshEncryManagement(config, version):
    lines = _lines(config)
    if "ssh server enable" in lines:
        return _ok()
    return [FAIL, u"未开启SSH服务，建议执行\"ssh server enable\"，使用SSH进行远程管理"]


def analysisRemoteAccessSpecificAddress(config, version):
    vty = _sections(config, _lineHead(version, "vty"))
    if vty and all(any(l.startswith("acl") and l.endswith("inbound") for l in b) for b in vty):
        return _ok()
    return [FAIL, u"远程登录未限制访问地址，建议在VTY下配置\"acl <编号> inbound\""]


def analysisGatherSnmpAccessResult(sysInfoEcho, config):
    communities = [l for l in _lines(config) if l.startswith("snmp-agent community")]
    open_ones = [l for l in communities if " acl " not in l]
    if open_ones:
        return [FAIL, u"SNMP团体未绑定ACL，建议限制可访问的网管地址：%s" % "; ".join(open_ones)]
    return _ok()


def analysisLoginTimeOut(config, version):
    for l in _lines(config):
        if re.match(r"idle-timeout 0( 0)?$", l):
            return [FAIL, u"登录超时时间配置为0（永不超时），建议配置\"idle-timeout 10\""]
    return _ok()


def analysisGatherFtpResult(ftpEcho):
    if re.search(r"FTP server is (running|enabled)|ftp server enable", ftpEcho or "", re.I):
        return [FAIL, u"设备开启了FTP服务，建议不使用时执行\"undo ftp server enable\"关闭"]
    return _ok()


def analysisGatherHttpResult(httpEcho, version):
    if re.search(r"HTTP server status\s*:\s*enabled|ip http enable", httpEcho or "", re.I):
        return [FAIL, u"设备开启了HTTP服务，建议关闭HTTP服务，改用HTTPS"]
    return _ok()


def analysisGatherHttpsResult(httpsEcho, version):
    return _ok()


def analysisGatherTrapResult(trapEcho):
    disabled = [l for l in _lines(trapEcho) if l.endswith("disable")]
    if disabled:
        return [FAIL, u"以下告警未开启：%s" % "; ".join(disabled)]
    return _ok()


def analysisDefaultSecurity(userInterfaceEcho, version):
    for l in _lines(userInterfaceEcho):
        if re.search(r"\bVTY\b.*\b3\b", l):
            return [FAIL, u"VTY用户默认级别为最高级别3，建议降低默认级别"]
    return _ok()


def analysisGatherSnmpVersionSecurityResult(sysInfoEcho):
    if re.search(r"SNMPv1|SNMPv2c|\bv1\b|\bv2c\b", sysInfoEcho or "", re.I):
        return [FAIL, u"启用了不安全的SNMPv1/v2c，建议只使用SNMPv3"]
    return _ok()


def analysisCloseNoUsePort(briefEcho):
    down = [l.split()[0] for l in _lines(briefEcho) if len(l.split()) > 1 and l.split()[1] == "DOWN"]
    if down:
        return [FAIL, u"以下端口未使用但未关闭，建议执行\"shutdown\"：%s" % ", ".join(down)]
    return _ok()


def analysisDebugging(debugEcho):
    on = [l for l in _lines(debugEcho) if "debugging is on" in l.lower()]
    if on:
        return [FAIL, u"设备开启了调试：%s，建议执行\"undo debugging all\"" % "; ".join(on)]
    return _ok()
