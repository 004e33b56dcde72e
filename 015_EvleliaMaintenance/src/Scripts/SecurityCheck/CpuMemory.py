# -*- coding: utf-8 -*-
# CPU and memory gate of the security check and the abnormal reboot check: "1" when the device has room
# to run the check (CPU usage and memory usage at most 80%), else "0".
import re

LIMIT = 80.0


def analysisCpuEcho(echo):
    usages = [float(u) for u in re.findall(r'(\d+)%\s+in last', echo or '')]
    if not usages:
        return "0"
    return "1" if max(usages) <= LIMIT else "0"


def analysisMemoryEcho(echo):
    for line in (echo or '').splitlines():
        fields = line.split()
        if len(fields) >= 3 and fields[0] == 'Mem:':
            total, used = float(fields[1]), float(fields[2])
            if total <= 0:
                return "0"
            return "1" if used * 100.0 / total <= LIMIT else "0"
    return "0"
