# package.tcl - settings shared by the ZALMETIX device communication libraries (Tcl side of
# Evlelia.DeviceCommuniactionModule): package name, timeouts (seconds) and the patterns that tell
# a device prompt, a login question or a confirmation from ordinary output.
package provide zalmetix_conn 1.0

global ZX
# connecting and logging in
set ZX(connect_timeout) 15
set ZX(login_timeout)   30
# one command's echo (Receive), slow slot commands (ReceiveSlot), waiting receive (ReceiveWait)
set ZX(cmd_timeout)     120
set ZX(slot_timeout)    300
set ZX(wait_timeout)    300
# how long FTP_Get/FTP_Put wait before answering "still transferring", and the whole transfer
set ZX(ftp_wait)        3
set ZX(ftp_timeout)     3600
set ZX(poll_ms)         30

# "<Sysname>", "[Sysname]", "[Sysname-GigabitEthernet1/0/1]" at the end of the output
set ZX(re_prompt)   {[<\[][^\r\n<>\[\]]+[>\]]\s*$}
# a Linux/jump-host shell prompt or a device prompt
set ZX(re_hop)      {[>\]#$%]\s*$}
set ZX(re_user)     {(?i)(username|login|user name|user \([^\r\n]*\)):\s*$}
set ZX(re_pass)     {(?i)password:\s*$}
set ZX(re_yesno)    {(?i)(\[y/n\]|\(yes/no[^\r\n]*\)\??)[:]?\s*$}
set ZX(re_question) {(?i)(\[y/n\]:?|\(yes/no[^\r\n]*\)\??|password:|username:|\):)\s*$}
set ZX(re_fail)     {(?i)(authentication failed|login failed|login incorrect|access denied|permission denied|% (wrong|invalid) (user|password))}
set ZX(re_more)     {\s*-+ ?More ?-+\s*$}
set ZX(re_ftp)      {ftp>\s*$}
set ZX(re_nospace)  {(?i)((not|no) enough|insufficient)[^\r\n]*(space|memory)|no space}
