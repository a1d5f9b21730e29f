#!/bin/bash
dotnet tool update -g PowerShell --version 7.6.10 >/dev/null
export PATH=$PATH:~/.dotnet/tools
out=$(mktemp -d)
dotnet build src/HealthCheckCLI -o $out >/dev/null || exit 1
passed=0 failed=0
run() { dotnet $out/HealthCheckCLI.dll "$@" >$out/output; }
count() { if [ $? = 0 ]; then ((passed++)); else ((failed++)); echo "FAIL: $1"; fi; }
run -help && grep -q Usage $out/output; count help
run -check ProcessCheck -Name dotnet; count passed
run -check ProcessCheck -Name none; [ $? = 1 ]; count failed
run -disableceip && { run -check None; [ $? = 2 ]; } && [ $(wc -l <$out/Usage.csv) = 2 ]; count ceip
echo 'exit 3' >$out/Three.ps1
pwsh -c "Compress-Archive $out/Three.ps1 $out/scripts.zip"
HEALTHCHECK_SCRIPTS_ZIP=$out/scripts.zip run -updatescripts -check Three; [ $? = 1 ]; count update
echo "$passed passed, $failed failed"
[ $failed = 0 ]
