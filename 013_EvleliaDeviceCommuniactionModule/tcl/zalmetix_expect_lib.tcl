# zalmetix_expect_lib.tcl - low-level I/O of a device connection: opening it (Telnet over a TCP
# socket, SSH through Expect's spawn of the ssh client, a serial port), Telnet option handling,
# sending, and waiting for one of several patterns with a timeout while answering
# "---- More ----" pages. State of connection h is kept in the global array ZX as ZX(h,...).
global ZX

# zx_open h mode host port serial - opens the transport; returns "" or an error text.
proc zx_open {h mode host port serial user} {
    global ZX
    set ZX($h,buf) ""
    set ZX($h,iac) ""
    set ZX($h,eof) 0
    set ZX($h,telnet) 0
    set ZX($h,pid) ""
    switch -- [string tolower $mode] {
        telnet {
            if {$port eq ""} { set port 23 }
            if {[catch {zx_connect $host $port $ZX(connect_timeout)} chan]} {
                return [zx_msg connect_failed $host $port]
            }
            set ZX($h,telnet) 1
        }
        ssh {
            if {$port eq ""} { set port 22 }
            if {[catch {package require Expect} err]} {
                return [zx_msg no_expect $err]
            }
            if {[catch {
                set ZX($h,pid) [exp_spawn -noecho ssh -p $port -o StrictHostKeyChecking=no \
                    -o UserKnownHostsFile=/dev/null -o NumberOfPasswordPrompts=1 -l $user $host]
                set chan $spawn_id
            } err]} {
                return [zx_msg connect_failed $host $port]
            }
        }
        com {
            # serial is {baud parity databits stopbits}; on Windows host is COMn
            lassign $serial baud parity databits stopbits
            set dev $host
            if {[regexp -nocase {^com\d+$} $host]} { set dev "\\\\.\\$host" }
            if {[catch {
                set chan [open $dev r+]
                fconfigure $chan -mode "$baud,[string tolower [string index $parity 0]],$databits,$stopbits"
            } err]} {
                return [zx_msg connect_failed $host $baud]
            }
        }
        default {
            return [zx_msg bad_mode $mode]
        }
    }
    catch {fconfigure $chan -blocking 0 -translation binary -buffering none}
    set ZX($h,chan) $chan
    return ""
}

# zx_connect host port timeout - a TCP connection, or an error after timeout seconds.
proc zx_connect {host port timeout} {
    set chan [socket -async $host $port]
    set deadline [expr {[clock milliseconds] + $timeout * 1000}]
    while {1} {
        fconfigure $chan -blocking 0
        set err [fconfigure $chan -error]
        if {$err ne ""} { close $chan; error $err }
        if {![fconfigure $chan -connecting]} { break }
        if {[clock milliseconds] > $deadline} { close $chan; error timeout }
        after 20
    }
    return $chan
}

proc zx_close {h} {
    global ZX
    if {[info exists ZX($h,chan)]} {
        catch {close $ZX($h,chan)}
        if {$ZX($h,pid) ne ""} { catch {exp_wait -nowait -i $ZX($h,chan)} }
    }
    array unset ZX "$h,*"
}

# zx_send h text - writes text in the system encoding (Telnet doubles 0xFF).
proc zx_send {h text} {
    global ZX
    set data [encoding convertto [encoding system] $text]
    if {$ZX($h,telnet)} { set data [string map [list \xff \xff\xff] $data] }
    if {[catch {puts -nonewline $ZX($h,chan) $data; flush $ZX($h,chan)}]} {
        set ZX($h,eof) 1
        return 0
    }
    return 1
}

# zx_fill h - appends what has arrived to ZX(h,buf), without Telnet commands and terminal codes.
proc zx_fill {h} {
    global ZX
    if {[catch {read $ZX($h,chan)} data]} {
        set ZX($h,eof) 1
        return
    }
    if {$data eq ""} {
        if {[catch {eof $ZX($h,chan)} e] || $e} { set ZX($h,eof) 1 }
        return
    }
    if {$ZX($h,telnet)} { set data [zx_telnet_filter $h $data] }
    append ZX($h,buf) [encoding convertfrom [encoding system] $data]
    set b $ZX($h,buf)
    regsub -all {\x1b\[16D {0,16}\x1b\[16D} $b "" b
    regsub -all {\x1b\[[0-9;?]*[A-Za-z]} $b "" b
    set ZX($h,buf) [string map [list \x00 ""] $b]
}

# zx_telnet_filter h data - removes Telnet commands from data and answers option requests:
# the device may echo and suppress go-ahead, everything else is refused.
proc zx_telnet_filter {h data} {
    global ZX
    set data "$ZX($h,iac)$data"
    set ZX($h,iac) ""
    set out ""
    while {[set i [string first \xff $data]] >= 0} {
        append out [string range $data 0 [expr {$i - 1}]]
        set rest [string range $data $i end]
        if {[string length $rest] < 2} { set ZX($h,iac) $rest; return $out }
        scan [string index $rest 1] %c c
        if {$c >= 251 && $c <= 254} {
            if {[string length $rest] < 3} { set ZX($h,iac) $rest; return $out }
            scan [string index $rest 2] %c o
            set answer ""
            if {$c == 251} { set answer [expr {($o == 1 || $o == 3) ? 253 : 254}] }
            if {$c == 253} { set answer [expr {$o == 3 ? 251 : 252}] }
            if {$answer ne "" && ![info exists ZX($h,neg,$c,$o)]} {
                set ZX($h,neg,$c,$o) 1
                catch {puts -nonewline $ZX($h,chan) [binary format ccc 255 $answer $o]; flush $ZX($h,chan)}
            }
            set data [string range $rest 3 end]
        } elseif {$c == 250} {
            set e [string first \xff\xf0 $rest]
            if {$e < 0} { set ZX($h,iac) $rest; return $out }
            set data [string range $rest [expr {$e + 2}] end]
        } elseif {$c == 255} {
            append out \xff
            set data [string range $rest 2 end]
        } else {
            set data [string range $rest 2 end]
        }
    }
    return "$out$data"
}

# zx_expect h patterns timeout - waits until the output matches one of the regular expressions;
# returns its index, -1 on timeout, -2 when the connection is closed. Pages are turned with a space.
proc zx_expect {h patterns timeout} {
    global ZX
    set deadline [expr {[clock milliseconds] + int($timeout * 1000)}]
    while {1} {
        zx_fill $h
        if {[regexp -- $ZX(re_more) $ZX($h,buf)]} {
            regsub -- $ZX(re_more) $ZX($h,buf) "\r\n" ZX($h,buf)
            zx_send $h " "
            set deadline [expr {[clock milliseconds] + int($timeout * 1000)}]
            continue
        }
        set i 0
        foreach p $patterns {
            if {[regexp -- $p $ZX($h,buf)]} { return $i }
            incr i
        }
        if {$ZX($h,eof)} { return -2 }
        if {[clock milliseconds] >= $deadline} { return -1 }
        after $ZX(poll_ms)
    }
}

# zx_take h - returns the output gathered so far and empties the buffer.
proc zx_take {h} {
    global ZX
    set out $ZX($h,buf)
    set ZX($h,buf) ""
    return $out
}

# zx_dialog h user pass endRe timeout - answers user name, password and yes/no questions until
# the output matches endRe. Returns "" on success or the error message; the output is in ZX(h,log).
proc zx_dialog {h user pass endRe timeout target} {
    global ZX
    set sentUser 0
    set sentPass 0
    set ZX($h,log) ""
    while {1} {
        set r [zx_expect $h [list $ZX(re_fail) $ZX(re_user) $ZX(re_pass) $ZX(re_yesno) $endRe] $timeout]
        append ZX($h,log) [zx_take $h]
        switch -- $r {
            0 { return [zx_msg auth_failed $target] }
            1 {
                if {$sentUser} { return [zx_msg auth_failed $target] }
                set sentUser 1
                zx_send $h "$user\r"
            }
            2 {
                if {$sentPass} { return [zx_msg auth_failed $target] }
                set sentPass 1
                zx_send $h "$pass\r"
            }
            3 { zx_send $h [expr {[regexp -nocase {yes/no} $ZX($h,log)] ? "yes\r" : "y\r"}] }
            4 { return "" }
            -1 { return [zx_msg login_timeout $target] }
            default { return [zx_msg closed] }
        }
    }
}
