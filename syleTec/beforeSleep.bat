rem beforeSleep.bat: syleTec runs this file each time before it sends a hard disk to sleep.
rem It runs in syleTec's working folder; add the commands to run here.
