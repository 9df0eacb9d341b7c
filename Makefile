# Builds syleTec and Uninstall with xbuild, and syleTec's Windows API stand-in (stubs/winapi.c)
# with the dllmap that points Mono at it. `make test` also builds and runs the tests.
SYLETEC = syleTec/bin
TESTS = tests/bin
XBUILD = xbuild /nologo /v:quiet
# cmd.exe's stand-in is found on the PATH.
RUN = PATH="$(CURDIR)/stubs:$$PATH"

build:
	$(XBUILD) syleTec/syleTec.csproj
	$(XBUILD) Uninstall/Uninstall.csproj
	gcc -shared -fPIC -o $(SYLETEC)/libwinapi.so stubs/winapi.c
	cp stubs/syleTec.exe.config $(SYLETEC)/

test: build
	$(XBUILD) tests/syleTec.Tests.csproj
	cp $(SYLETEC)/libwinapi.so $(SYLETEC)/syleTec.exe.config $(SYLETEC)/*.bat $(TESTS)/
	cd $(TESTS) && $(RUN) timeout 600 xvfb-run -a nunit-console -nologo -noshadow syleTec.Tests.dll

# The stand-in machine lives in run/disks.txt, a copy of stubs/disks.txt made on the first start.
syletec: build
	mkdir -p run
	[ -f run/disks.txt ] || cp stubs/disks.txt run/
	cd run && $(RUN) mono ../$(SYLETEC)/syleTec.exe $(ARGS)

uninstall: build
	mono Uninstall/bin/Uninstall.exe

.PHONY: build test syletec uninstall
