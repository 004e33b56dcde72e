# messages.tcl - texts of the replies the device communication libraries give back to
# Evlelia.DeviceCommuniactionModule (the message part of "<code> <message> {<detail>}").
global ZX_MSG
array set ZX_MSG {
    no_handle        "No such connection handle: %s"
    bad_mode         "Unknown login mode: %s"
    no_expect        "SSH login needs the Expect package (tcl-expect): %s"
    connect_failed   "Failed to connect to %s port %s"
    login_timeout    "Timed out logging in to %s"
    auth_failed      "Login to %s failed: wrong user name or password"
    closed           "Connection closed by the device"
    timeout          "Timed out waiting for the device to answer"
    priv_failed      "Failed to enter privilege level 3"
    hop_failed       "Failed to log in to %s"
    ftp_login_failed "The device failed to log in to the FTP server %s"
    ftp_failed       "FTP transfer failed"
    ftp_timeout      "FTP transfer timed out"
    ftp_nospace      "Not enough space on the device"
}

# zx_msg key ?arg ...? - the message text for key, with its %s filled in.
proc zx_msg {key args} {
    global ZX_MSG
    if {![info exists ZX_MSG($key)]} {
        return $key
    }
    return [format $ZX_MSG($key) {*}$args]
}
