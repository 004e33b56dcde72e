# zalmetix_util_lib.tcl - reply helpers and the device-side FTP procedures. Every procedure called
# by Evlelia.DeviceCommuniactionModule answers "<code> {<payload>}" on success (code 0, or 1/2 for
# a running transfer / a question) and "<code> <message> {<detail>}" on failure (negative code).
global ZX

proc zx_ok {payload {code 0}} {
    return "$code \{$payload\}"
}

proc zx_fail {code message {detail ""}} {
    # the caller cuts the message at the last opening brace, so message and detail keep none
    set message [string map {\{ ( \} ) \r " " \n " "} $message]
    return "$code $message \{[string map {\{ ( \} )} $detail]\}"
}

# zx_check h - true when h is an open connection.
proc zx_check {h} {
    global ZX
    return [info exists ZX($h,chan)]
}

# FTP_Login h ftpIp ftpPort devIp ftpUser ftpPwd - the device logs in to the FTP server.
proc FTP_Login {h ftpIp ftpPort devIp ftpUser ftpPwd} {
    global ZX
    if {![zx_check $h]} { return [zx_fail -1 [zx_msg no_handle $h]] }
    zx_take $h
    set cmd "ftp $ftpIp"
    if {$ftpPort ne "" && $ftpPort ne "21"} { append cmd " $ftpPort" }
    zx_send $h "$cmd\r"
    set out ""
    set sentUser 0
    set sentPass 0
    while {1} {
        set r [zx_expect $h [list $ZX(re_ftp) $ZX(re_user) $ZX(re_pass) $ZX(re_prompt)] $ZX(login_timeout)]
        append out [zx_take $h]
        if {$r == 1 && !$sentUser} {
            set sentUser 1
            zx_send $h "$ftpUser\r"
        } elseif {$r == 2 && !$sentPass} {
            set sentPass 1
            zx_send $h "$ftpPwd\r"
        } else {
            break
        }
    }
    if {$r == 0 && [regexp {(^|\n)230[ -]} $out]} {
        set ZX($h,ftp_busy) 0
        return [zx_ok $out]
    }
    if {$r == 0} {
        # logged in to nothing: leave the ftp client again
        zx_send $h "bye\r"
        zx_expect $h [list $ZX(re_prompt)] $ZX(login_timeout)
        append out [zx_take $h]
    }
    if {$r == -1} { return [zx_fail -2 [zx_msg timeout] $out] }
    return [zx_fail -1 [zx_msg ftp_login_failed $ftpIp] $out]
}

proc FTP_Logout {h} {
    if {![zx_check $h]} { return [zx_fail -1 [zx_msg no_handle $h]] }
    zx_take $h
    zx_send $h "bye\r"
    return [zx_ok ""]
}

# FTP_Get h remote local - the device fetches a file from the FTP server into its flash.
proc FTP_Get {h src dst} {
    return [zx_ftp_transfer $h "get $src $dst"]
}

# FTP_Put h local remote - the device sends a flash file to the FTP server.
proc FTP_Put {h src dst} {
    return [zx_ftp_transfer $h "put $src $dst"]
}

# FTP_IsCover h y|n - answers the device's overwrite question.
proc FTP_IsCover {h answer} {
    global ZX
    if {![zx_check $h]} { return [zx_fail -1 [zx_msg no_handle $h]] }
    zx_send $h "$answer\r"
    if {[string match -nocase n* $answer]} {
        zx_expect $h [list $ZX(re_ftp)] $ZX(ftp_wait)
        return [zx_ok [zx_take $h]]
    }
    set ZX($h,ftp_start) [clock seconds]
    return [zx_ftp_wait $h $ZX(ftp_wait)]
}

# Get_fileState h state - polls a running transfer: 0 ended, 1 still running.
proc Get_fileState {h state} {
    global ZX
    if {![zx_check $h]} { return [zx_fail -1 [zx_msg no_handle $h]] }
    if {![info exists ZX($h,ftp_busy)] || !$ZX($h,ftp_busy)} {
        return [zx_ok ""]
    }
    set reply [zx_ftp_wait $h 1]
    if {[string index $reply 0] eq "1" && [clock seconds] - $ZX($h,ftp_start) > $ZX(ftp_timeout)} {
        set ZX($h,ftp_busy) 0
        return [zx_fail -2 [zx_msg ftp_timeout] [zx_take $h]]
    }
    return $reply
}

proc zx_ftp_transfer {h cmd} {
    global ZX
    if {![zx_check $h]} { return [zx_fail -1 [zx_msg no_handle $h]] }
    zx_take $h
    zx_send $h "$cmd\r"
    set ZX($h,ftp_start) [clock seconds]
    return [zx_ftp_wait $h $ZX(ftp_wait)]
}

# zx_ftp_wait h seconds - waits for the end of a transfer: 0 done, 1 still running (the output
# stays buffered for the next poll), 2 overwrite question, -3 no space, -1 failed.
proc zx_ftp_wait {h seconds} {
    global ZX
    set r [zx_expect $h [list $ZX(re_ftp) $ZX(re_yesno)] $seconds]
    if {$r == -1} {
        set ZX($h,ftp_busy) 1
        return [zx_ok $ZX($h,buf) 1]
    }
    set ZX($h,ftp_busy) 0
    set out [zx_take $h]
    if {$r == 1} { return [zx_ok $out 2] }
    if {$r == -2} { return [zx_fail -1 [zx_msg closed] $out] }
    if {[regexp -- $ZX(re_nospace) $out]} { return [zx_fail -3 [zx_msg ftp_nospace] $out] }
    if {[regexp {(^|\n)226[ -]} $out] && ![regexp {(^|\n)[45]\d\d } $out]} { return [zx_ok $out] }
    return [zx_fail -1 [zx_msg ftp_failed] $out]
}
