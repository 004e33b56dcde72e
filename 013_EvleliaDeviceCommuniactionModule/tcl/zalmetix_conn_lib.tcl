# zalmetix_conn_lib.tcl - the ZALMETIX_CONN_* procedures Evlelia.DeviceCommuniactionModule calls:
# login (telnet, ssh or serial, through proxy hops), send/receive, privilege level 3, device name,
# close, and a telnet session from the device to another device.
global ZX
if {![info exists ZX(next)]} { set ZX(next) 0 }

# ZALMETIX_CONN_Login proxies mode {baud parity databits stopbits} ip -p port -u user -pw pwd
# proxies: {{mode ip port user pass type} ...}, the hops in front of the device. Answers "0 <handle>".
proc ZALMETIX_CONN_Login {proxies mode serial ip args} {
    global ZX
    array set opt {-p "" -u "" -pw ""}
    array set opt $args
    set h "zx[incr ZX(next)]"
    set hops [concat $proxies [list [list $mode $ip $opt(-p) $opt(-u) $opt(-pw) device]]]
    set first [lindex $hops 0]
    lassign $first fmode fip fport fuser fpass
    set err [zx_open $h $fmode $fip $fport $serial $fuser]
    if {$err ne ""} {
        zx_close $h
        return [zx_fail -1 $err]
    }
    if {[string tolower $fmode] eq "com"} { zx_send $h "\r" }
    set n [llength $hops]
    for {set i 0} {$i < $n} {incr i} {
        lassign [lindex $hops $i] hmode hip hport huser hpass htype
        if {$i > 0} {
            # from the previous hop's prompt, open the next hop
            zx_send $h "[zx_hop_command $hmode $hip $hport $huser $htype]\r"
        }
        set endRe [expr {$i == $n - 1 ? $ZX(re_prompt) : $ZX(re_hop)}]
        set err [zx_dialog $h $huser $hpass $endRe $ZX(login_timeout) $hip]
        if {$err ne ""} {
            set detail $ZX($h,log)
            zx_close $h
            return [zx_fail -1 $err $detail]
        }
    }
    set ZX($h,name) [zx_prompt_name $ZX($h,log)]
    set ZX($h,hops) 0
    return "0 $h"
}

# the command that opens the next hop from a jump host (Linux shell) or from a device
proc zx_hop_command {mode ip port user type} {
    set linux [regexp -nocase {linux|unix|server|shell|host} $type]
    if {[string tolower $mode] eq "ssh"} {
        if {$linux} {
            return "ssh -o StrictHostKeyChecking=no -p [expr {$port eq "" ? 22 : $port}] -l $user $ip"
        }
        return [string trim "ssh2 $ip $port"]
    }
    return [string trim "telnet $ip $port"]
}

# the device name of the last prompt: <name> whole; [name-view] gives the known name (from the
# <name> prompt) when the bracket text is it or starts with it and '-', else the text before its first '-'
proc zx_prompt_name {text {known ""}} {
    if {[regexp {([<\[])([^\r\n<>\[\]]+)[>\]]\s*$} $text -> open name]} {
        if {$open eq "\["} {
            if {$name eq $known || [string first "$known-" $name] == 0} { return $known }
            regsub -- {-.*$} $name "" name
        }
        return $name
    }
    return ""
}

proc ZALMETIX_CONN_Close {h} {
    if {[zx_check $h]} { zx_close $h }
    return "0"
}

proc ZALMETIX_CONN_Send {h cmd} {
    if {![zx_check $h]} { return -code error [zx_msg no_handle $h] }
    zx_take $h
    if {![zx_send $h "$cmd\r"]} { return -code error [zx_msg closed] }
    return "0"
}

# sends a control key ("ctrl+c", "^Z", "tab", ...) or the text itself, without Enter
proc ZALMETIX_CONN_Send_Special_Sign {h sign} {
    if {![zx_check $h]} { return -code error [zx_msg no_handle $h] }
    zx_take $h
    if {[regexp -nocase {^(ctrl\+|\^)([a-z])$} $sign -> _ key]} {
        scan [string toupper $key] %c c
        set sign [format %c [expr {$c - 64}]]
    } elseif {[string equal -nocase $sign tab]} {
        set sign "\t"
    }
    if {![zx_send $h $sign]} { return -code error [zx_msg closed] }
    return "0"
}

# zx_receive h timeout - the output up to the next prompt or question:
# {0 out}, {timeout out} or {closed out}
proc zx_receive {h timeout} {
    global ZX
    set r [zx_expect $h [list $ZX(re_prompt) $ZX(re_question) $ZX(re_ftp)] $timeout]
    set out [zx_take $h]
    if {$r >= 0} { return [list 0 $out] }
    if {$r == -1} { return [list timeout $out] }
    zx_close $h
    return [list closed $out]
}

proc zx_receive_reply {h timeout} {
    if {![zx_check $h]} { return [zx_fail -1 [zx_msg no_handle $h]] }
    lassign [zx_receive $h $timeout] r out
    if {$r eq "0" || ($r eq "closed" && $out ne "")} { return [zx_ok $out] }
    if {$r eq "closed"} { return [zx_fail -1 [zx_msg closed]] }
    return [zx_fail -2 [zx_msg timeout] $out]
}

proc ZALMETIX_CONN_Receive {h} {
    global ZX
    return [zx_receive_reply $h $ZX(cmd_timeout)]
}

# the same output, not wrapped in braces
proc ZALMETIX_CONN_Receive_For_TCL_BUG {h} {
    global ZX
    set reply [zx_receive_reply $h $ZX(cmd_timeout)]
    if {[string index $reply 0] eq "0"} {
        return "0 [string range $reply 3 end-1]"
    }
    return $reply
}

proc ZALMETIX_CONN_ReceiveSlot {h} {
    global ZX
    return [zx_receive_reply $h $ZX(slot_timeout)]
}

# waits long and gives back whatever came, also when no prompt ends it
proc ZALMETIX_CONN_ReceiveWait {h} {
    global ZX
    if {![zx_check $h]} { return [zx_fail -1 [zx_msg no_handle $h]] }
    lassign [zx_receive $h $ZX(wait_timeout)] r out
    if {$r eq "closed" && $out eq ""} { return [zx_fail -1 [zx_msg closed]] }
    return [zx_ok $out]
}

# one wait of at most t seconds; -3 when no prompt came
proc ZALMETIX_CONN_Receive_Once {h t} {
    if {![zx_check $h]} { return [zx_fail -1 [zx_msg no_handle $h]] }
    lassign [zx_receive $h $t] r out
    if {$r eq "timeout"} { return [zx_fail -3 [zx_msg timeout] $out] }
    if {$r eq "closed" && $out eq ""} { return [zx_fail -1 [zx_msg closed]] }
    return [zx_ok $out]
}

# what arrives within t seconds (less if a prompt ends it)
proc ZALMETIX_CONN_Receive_Timelimit {h t} {
    if {![zx_check $h]} { return [zx_fail -1 [zx_msg no_handle $h]] }
    lassign [zx_receive $h $t] r out
    if {$r eq "closed" && $out eq ""} { return [zx_fail -1 [zx_msg closed]] }
    return [zx_ok $out]
}

proc ZALMETIX_CONN_GetDeviceName {h} {
    global ZX
    if {![zx_check $h]} { return [zx_fail -1 [zx_msg no_handle $h]] }
    zx_take $h
    zx_send $h "\r"
    if {[zx_expect $h [list $ZX(re_prompt)] $ZX(cmd_timeout)] < 0} {
        return [zx_fail -1 [zx_msg timeout] [zx_take $h]]
    }
    set ZX($h,name) [zx_prompt_name [zx_take $h] $ZX($h,name)]
    return [zx_ok $ZX($h,name)]
}

# ZALMETIX_CONN_GetLevel3Privilege h -s pwd - "super" with the password; -2 when refused
proc ZALMETIX_CONN_GetLevel3Privilege {h args} {
    global ZX
    if {![zx_check $h]} { return [zx_fail -1 [zx_msg no_handle $h]] }
    array set opt {-s ""}
    array set opt $args
    zx_take $h
    zx_send $h "super\r"
    set r [zx_expect $h [list $ZX(re_pass) $ZX(re_prompt)] $ZX(cmd_timeout)]
    set out [zx_take $h]
    if {$r == 0} {
        zx_send $h "$opt(-s)\r"
        set r [zx_expect $h [list $ZX(re_prompt) $ZX(re_pass)] $ZX(cmd_timeout)]
        append out [zx_take $h]
        if {$r == 1} {
            # asked again: the password was refused
            zx_send $h "\r"
            zx_expect $h [list $ZX(re_prompt)] $ZX(cmd_timeout)
            zx_take $h
        }
    }
    if {$r < 0} { return [zx_fail -1 [zx_msg timeout] $out] }
    if {[regexp -nocase {privilege (level|role) is} $out]} { return [zx_ok $out] }
    return [zx_fail -2 [zx_msg priv_failed] $out]
}

# ZALMETIX_CONN_OpenTelnetToOtherDev h ip user pwd - from the device, telnet to another device
proc ZALMETIX_CONN_OpenTelnetToOtherDev {h ip user pwd} {
    global ZX
    if {![zx_check $h]} { return [zx_fail -1 [zx_msg no_handle $h]] }
    zx_take $h
    zx_send $h "telnet $ip\r"
    set err [zx_dialog $h $user $pwd $ZX(re_prompt) $ZX(login_timeout) $ip]
    if {$err ne ""} {
        return [zx_fail -1 [zx_msg hop_failed $ip] "$err $ZX($h,log)"]
    }
    incr ZX($h,hops)
    return [zx_ok $ZX($h,log)]
}

proc ZALMETIX_CONN_QuitTelnetToOtherDev {h} {
    global ZX
    if {![zx_check $h]} { return [zx_fail -1 [zx_msg no_handle $h]] }
    zx_take $h
    zx_send $h "quit\r"
    set r [zx_expect $h [list $ZX(re_prompt)] $ZX(cmd_timeout)]
    set out [zx_take $h]
    if {$r < 0} { return [zx_fail -1 [zx_msg timeout] $out] }
    if {$ZX($h,hops) > 0} { incr ZX($h,hops) -1 }
    return [zx_ok $out]
}
