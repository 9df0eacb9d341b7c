rem afterSleep.bat: syleTec runs this file each time after it has woken a hard disk up.
rem It runs in syleTec's working folder; add the commands to run here.
