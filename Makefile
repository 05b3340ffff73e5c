SHELL := /bin/bash
SITE := $(CURDIR)/src/cydazo
PAGE := /admin/Mce/WLogin.aspx

# The OLE DB stand-in, which the site finds in its bin folder.
build: $(SITE)/bin/OleDb.dll

$(SITE)/bin/OleDb.dll: stubs/OleDb.cs
	mkdir -p $(SITE)/bin
	mcs -target:library -r:System.Data -out:$@ $<

db:
	mysql < db/cydazo.sql

run: build
	mkdir -p run
	nohup fastcgi-mono-server4 /applications=/:$(SITE) /socket=tcp:127.0.0.1:9000 > run/fastcgi.log 2>&1 & echo $$! > run/fastcgi.pid
	nginx -p . -c nginx.conf

stop:
	-nginx -p . -c nginx.conf -s stop
	-kill $$(cat run/fastcgi.pid)

test: build db
	mkdir -p run
	mcs -target:library -pkg:nunit -r:System.Data -r:System.Web -out:run/tests.dll tests/*.cs
	$(MAKE) run
	for i in $$(seq 120); do exec 3<>/dev/tcp/127.0.0.1/8080 && printf 'GET $(PAGE) HTTP/1.0\r\n\r\n' >&3 \
	  && grep -q '200 OK' <&3 && break; sleep 1; done
	nunit-console -nologo -noresult run/tests.dll; s=$$?; $(MAKE) stop; exit $$s

.PHONY: build db run stop test
